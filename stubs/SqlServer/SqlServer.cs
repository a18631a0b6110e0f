// Stand-in for Microsoft SQL Server, which can't be had here: it speaks the part of TDS that LINQ to SQL
// uses on Mono (log-in, SQL batches, sp_executesql with int and nvarchar parameters, transactions, results,
// row counts, errors) and hands each statement to SQLite after a few rewrites.
// Usage: mono SqlServer.exe <port> <database file> <schema file, run when the database file does not exist yet>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

static class SqlServer
{
    static readonly byte[] Collation = { 9, 4, 0xD0, 0, 0x34 };
    static string connection;

    static void Main(string[] args)
    {
        bool create = !File.Exists(args[1]);
        connection = "Data Source=" + args[1];
        if (create)
            using (var db = Open())
                new SqliteCommand(Rewrite(File.ReadAllText(args[2])), db).ExecuteNonQuery();
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)).Start();
        }
    }

    static SqliteConnection Open()
    {
        var db = new SqliteConnection(connection);
        db.Open();
        return db;
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (var db = Open())
        {
            var net = client.GetStream();
            var header = new byte[8];
            while (true)
            {
                var message = new MemoryStream();
                do
                {
                    if (!ReadFull(net, header))
                        return;
                    var body = new byte[(header[2] << 8 | header[3]) - 8];
                    if (!ReadFull(net, body))
                        return;
                    message.Write(body, 0, body.Length);
                } while ((header[1] & 1) == 0);
                message.Position = 0;
                var output = new MemoryStream();
                Answer(db, header[0], new BinaryReader(message, Encoding.Unicode), new BinaryWriter(output, Encoding.Unicode));
                Send(net, output.ToArray());
            }
        }
    }

    static bool ReadFull(Stream net, byte[] buffer)
    {
        for (int at = 0, n; at < buffer.Length; at += n)
            if ((n = net.Read(buffer, at, buffer.Length - at)) == 0)
                return false;
        return true;
    }

    static void Send(Stream net, byte[] data)
    {
        int at = 0;
        for (byte id = 1; at < data.Length || id == 1; id++)
        {
            int n = Math.Min(4088, data.Length - at);
            var packet = new byte[n + 8];
            packet[0] = 4;
            packet[1] = (byte)(at + n == data.Length ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[6] = id;
            Array.Copy(data, at, packet, 8, n);
            net.Write(packet, 0, packet.Length);
            at += n;
        }
    }

    static void Answer(SqliteConnection db, int type, BinaryReader r, BinaryWriter w)
    {
        if (type == 0x12) // PRELOGIN: version, no encryption, no MARS
        {
            w.Write(new byte[] { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2, 0, 0 });
            return;
        }
        if (type == 0x10) // LOGIN7
        {
            EnvChange(w, 1, Name("Database1"), Name(""));
            EnvChange(w, 7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[1]);
            var program = Name("SQL Server stand-in");
            w.Write((byte)0xAD);
            w.Write((ushort)(program.Length + 9));
            w.Write(new byte[] { 1, 0x74, 0, 0, 4 });
            w.Write(program);
            w.Write(new byte[] { 11, 0, 0, 0 });
            Done(w, 0, 0);
            return;
        }
        r.BaseStream.Position = r.ReadUInt32(); // ALL_HEADERS
        if (type == 0x0E) // transaction manager: 5 begin, 7 commit, 8 rollback
        {
            int request = r.ReadUInt16();
            var descriptor = new byte[] { 8, 1, 0, 0, 0, 0, 0, 0, 0 };
            new SqliteCommand(request == 5 ? "BEGIN" : request == 7 ? "COMMIT" : "ROLLBACK", db).ExecuteNonQuery();
            if (request == 5)
                EnvChange(w, 8, descriptor, new byte[1]);
            else
                EnvChange(w, request == 7 ? 10 : 9, new byte[1], descriptor);
            Done(w, 0, 0);
            return;
        }
        string sql;
        var parameters = new List<SqliteParameter>();
        if (type == 0x01) // SQL batch
            sql = Encoding.Unicode.GetString(r.ReadBytes((int)(r.BaseStream.Length - r.BaseStream.Position)));
        else // RPC: sp_executesql with the statement, its declarations, then @p0, @p1...
        {
            r.ReadBytes(6);
            var values = new List<object>();
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                var name = new string(r.ReadChars(r.ReadByte()));
                r.ReadByte();
                var value = Value(r);
                values.Add(value);
                parameters.Add(new SqliteParameter(name, value ?? DBNull.Value));
            }
            sql = (string)values[0];
            parameters.RemoveRange(0, 2);
        }
        try
        {
            Run(db, sql, parameters, w);
        }
        catch (Exception e)
        {
            var message = Encoding.Unicode.GetBytes(e.Message);
            var server = Name("stand-in");
            w.Write((byte)0xAA);
            w.Write((ushort)(message.Length + server.Length + 15));
            w.Write(50000);
            w.Write(new byte[] { 1, 16 });
            w.Write((ushort)(message.Length / 2));
            w.Write(message);
            w.Write(server);
            w.Write((byte)0);
            w.Write(0);
            Done(w, 2, 0);
        }
    }

    // An INTN or NVARCHAR parameter, after its name and status byte.
    static object Value(BinaryReader r)
    {
        if (r.ReadByte() == 0x26)
        {
            r.ReadByte();
            int length = r.ReadByte();
            return length == 0 ? null : length == 4 ? r.ReadInt32() : (object)r.ReadInt64();
        }
        int max = r.ReadUInt16();
        r.ReadBytes(5);
        if (max != 0xFFFF)
        {
            int length = r.ReadUInt16();
            return length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
        }
        if (r.ReadUInt64() == ulong.MaxValue)
            return null;
        var text = new MemoryStream();
        for (int length; (length = r.ReadInt32()) != 0; )
            text.Write(r.ReadBytes(length), 0, length);
        return Encoding.Unicode.GetString(text.ToArray());
    }

    static string Rewrite(string sql)
    {
        sql = sql.Replace("[dbo].", "").Replace("INT IDENTITY", "INTEGER").Replace("CONVERT(Int,SCOPE_IDENTITY())", "last_insert_rowid()");
        return Regex.Replace(sql, @"^SELECT TOP \((\d+)\)(.*)$", "SELECT$2 LIMIT $1", RegexOptions.Singleline);
    }

    // LINQ to SQL parts the statements of one command by a blank line.
    static void Run(SqliteConnection db, string sql, List<SqliteParameter> parameters, BinaryWriter w)
    {
        var statements = Regex.Split(sql.Trim(), @"\r?\n\s*\r?\n");
        for (int s = 0; s < statements.Length; s++)
        {
            var command = new SqliteCommand(Rewrite(statements[s].Trim()), db);
            command.Parameters.AddRange(parameters.Where(p => Regex.IsMatch(statements[s], p.ParameterName + @"\b")).ToArray());
            int more = s < statements.Length - 1 ? 1 : 0;
            using (var reader = command.ExecuteReader())
            {
                if (reader.FieldCount == 0)
                {
                    Done(w, 0x10 | more, reader.RecordsAffected);
                    continue;
                }
                var rows = new List<object[]>();
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
                var number = new bool[reader.FieldCount];
                w.Write((byte)0x81);
                w.Write((ushort)reader.FieldCount);
                for (int c = 0; c < number.Length; c++)
                {
                    number[c] = reader.GetDataTypeName(c).Contains("INT") || rows.Count > 0 && rows[0][c] is long;
                    w.Write(0);
                    w.Write((ushort)1);
                    if (number[c])
                        w.Write(new byte[] { 0x26, 4 });
                    else
                    {
                        w.Write((byte)0xE7);
                        w.Write((ushort)8000);
                        w.Write(Collation);
                    }
                    w.Write(Name(reader.GetName(c)));
                }
                foreach (var row in rows)
                {
                    w.Write((byte)0xD1);
                    for (int c = 0; c < row.Length; c++)
                        if (number[c])
                        {
                            w.Write((byte)(row[c] is DBNull ? 0 : 4));
                            if (!(row[c] is DBNull))
                                w.Write(Convert.ToInt32(row[c]));
                        }
                        else if (row[c] is DBNull)
                            w.Write((ushort)0xFFFF);
                        else
                        {
                            var text = Encoding.Unicode.GetBytes(Convert.ToString(row[c]));
                            w.Write((ushort)text.Length);
                            w.Write(text);
                        }
                }
                Done(w, 0x10 | more, rows.Count);
            }
        }
    }

    static byte[] Name(string name)
    {
        return new[] { (byte)name.Length }.Concat(Encoding.Unicode.GetBytes(name)).ToArray();
    }

    static void EnvChange(BinaryWriter w, int type, byte[] value, byte[] old)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(value.Length + old.Length + 1));
        w.Write((byte)type);
        w.Write(value);
        w.Write(old);
    }

    static void Done(BinaryWriter w, int status, long count)
    {
        w.Write((byte)0xFD);
        w.Write((ushort)status);
        w.Write((ushort)0);
        w.Write(count);
    }
}

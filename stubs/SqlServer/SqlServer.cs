// Stand-in for Microsoft SQL Server, which can't be had here: it speaks the part of TDS that LINQ to SQL uses on
// Mono and hands each statement to SQLite after a few rewrites.
// Usage: mono SqlServer.exe <port> <database file> <schema, run when the database file does not exist yet>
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

    static void Main(string[] args)
    {
        var connection = "Data Source=" + args[1];
        if (!File.Exists(args[1]))
            Execute(Open(connection), Rewrite(File.ReadAllText(args[2])));
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => Serve(client, Open(connection))).Start();
        }
    }

    static SqliteConnection Open(string connection)
    {
        var db = new SqliteConnection(connection);
        db.Open();
        return db;
    }

    static void Execute(SqliteConnection db, string sql)
    {
        new SqliteCommand(sql, db).ExecuteNonQuery();
    }

    static void Serve(TcpClient client, SqliteConnection db)
    {
        using (client)
        using (db)
        {
            var net = client.GetStream();
            while (true)
            {
                var message = new MemoryStream();
                byte[] packet;
                do
                {
                    if (!Read(net, packet = new byte[8]) || !Read(net, packet = packet.Concat(new byte[(packet[2] << 8 | packet[3]) - 8]).ToArray(), 8))
                        return;
                    message.Write(packet, 8, packet.Length - 8);
                } while ((packet[1] & 1) == 0);
                message.Position = 0;
                var output = new MemoryStream();
                Answer(db, packet[0], new BinaryReader(message, Encoding.Unicode), new BinaryWriter(output, Encoding.Unicode));
                // The reply, in packets of at most 4096 bytes, the last one marked.
                var data = output.ToArray();
                for (int at = 0, n; at < data.Length; at += n)
                {
                    n = Math.Min(4088, data.Length - at);
                    net.Write(new byte[] { 4, (byte)(at + n == data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0 }, 0, 8);
                    net.Write(data, at, n);
                }
            }
        }
    }

    static bool Read(Stream net, byte[] buffer, int at = 0)
    {
        for (int n; at < buffer.Length; at += n)
            if ((n = net.Read(buffer, at, buffer.Length - at)) == 0)
                return false;
        return true;
    }

    static void Answer(SqliteConnection db, int type, BinaryReader r, BinaryWriter w)
    {
        if (type == 0x12) // PRELOGIN: version 11, no encryption, no MARS
            w.Write(new byte[] { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2, 0, 0 });
        else if (type == 0x10) // LOGIN7: database, collation, LOGINACK for TDS 7.4 and SQL Server 11
        {
            // The login's user, password and requested database are never read here, so every
            // login succeeds and is told its database is Database1, whereas SQL Server checks the
            // credentials and opens the database asked for.
            EnvChange(w, 1, Name("Database1"), Name(""));
            EnvChange(w, 7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[1]);
            w.Write(new byte[] { 0xAD, 26, 0, 1, 0x74, 0, 0, 4 });
            w.Write(Name("stand-in"));
            w.Write(new byte[] { 11, 0, 0, 0 });
            Done(w, 0, 0);
        }
        else
        {
            r.BaseStream.Position = r.ReadUInt32(); // past ALL_HEADERS
            if (type == 0x0E) // transaction: 5 begin, 7 commit, 8 rollback
            {
                int request = r.ReadUInt16();
                var descriptor = new byte[] { 8, 1, 0, 0, 0, 0, 0, 0, 0 };
                Execute(db, request == 5 ? "BEGIN" : request == 7 ? "COMMIT" : "ROLLBACK");
                // Any transaction request other than begin or commit becomes a rollback here,
                // while SQL Server handles its other requests, such as saving a transaction,
                // differently.
                EnvChange(w, request == 5 ? 8 : request == 7 ? 10 : 9, request == 5 ? descriptor : new byte[1], request == 5 ? new byte[1] : descriptor);
                Done(w, 0, 0);
            }
            else if (type == 0x01) // SQL batch
                Run(db, Encoding.Unicode.GetString(r.ReadBytes((int)(r.BaseStream.Length - r.BaseStream.Position))), new List<SqliteParameter>(), w);
            else // RPC sp_executesql: the statement, its declarations, then @p0, @p1...
            {
                r.ReadBytes(6);
                var parameters = new List<SqliteParameter>();
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    var name = new string(r.ReadChars(r.ReadByte()));
                    r.ReadByte();
                    parameters.Add(new SqliteParameter(name, Value(r) ?? DBNull.Value));
                }
                Run(db, (string)parameters[0].Value, parameters.Skip(2).ToList(), w);
            }
        }
    }

    // The value of an INTN (int) or NVARCHAR (up to 4000 characters) parameter, from its TYPE_INFO on.
    static object Value(BinaryReader r)
    {
        if (r.ReadByte() == 0x26)
            return r.ReadBytes(2)[1] == 0 ? null : (object)r.ReadInt32();
        r.ReadBytes(7);
        int size = r.ReadUInt16();
        return size == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(size));
    }

    static string Rewrite(string sql)
    {
        // Only these few T-SQL forms and a leading TOP are translated, and the rest reaches SQLite
        // as written, so other SQL Server syntax may fail or be read with SQLite's meaning.
        sql = sql.Replace("[dbo].", "").Replace("INT IDENTITY PRIMARY KEY", "INTEGER PRIMARY KEY AUTOINCREMENT").Replace("CONVERT(Int,SCOPE_IDENTITY())", "last_insert_rowid()");
        return Regex.Replace(sql.Trim(), @"^SELECT TOP \((\d+)\)(.*)$", "SELECT$2 LIMIT $1", RegexOptions.Singleline);
    }

    // LINQ to SQL parts the statements of one command by a blank line; each answers a result or a row count.
    static void Run(SqliteConnection db, string sql, List<SqliteParameter> parameters, BinaryWriter w)
    {
        var statements = Regex.Split(sql.Trim(), @"\r?\n\s*\r?\n");
        for (int s = 0; s < statements.Length; s++)
        {
            var command = new SqliteCommand(Rewrite(statements[s]), db);
            command.Parameters.AddRange(parameters.Where(p => Regex.IsMatch(statements[s], p.ParameterName + @"\b")).ToArray());
            int more = s < statements.Length - 1 ? 0x11 : 0x10;
            try
            {
                using (var reader = command.ExecuteReader())
                    if (reader.FieldCount == 0)
                        Done(w, more, reader.RecordsAffected);
                    else
                        Result(reader, w, more);
            }
            catch (Exception e)
            {
                var message = Encoding.Unicode.GetBytes(e.Message);
                w.Write((byte)0xAA);
                w.Write((ushort)(message.Length + 14));
                // Every failure is reported as error 50000, state 1, severity 16, and the rest of
                // the command is not run, whereas SQL Server reports each error under its own
                // number and severity.
                w.Write(50000);
                w.Write(new byte[] { 1, 16 });
                w.Write((ushort)(message.Length / 2));
                w.Write(message);
                w.Write(new byte[6]);
                Done(w, 2, 0);
                return;
            }
        }
    }

    // COLMETADATA (INTN for whole numbers, NVARCHAR for the rest), the rows, DONE with their count.
    static void Result(SqliteDataReader reader, BinaryWriter w, int more)
    {
        var rows = new List<object[]>();
        while (reader.Read())
        {
            rows.Add(new object[reader.FieldCount]);
            reader.GetValues(rows.Last());
        }
        var number = new bool[reader.FieldCount];
        w.Write((byte)0x81);
        w.Write((ushort)number.Length);
        for (int c = 0; c < number.Length; c++)
        {
            number[c] = rows.Any(row => row[c] is long || row[c] is int);
            w.Write(new byte[] { 0, 0, 0, 0, 1, 0 });
            // Column types come from the values: whole numbers become 4-byte int and all else
            // text, so a column of only nulls is sent as text, unlike SQL Server, which sends each
            // column's declared type.
            w.Write(number[c] ? new byte[] { 0x26, 4 } : new byte[] { 0xE7, 0x40, 0x1F }.Concat(Collation).ToArray());
            w.Write(Name(reader.GetName(c)));
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int c = 0; c < row.Length; c++)
            {
                var text = Encoding.Unicode.GetBytes(Convert.ToString(row[c]));
                if (row[c] is DBNull)
                    w.Write(number[c] ? new byte[1] : new byte[] { 0xFF, 0xFF });
                else if (number[c])
                {
                    w.Write((byte)4);
                    w.Write(Convert.ToInt32(row[c]));
                }
                else
                {
                    w.Write((ushort)text.Length);
                    w.Write(text);
                }
            }
        }
        Done(w, more, rows.Count);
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

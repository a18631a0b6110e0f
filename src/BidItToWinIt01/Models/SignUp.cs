/*
 * Registers a new user unless the username already exists, replacing the plain password with a
 * salted PBKDF2 string before the row is inserted. Home's login check calls the same Hash method
 * to recheck a password against the stored salt.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Web;

namespace BidItToWinIt01.Models
{
    public class SignUp:ISignUp
    {
        public bool RegisterUser(userinfo usr)
        {
            DataClasses2DataContext db= new DataClasses2DataContext() ;
            try
            {
                userinfo tempusr = new userinfo();
                try
                {
                  tempusr = db.userinfos.First(x => x.username == usr.username);
                }
                catch (Exception)
                {

                }
                
                // A name that is already taken returns false without inserting, and the finally
                // block still disposes the context.
                if (tempusr.username != null && usr.username.Equals(tempusr.username))
                {
                    return false;
                }
                // A Guid supplies 16 bytes of salt, and 16 salt bytes plus 20 hash bytes encode to
                // a 48-character string.
                usr.password = Hash(usr.password, Guid.NewGuid().ToByteArray());
                db.userinfos.InsertOnSubmit(usr);
                        db.SubmitChanges();
                
            }
            finally
            {
                if (db != null)
                    db.Dispose();
                
            }
            return true;
        }

        // PBKDF2 of the password, stored as the 16-byte salt and the hash in base64.
        public static string Hash(string password, byte[] salt)
        {
            return Convert.ToBase64String(salt.Concat(new Rfc2898DeriveBytes(password ?? "", salt, 10000).GetBytes(20)).ToArray());
        }
    }
}

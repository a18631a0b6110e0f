/*
 * Checks logins against the user and admin tables and stores requests, with each call opening and
 * disposing its own data context. A user password is checked by rehashing it with its stored salt,
 * while an admin password is compared as stored.
 */
using System;
using System.Linq;
using System.Web;


namespace BidItToWinIt01.Models
{
    public class Home : IHome
    {
        public Int32 VerifyLogin(userinfo usr, string uname, string pwd)
        {
            DataClasses2DataContext db = new DataClasses2DataContext();
            userinfo tempusr = new userinfo();
            admininfo tempadmin = new admininfo();
            try
            {
                // First throws when no row matches, and the empty catch keeps the blank object,
                // whose null username then means not found.
                tempusr = db.userinfos.First(x => x.username == uname);
            }
            catch (Exception)
            {

            }

            try
            {
                tempadmin = db.admininfos.First(x => x.username == uname);
            }
            catch (Exception)
            {

            }
            
            db.Dispose();
            // A user row wins over an admin of the same name. The result is 1 for a user, 2 for an
            // admin, 0 for a wrong password and -1 for an unknown name.
            if (tempusr.username != null)
            {

                if (tempusr.username.Equals(uname))
                {
                    // The stored value is 16 salt bytes followed by the hash, so the first 16
                    // decoded bytes are reused to rehash the given password for comparison.
                    if (SignUp.Hash(pwd, Convert.FromBase64String(tempusr.password).Take(16).ToArray()) != tempusr.password)
                        return 0;
                    usr.Id = tempusr.Id;
                    return 1;
                }
            }
            else if (tempadmin.username != null)
            {

                if (tempadmin.username.Equals(uname))
                {
                    return tempadmin.password == pwd ? 2 : 0;
                }
            }

            return -1;
           

        }
       

        public bool SaveRequest(request req)
        {
            DataClasses2DataContext db = new DataClasses2DataContext();
            db.requests.InsertOnSubmit(req);
            db.SubmitChanges();
            db.Dispose();
            return true;
        }
    }
}

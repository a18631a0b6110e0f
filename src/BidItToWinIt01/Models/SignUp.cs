using System;
using System.Linq;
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
                
                if (tempusr.username != null && usr.username.Equals(tempusr.username))
                {
                    return false;
                }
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
    }
}

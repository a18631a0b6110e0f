/*
 * Shows the sign-up form and passes posted new users to the injected ISignUp service.
 */
using System.Web;
using System.Web.Mvc;
using BidItToWinIt01.Models;
using System.Data.SqlClient;

namespace BidItToWinIt01.Controllers
{
    public class SignUpController : Controller
    {
        ISignUp register;
        public SignUpController(ISignUp con)
        {
            this.register = con;
        }
        public ActionResult signup()
        {
            return View();
        }

     
      [HttpPost]
         public ActionResult reg(userinfo usr)
         {

             // A successful registration goes to the home index, and a false result sends the user
             // back to the sign-up form.
             if (register.RegisterUser(usr)==true)
                 return RedirectToAction("index", "Home");
             else
                 return RedirectToAction("signup");
         }
        





    }
}

/*
 * Renders the login view with no model; this controller does no credential checking itself.
 */
using System.Web;
using System.Web.Mvc;
using BidItToWinIt01.Models;
using System.Data.SqlClient;

namespace BidItToWinIt01.Controllers
{
    public class LoginController : Controller
    {
        //
        // GET: /Login/
        public ActionResult login()
        {
            return View();
        }
    }
}

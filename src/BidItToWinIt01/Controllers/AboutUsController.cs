/*
 * Serves the about-us page by rendering the aboutus view with no model.
 */
using System.Web;
using System.Web.Mvc;
using BidItToWinIt01.Models;
using System.Data.SqlClient;

namespace BidItToWinIt01.Controllers
{
    public class AboutUsController : Controller
    {
        //
        // GET: /AboutUs/
        public ActionResult aboutus()
        {
            return View();
        }
    }
}

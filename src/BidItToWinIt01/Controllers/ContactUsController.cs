/*
 * Renders the contact-us view with no model or data access.
 */
using System.Web;
using System.Web.Mvc;
using BidItToWinIt01.Models;

namespace BidItToWinIt01.Controllers
{
    public class ContactUsController : Controller
    {
        public ActionResult contactus()
        {
            return View();
        }
    }
}

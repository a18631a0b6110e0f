/*
 * Renders the form for posting an item; HomeController.saveRequest redirects back here when no
 * image is uploaded.
 */
using System.Web;
using System.Web.Mvc;
using BidItToWinIt01.Models;
using System.Data.SqlClient;

namespace BidItToWinIt01.Controllers
{
    public class PostAddController : Controller
    {
        //
        // GET: /PostAdd/
        public ActionResult postadd()
        {
            return View();
        }
    }
}

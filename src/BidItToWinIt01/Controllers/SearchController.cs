/*
 * Offers a search page and a JSON lookup that returns the first product whose name equals the
 * ItemName request value.
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BidItToWinIt01.Models;
using System.Data.SqlClient;

namespace BidItToWinIt01.Controllers
{
    public class SearchController : Controller
    {
        //
        // GET: /Search/
        DataClasses2DataContext db = new DataClasses2DataContext();
        public ActionResult search()
        {
            return View();
        }
        public JsonResult SearchForItem()
        {

            var ItemName = Request["ItemName"];
            // FirstOrDefault yields null when no product name matches exactly, so the client
            // receives a JSON null.
            return Json(db.prodinfos.FirstOrDefault(x => x.prodname == ItemName), JsonRequestBehavior.AllowGet);
        }
    }
}

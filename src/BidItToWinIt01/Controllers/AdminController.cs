/*
 * Admin pages for listing, removing and approving products and for removing users.
 * OnActionExecuting blocks every action unless the session admin flag is true. Lists and details
 * are read from a LINQ to SQL context created for each controller instance. Deletions and request
 * approval go through the injected IAdmin service, and each of those actions redirects back to its
 * list page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BidItToWinIt01.Models;

namespace BidItToWinIt01.Controllers
{
    public class AdminController : Controller
    {
        IAdmin iadmin;
        DataClasses2DataContext db = new DataClasses2DataContext();
        public AdminController(IAdmin con)
        {
            this.iadmin = con;
        }
        // Only for the admin, whom verifylogin marks in the session.
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // true.Equals treats a missing or null session value as not admin, and setting Result
            // stops the requested action from running.
            if (!true.Equals(Session["admin"]))
                filterContext.Result = RedirectToAction("index", "Home");
        }
        //
        // GET: /Admin/
        public ActionResult adminhome()
        {
            var res = db.prodinfos.ToList();
            return View(res);
        }
        public ActionResult deleteadd()
        {
            var res = db.prodinfos.ToList();
            return View(res);
        }
        public ActionResult deleteaddbyid(int id)
        {
            iadmin.DeleteAddById(id);


            return RedirectToAction("deleteadd");
        }
        public ActionResult requestadd()
        {
            var res = db.requests.ToList();
            return View(res);
        }
        public ActionResult requestaddbyid(int id)
        {
            iadmin.AddRequestById(id);
            return RedirectToAction("requestadd");
        }
        public ActionResult edituser()
        {
            var usr = db.userinfos.ToList();
            return View(usr);
        }
        public ActionResult detail(int id)
        {
            // First throws if the product, its owner link or the owner row is missing.
            user_prod up = db.user_prods.First(x => x.pid == id);
            String u = db.userinfos.First(x => x.Id == up.uid).username;
            prodinfo p = db.prodinfos.First(x => x.Id == id);
            String[] d = p.end_date.Split('/');
            // end_date is parsed as day/month/year separated by slashes, and min is the number of
            // minutes left until midnight on that day, which is negative once that time has
            // passed.
            DateTime end = new DateTime(Convert.ToInt32(d[2]), Convert.ToInt32(d[1]), Convert.ToInt32(d[0]));
            TimeSpan span = (end - DateTime.Now);
            adinfo info = new adinfo { owner = u, min = Convert.ToInt32(span.TotalMinutes) };
            ViewBag.info = info;
            return View(p);
        }
        public ActionResult raise(int id)
        {
            prodinfo pi = db.prodinfos.First(x => x.Id == id);
            // Raises the price by 25% using integer division: 100 becomes 125, while 10 becomes 12
            // because 250/100 truncates to 2.
            pi.prodprice = pi.prodprice + ((pi.prodprice * 25) / 100);
            db.SubmitChanges();
            return RedirectToAction("member", "Home");
        }
        public ActionResult deleteuserbyid(int id)
        {
            iadmin.DeleteUserById(id);
            return RedirectToAction("edituser");
        }
        public class adinfo
        {
            public string owner { get; set; }
            public int min { get; set; }
        }
    }
}

/*
 * Handles login, the member product list, item detail, bid raising, ad submission and a JSON
 * username check. The logged-in user is kept as a userinfo object in session, and verifylogin also
 * sets the admin flag that AdminController checks. IHome performs credential checks and saves
 * requests, while listings, details and price raises query the LINQ to SQL context directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BidItToWinIt01.Models;
using System.Net.Mail;

namespace BidItToWinIt01.Controllers
{
    public class HomeController : Controller
    {
        IHome ihome;
        DataClasses2DataContext db = new DataClasses2DataContext();
        public HomeController(IHome con)
        {
            this.ihome = con;
        }
        /// <summary>
        /// Creates an empty userinfo in session on first access, so later reads in the same session
        /// share one object. Before any login its Id is 0.
        /// </summary>
        userinfo userlogined { get { return (userinfo)(Session["userlogined"] ?? (Session["userlogined"] = new userinfo())); } }
        //
        // GET: /Home/
        public ActionResult Index()
        {
                return View();
            
        }
         [HttpPost]
         public ActionResult verifylogin(userinfo usr)
         {
             string uname = Request["username"];
             string pass = Request["password"];
             // A result of 1 leads to the member page and 2 leads to the admin area; any other
             // value returns to index.
             int res = ihome.VerifyLogin(usr, uname, pass);
             // Only a member result keeps the posted user. For an admin or a failed login, the
             // session user is reset to empty fields.
             if (res != 1)
                 usr = new userinfo();
             // Set again on every attempt, so a failed or member login clears an earlier admin
             // flag.
             Session["admin"] = res == 2;
             userlogined.Id = usr.Id;
             userlogined.username = usr.username;
             userlogined.password = usr.password;
             if (res == 1)
             {
                 return RedirectToAction("member");
             }
             else if (res == 2)
             {
                 return RedirectToAction("adminhome", "Admin");
             }

             return RedirectToAction("index");

         }
        public ActionResult member()
        {
                var res = db.prodinfos.ToList();
                return View(res);
           
         }
        
        public ActionResult saveRequest(request req)
        {
            // Ties the request to the session user, which is Id 0 if nobody has logged in.
            req.uid = userlogined.Id;
            var postedfile = Request.Files["imgname"];
            if (postedfile == null || postedfile.ContentLength == 0)
                return RedirectToAction("postadd", "PostAdd");
            // GetFileName strips any client-side directory, so the upload goes directly into
            // /Images, and the same relative path is stored on the request.
            postedfile.SaveAs(Server.MapPath("/Images/" + Path.GetFileName(postedfile.FileName)));
            String imgpath = "/Images/" + Path.GetFileName(postedfile.FileName);
            req.imgpath = imgpath;
                ihome.SaveRequest(req);
                return RedirectToAction("member");
            
          }
         public ActionResult detail(int id)
         {
                user_prod up = db.user_prods.First(x => x.pid == id);
                String u = db.userinfos.First(x => x.Id == up.uid).username;
                prodinfo p = db.prodinfos.First(x => x.Id == id);
                String[] d = p.end_date.Split('/');
                DateTime end = new DateTime(Convert.ToInt32(d[2]), Convert.ToInt32(d[1]), Convert.ToInt32(d[0]));
                TimeSpan span = (end - DateTime.Now);
                adinfo info = new adinfo { owner = u, min = Convert.ToInt32(span.TotalMinutes) };
                
                ViewBag.info = info;
                return View(p);
            }
          
            
        
        public ActionResult raise(int id)
         {
                 prodinfo pi = db.prodinfos.First(x => x.Id == id);
                 // Integer 25% increase: a price of 100 becomes 125, and 10 becomes 12 because
                 // 250/100 truncates to 2.
                 pi.prodprice = pi.prodprice + ((pi.prodprice * 25) / 100);
                 db.SubmitChanges();
                 return RedirectToAction("member");
             
         }
        public JsonResult CheckUserName()
        {
            string name = Request["UserName"];
            string password = "password";
            userinfo ud = new userinfo();
            // Checks the name against a fixed password. Only a -1 result reports false; any other
            // value reports true.
            int res = ihome.VerifyLogin(ud,name, password);
            if (res == -1)
                return Json(false, JsonRequestBehavior.AllowGet);
            else
                return Json(true, JsonRequestBehavior.AllowGet);
        }
        public class adinfo
        {
            public string owner { get; set; }
            public int min { get; set; }
        }
    }
}

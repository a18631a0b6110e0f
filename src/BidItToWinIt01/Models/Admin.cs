/*
 * Makes the admin data changes, with each method opening its own LINQ to SQL context, submitting,
 * then disposing it. Request approval turns a pending request into a listed product owned by the
 * requesting user.
 */
using System.Linq;
using System.Data.SqlClient;
using System.Data.Linq;

namespace BidItToWinIt01.Models
{
    public class Admin:IAdmin
    {
        public bool DeleteAddById(int id)
        {
            DataClasses2DataContext db = new DataClasses2DataContext();
            // First throws when no product has this Id; otherwise the method returns true.
            var post = db.prodinfos.First(x => x.Id == id);
            db.prodinfos.DeleteOnSubmit(post);
            db.SubmitChanges();
            
            db.Dispose();
            return true;
        }
        public void AddRequestById(int id)
        {
            DataClasses2DataContext db = new DataClasses2DataContext();
            var req = db.requests.First(x => x.Id == id);
            prodinfo p = new prodinfo();
            p.prodname = req.prodname;
            p.prodprice = req.prodprice;
            p.imgpath = req.imgpath;
            p.date = req.date;
            p.prod_description = req.prod_description;
            p.end_date = req.end_date;
            db.prodinfos.InsertOnSubmit(p);
            // The product must be submitted before the link is built, because the database
            // generates its Id and fills it in only after SubmitChanges.
            db.SubmitChanges();
            user_prod up = new user_prod();

            up.uid = req.uid;
            up.pid = db.prodinfos.First(x => x.Id == p.Id).Id;
            
            db.user_prods.InsertOnSubmit(up);
            db.SubmitChanges();
            // The request is removed only after the product and its owner link are saved.
            db.requests.DeleteOnSubmit(req);
            db.SubmitChanges();
            db.Dispose();
        }
        public void DeleteUserById(int id)
        {
            DataClasses2DataContext db = new DataClasses2DataContext();
            var post = db.userinfos.First(x => x.Id == id);
            db.userinfos.DeleteOnSubmit(post);
            db.SubmitChanges();
            db.Dispose();
        }
    }
}

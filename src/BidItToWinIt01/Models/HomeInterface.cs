/*
 * Declares the login check and the request saving used by Home.
 */
using System;
using System.Web;

namespace BidItToWinIt01.Models
{
    public interface IHome
    {
        Int32 VerifyLogin(userinfo usr,string uname,string pwd);
        Boolean SaveRequest(request req);
    }
}

/*
 * Declares user registration, which returns false when it is refused.
 */
using System;
using System.Web;

namespace BidItToWinIt01.Models
{
    public interface ISignUp
    {
        Boolean RegisterUser(userinfo usr);
    }
}

/*
 * Declares the admin operations for removing ads and users and handling requests.
 */
using System;
using System.Web;

namespace BidItToWinIt01.Models
{
    public interface IAdmin
    {
        bool DeleteAddById(Int32 id);
        void AddRequestById(Int32 id);
        void DeleteUserById(Int32 id);
    }
}

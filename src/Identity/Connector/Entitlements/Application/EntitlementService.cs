/*
 * Translates a vendor user id into the local user id by searching the Users set of the injected
 * IdentityDbContext.
 */
using System.Security.Claims;
using Identity.Connector.Data;
using Microsoft.EntityFrameworkCore;

namespace Identity.Connector.Entitlements.Application;

public class EntitlementService(IdentityDbContext dbContext)
{
    public string GetUserIdByVendorUserId(string vendorId)
    {
        // With duplicate vendor ids, the first row the database returns wins, and that row isn't
        // fixed because no ordering is applied.
        var user = dbContext.Users.FirstOrDefault(u => u.VendorUserId == vendorId);;
        if(user is null)
            throw new InvalidOperationException($"User not found {vendorId}");
        
        return user.Id;
    }
}

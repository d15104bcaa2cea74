using Microsoft.AspNetCore.Identity;

namespace IdentityServer.Models;

/// <summary>The ASP.NET Identity user of the IdentityServer store context.</summary>
public class AspNetIdentityUser : IdentityUser
{
}

/// <summary>The ASP.NET Identity role of the IdentityServer store context.</summary>
public class AspNetIdentityRole : IdentityRole
{
}

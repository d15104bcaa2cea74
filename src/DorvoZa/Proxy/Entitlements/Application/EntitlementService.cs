/*
 * Holds an injected ProxyDbContext through its primary constructor and declares no members.
 */
using System.Security.Claims;
using DorvoZa.Proxy.Data;
using Duende.IdentityModel;
using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Proxy.Entitlements.Application;

public class EntitlementService(ProxyDbContext dbContext)
{
}

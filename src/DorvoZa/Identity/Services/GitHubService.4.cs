/*
 * Decides whether the current user counts as gold tier: it loads the profile, rejects a missing or
 * Registered plan, then accepts a Researcher-or-higher plan, the verified-steward setting, or
 * either badge file on disk.
 */
using System.IO;
using System.Threading.Tasks;
using System.Security.Claims;
using DorvoZa.Common;
using DorvoZa.Common.Models;
using DorvoZa.Core.Models;
using DorvoZa.Identity.Security;
using Duende.IdentityModel.OidcClient;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;

namespace DorvoZa.Identity.Services;

public partial class GitHubService
{

	public async Task<bool> IsLabGoldTierAsync() {
		var user = await GetUserProfileAsync();
		// A null profile or null plan returns false before any setting or badge file is checked.
		if (user?.UserPlan is null or PlanTier.Registered) return false;
		if (user.UserPlan >= PlanTier.Researcher) return true;
		if (AppSettings.Instance.IsVerifiedSteward) return true;
		if (File.Exists(AppSettings.ProBadgePath)) return true;
		if (File.Exists(AppSettings.GoldBadgePath)) return true;
		return false;
	}
}

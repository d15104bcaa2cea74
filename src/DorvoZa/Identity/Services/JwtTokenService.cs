/*
 * Issues JWT access tokens paired with random refresh tokens for a member, and rotates them on
 * refresh. The member repository stores refresh tokens only as SHA-256 hashes. GenerateTokensAsync
 * makes a new jti and session id and signs an HMAC-SHA256 access token that carries both. It then
 * saves the hashed refresh token linked to that same jti and session id. RefreshAccessTokenAsync
 * finds the record by hash and rejects it when missing, expired or tied to a revoked access token;
 * otherwise it revokes the presented token and issues a new pair through GenerateTokensAsync.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Repositories;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Services
{
    public interface IJwtTokenService
    {
        /// <summary>
        /// 發行或刷新 JWT Token 與 Refresh Token
        /// </summary>
        /// <returns>Access Token JTI</returns>
        Task<(string accessToken, string refreshToken, string accessTokenJTI)> GenerateTokensAsync(Member member);

        /// <summary>
        /// 驗證 Refresh Token 並用來取得新的 Access Token
        /// </summary>
        Task<(bool success, string newAccessToken, string newRefreshToken)> RefreshAccessTokenAsync(string refreshToken);

        /// <summary>
        /// 撤銷 Refresh Token
        /// </summary>
        Task RevokeRefreshTokenAsync(string refreshToken);

        /// <summary>
        /// 驗證 Session 有效性 (checks if ssid exists and is not revoked).
        /// </summary>
        Task<bool> IsSessionValidAsync(string accessTokenJTI);
    }

    /// <summary>
    /// Signing key, issuer, audience and lifetimes are fixed at construction and shared by every
    /// call.
    /// </summary>
    public class JwtTokenService : IJwtTokenService
    {
        /// <summary>
        /// Its UTF-8 bytes become the HMAC key, so changing it makes every access token already
        /// issued fail signature checks.
        /// </summary>
        private readonly string _secretKey;
        private readonly string _issuer;
        private readonly string _audience;
        private readonly int _accessTokenExpirationMinutes;
        private readonly int _refreshTokenExpirationDays;
        private readonly IMemberRepository _memberRepository;

        public JwtTokenService(
            IConfiguration configuration,
            IMemberRepository memberRepository)
        {
            // A missing key fails construction itself; the other settings fall back to defaults
            // instead.
            _secretKey = configuration["Jwt:SecretKey"]
                ?? throw new InvalidOperationException("Jwt:SecretKey not configured");
            _issuer = configuration["Jwt:Issuer"] ?? "DorvoZa.Identity";
            _audience = configuration["Jwt:Audience"] ?? "DorvoZa.Apps";
            // int.Parse throws on non-numeric settings; when a setting is absent, access tokens
            // last 15 minutes and refresh tokens 30 days.
            _accessTokenExpirationMinutes = int.Parse(configuration["Jwt:AccessTokenExpirationMinutes"] ?? "15");
            _refreshTokenExpirationDays = int.Parse(configuration["Jwt:RefreshTokenExpirationDays"] ?? "30");
            _memberRepository = memberRepository;
        }

        public async Task<(string accessToken, string refreshToken, string accessTokenJTI)> GenerateTokensAsync(Member member)
        {
            // Both ids are new on every call, refreshes included, so each refresh also starts a
            // new session id.
            var jti = Guid.NewGuid().ToString();
            var ssid = Guid.NewGuid().ToString(); // 建立新的 Session ID

            // 取得版權訊息
            var copyrightMessage = await _memberRepository.GetCopyrightMessageAsync(member.Id);

            // 產生 Access Token（含版權訊息、jti 與 ssid）
            var accessToken = GenerateAccessToken(member, jti, ssid, copyrightMessage);

            // 產生 Refresh Token
            var (refreshToken, refreshTokenId) = await GenerateRefreshTokenAsync(member, jti, ssid);

            // Only this return carries the raw refresh token, since storage keeps just its hash.
            return (accessToken, refreshToken, jti);
        }

        private string GenerateAccessToken(Member member, string jti, string ssid, string? copyrightMessage)
        {
            var securityKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_secretKey));
            var credentials = new SigningCredentials(securityKey, SecurityAlgorithms.HmacSha256);

            // sub and userId hold the same member id, and a null Name becomes an empty string.
            var claims = new List<Claim>
            {
                new Claim(JwtRegisteredClaimNames.Sub, member.Id),
                new Claim(JwtRegisteredClaimNames.Jti, jti),
                new Claim(JwtRegisteredClaimNames.Iat, DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(), ClaimValueTypes.Integer64),
                new Claim("ssid", ssid), // Session ID claim
                // Embed userId and name for downstream services (Warehouse guards etc.)
                new Claim("userId", member.Id),
                new Claim("name", member.Name ?? string.Empty),
                // Embed isDebugger claim
                new Claim("isDebugger", member.IsDebugger ? "true" : "false")
            };

            if (!string.IsNullOrEmpty(copyrightMessage))
            {
                claims.Add(new Claim("copyright_message", copyrightMessage));
            }

            // Expiry is now plus the configured minutes; with the default 15, a token signed at
            // 10:00 UTC stops validating at 10:15.
            var token = new JwtSecurityToken(
                issuer: _issuer,
                audience: _audience,
                claims: claims,
                expires: DateTime.UtcNow.AddMinutes(_accessTokenExpirationMinutes),
                signingCredentials: credentials);

            var handler = new JwtSecurityTokenHandler();
            return handler.WriteToken(token);
        }

        /// <summary>
        /// The saved record links the hash to its member, expiry, access-token jti and session id,
        /// which RefreshAccessTokenAsync later reads back.
        /// </summary>
        private async Task<(string refreshToken, string refreshTokenId)> GenerateRefreshTokenAsync(Member member, string associatedJti, string sharedSsid)
        {
            var refreshToken = GenerateSecureRandomToken();
            var refreshTokenId = Guid.NewGuid().ToString();
            var expiresAt = DateTime.UtcNow.AddDays(_refreshTokenExpirationDays);

            var hashedToken = HashToken(refreshToken);

            await _memberRepository.SaveRefreshTokenAsync(
                refreshTokenId,
                member.Id,
                hashedToken,
                expiresAt,
                associatedJti,
                sharedSsid);

            return (refreshToken, refreshTokenId);
        }

        public async Task<(bool success, string newAccessToken, string newRefreshToken)> RefreshAccessTokenAsync(string refreshToken)
        {
            // Hashing matches the save path, so a lookup succeeds only when the caller sends the
            // exact Base64 string, padding included.
            var hashedToken = HashToken(refreshToken);
            var tokenRecord = await _memberRepository.GetRefreshTokenAsync(hashedToken);
            var now = DateTime.UtcNow;

            if (tokenRecord == null)
            {
                return (false, string.Empty, string.Empty);
            }

            // An expired token is revoked along with the member's older access tokens before
            // failing, so it cannot be retried.
            if (tokenRecord.ExpiresAt < now)
            {
                await _memberRepository.RevokeRefreshTokenAsync(hashedToken);
                await _memberRepository.RevokeOldAccessTokensAsync(tokenRecord.Subject, now);
                return (false, string.Empty, string.Empty);
            }

            // 驗證關聯的 Access Token (JWT) 是否仍然有效
            if (!string.IsNullOrEmpty(tokenRecord.AssociatedJti))
            {
                var accessTokenInfo = await _memberRepository.GetAccessTokenByJtiAsync(tokenRecord.AssociatedJti);
                // Only a found access-token record with RevokedAt set blocks the refresh; an
                // unknown jti lets it continue.
                if (accessTokenInfo != null && accessTokenInfo.RevokedAt != null)
                {
                    await _memberRepository.RevokeRefreshTokenAsync(hashedToken);
                    await _memberRepository.RevokeOldAccessTokensAsync(tokenRecord.Subject, now);
                    return (false, string.Empty, string.Empty);
                }
            }

            // The presented token is consumed here, before the member lookup, so it cannot be used
            // again even when that lookup fails.
            await _memberRepository.RevokeRefreshTokenAsync(hashedToken);

            var member = await _memberRepository.GetMemberByIdAsync(tokenRecord.Subject);
            if (member == null)
            {
                return (false, string.Empty, string.Empty);
            }

            // The new jti is dropped because the refresh contract returns only the two tokens.
            var (newAccessToken, newRefreshToken, _) = await GenerateTokensAsync(member);

            return (true, newAccessToken, newRefreshToken);
        }

        /// <summary>
        /// 直接基於有效的 Access Token 發行 (由 NetSparkSync 驗證通過後呼叫)
        /// </summary>
        public async Task<(string accessToken, string refreshToken, string accessTokenJTI)> RefreshAccessTokenDirectAsync(string userId)
        {
            // Unlike RefreshAccessTokenAsync, a missing member throws instead of returning a
            // failure tuple.
            var member = await _memberRepository.GetMemberByIdAsync(userId);
            
            if (member == null)
            {
                throw new InvalidOperationException("Member not found");
            }

            return await GenerateTokensAsync(member);
        }

        public async Task RevokeRefreshTokenAsync(string refreshToken)
        {
            var hashedToken = HashToken(refreshToken);
            await _memberRepository.RevokeRefreshTokenAsync(hashedToken);
        }

        private string GenerateSecureRandomToken()
        {
            // 32 random bytes encode to a 44-character Base64 string ending in one '=' pad.
            var randomBytes = new byte[32];
            using var rng = RandomNumberGenerator.Create();
            rng.GetBytes(randomBytes);
            return Convert.ToBase64String(randomBytes);
        }

        private string HashToken(string token)
        {
            // The 32-byte digest also encodes to 44 Base64 characters, and the same token always
            // gives the same hash, which is what makes lookup by hash work.
            using var sha256 = SHA256.Create();
            var hashedBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(token));
            return Convert.ToBase64String(hashedBytes);
        }

        public async Task<bool> IsSessionValidAsync(string accessTokenJTI)
        {
            // A session counts as valid exactly when the repository does not report this jti as
            // revoked.
            return !(await _memberRepository.IsSessionRevokedAsync(accessTokenJTI));
        }
    }
}

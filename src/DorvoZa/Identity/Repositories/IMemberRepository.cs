using DorvoZa.Identity.Models;

namespace DorvoZa.Identity.Repositories;

/// <summary>Members and their token records (refresh tokens are kept by SHA-256 hash only).</summary>
public interface IMemberRepository
{
    Task<Member?> GetMemberByIdAsync(string memberId);
    Task<string?> GetCopyrightMessageAsync(string memberId);
    Task SaveRefreshTokenAsync(string id, string memberId, string hashedToken, DateTime expiresAt, string associatedJti, string ssid);
    Task<RefreshTokenRecord?> GetRefreshTokenAsync(string hashedToken);
    Task RevokeRefreshTokenAsync(string hashedToken);
    Task RevokeOldAccessTokensAsync(string memberId, DateTime issuedBefore);
    Task<AccessTokenRecord?> GetAccessTokenByJtiAsync(string jti);
    Task<bool> IsSessionRevokedAsync(string jti);
}

public record RefreshTokenRecord(string Subject, DateTime ExpiresAt, string? AssociatedJti);

public record AccessTokenRecord(string Jti, DateTime? RevokedAt);

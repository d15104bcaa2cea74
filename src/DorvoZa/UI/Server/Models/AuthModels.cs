namespace DorvoZa.UI.Server.Models;

/// <summary>Reply of GET /auth/status.</summary>
public sealed record AuthStatusResponse(bool Authenticated, string? DisplayName, string? Email);

/// <summary>Reply of POST /auth/login and POST /auth/restore.</summary>
public sealed record AuthState(bool Authenticated, string? DisplayName, string? Email);

public sealed record LoginRequest(bool RememberMe);

public sealed record RestoreRequest(bool RememberMe);

/// <summary>What the memory cache holds for a session ticket.</summary>
public sealed record CachedSession(string? Email, string? DisplayName, DateTime CreatedAt, string? AccessToken);

/// <summary>Reply of GET /auth/user: role claims (type, value) and the names shown for the user.</summary>
public sealed record AuthUserInfo(IReadOnlyList<(string Type, string Value)> Roles, string? FirstName, string? LastName, string? FullName);

/// <summary>Profile data the desktop client sends for provisioning.</summary>
public sealed record SyncUserRequest(string? Sub, string? Email, string? DisplayName, string? FirstName, string? LastName, string? PhoneNumber);

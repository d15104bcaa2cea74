using System.Text.Json;

namespace DorvoZa.Identity;

/// <summary>The Bubble user that /api/v1/auth/me names.</summary>
public sealed record BubbleUser(string UserId, string Username, string Email, JsonElement TuneBackup);

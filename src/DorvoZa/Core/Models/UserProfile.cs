namespace DorvoZa.Core.Models;

public enum PlanTier
{
    Registered,
    Researcher
}

/// <summary>The signed-in user's profile as the API answers it.</summary>
public class UserProfile
{
    public PlanTier? UserPlan { get; set; }
}

namespace DalmeVio.Models;

/// <summary>
/// The account's basic data (GET user/main/basic, inside ApiResponse).
/// </summary>
public class AccountData
{
}

/// <summary>
/// The account's tier data (GET user/main/tier, unwrapped).
/// </summary>
public class AccountTierData
{
}

/// <summary>
/// The status wrapper the account server answers with: Data counts only when Status is "OK".
/// </summary>
public class ApiResponse<T>
{
    public string? Status { get; set; }
    public string? Message { get; set; }
    public T? Data { get; set; }
}

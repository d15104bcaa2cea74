namespace DorvoZa.Identity.Messages;

public class TokenModel
{
    public string Token { get; set; } = "";
}

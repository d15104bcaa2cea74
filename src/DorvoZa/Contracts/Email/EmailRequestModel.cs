namespace DorvoZa.Contracts.Email;

public class EmailRequestModel
{
    /// <summary>The e-mail address.</summary>
    public string Content { get; set; } = "";

    public override string ToString() => Content;
}

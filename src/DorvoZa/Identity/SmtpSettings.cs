namespace DorvoZa.Identity;

/// <summary>Mail transport settings (configuration section "Smtp"): raw SMTP and/or the Resend API.</summary>
public class SmtpSettings
{
    public string Server { get; set; } = "";
    public int Port { get; set; } = 587;
    public bool UseSsl { get; set; } = true;
    public string Username { get; set; } = "";
    public string Password { get; set; } = "";
    public string ResendApiKey { get; set; } = "";
    public string FromAddress { get; set; } = "";
}

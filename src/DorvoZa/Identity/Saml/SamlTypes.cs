using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using DorvoZa.Identity.Stores;

namespace DorvoZa.Identity.Saml;

public interface IServiceProviderMetadataResolver
{
    Task<SamlServiceProvider?> ResolveAsync(string entityId);
}

/// <summary>An SP's AuthnRequest as posted (HTTP-POST binding: base64 of the request XML).</summary>
public class AuthnRequest
{
    public string? Issuer { get; private set; }
    public string? AssertionConsumerServiceUrl { get; private set; }

    public static AuthnRequest Read(string samlRequest)
    {
        var doc = new XmlDocument();
        doc.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(samlRequest)));
        return new AuthnRequest
        {
            Issuer = doc.DocumentElement!.GetElementsByTagName("Issuer", SamlAssertion.AssertionNs).Cast<XmlElement>().FirstOrDefault()?.InnerText,
            AssertionConsumerServiceUrl = doc.DocumentElement.GetAttribute("AssertionConsumerServiceURL") is { Length: > 0 } acs ? acs : null,
        };
    }
}

/// <summary>What an assertion states, who issues it, where it goes and the certificate it is signed with.</summary>
public class AuthenticationConfig
{
    public string? Issuer { get; set; }
    public Subject Subject { get; set; } = new();
    public Conditions Conditions { get; set; } = new();
    public AuthorizationDecisionStatement AuthorizationDecisionStatement { get; set; } = new();
    public string? AssertionConsumerServiceUrl { get; set; }
    public X509Certificate2? OutboundSigningCredential { get; set; }
}

public class Subject
{
    public string? Name { get; set; }
    public string? NameQualifier { get; set; }
}

public class Conditions
{
    public DateTime NotBefore { get; set; }
    public DateTime NotOnOrAfter { get; set; }
}

public class AuthorizationDecisionStatement
{
    public DecisionType Decision { get; set; }
    public string Resource { get; set; } = "";
    public Saml2Action Action { get; set; } = new();
}

public enum DecisionType { Permit }

/// <summary>The action of a decision statement (written as an empty saml:Action).</summary>
public class Saml2Action
{
}

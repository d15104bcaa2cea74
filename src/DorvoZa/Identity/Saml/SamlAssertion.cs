using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using DorvoZa.Identity.Stores;

namespace DorvoZa.Identity.Saml;

/// <summary>
/// A SAML 2.0 Response for one service provider, carrying one assertion signed (enveloped XML signature,
/// RSA-SHA256) with the configured outbound signing certificate; both name the configured Issuer.
/// </summary>
public class SamlAssertion
{
    internal const string AssertionNs = "urn:oasis:names:tc:SAML:2.0:assertion";
    private const string ProtocolNs = "urn:oasis:names:tc:SAML:2.0:protocol";
    private readonly AuthenticationConfig _config;
    private readonly SamlServiceProvider? _serviceProvider;

    public SamlAssertion(AuthenticationConfig config, SamlServiceProvider? serviceProvider)
    {
        _config = config;
        _serviceProvider = serviceProvider;
    }

    public string ToXml()
    {
        var doc = new XmlDocument { PreserveWhitespace = true };
        var now = Time(DateTime.UtcNow);
        var response = Element(doc, ProtocolNs, "samlp:Response", ("ID", "_" + Guid.NewGuid().ToString("N")), ("Version", "2.0"),
            ("IssueInstant", now), ("Destination", _config.AssertionConsumerServiceUrl));
        doc.AppendChild(response);
        response.AppendChild(Element(doc, AssertionNs, "saml:Issuer"))!.InnerText = _config.Issuer ?? "";
        response.AppendChild(Element(doc, ProtocolNs, "samlp:Status"))
            .AppendChild(Element(doc, ProtocolNs, "samlp:StatusCode", ("Value", "urn:oasis:names:tc:SAML:2.0:status:Success")));

        var assertionId = "_" + Guid.NewGuid().ToString("N");
        var assertion = (XmlElement)response.AppendChild(Element(doc, AssertionNs, "saml:Assertion", ("ID", assertionId), ("Version", "2.0"), ("IssueInstant", now)))!;
        var issuer = assertion.AppendChild(Element(doc, AssertionNs, "saml:Issuer"))!;
        issuer.InnerText = _config.Issuer ?? "";

        var subject = assertion.AppendChild(Element(doc, AssertionNs, "saml:Subject"))!;
        subject.AppendChild(Element(doc, AssertionNs, "saml:NameID", ("NameQualifier", _config.Subject.NameQualifier)))!.InnerText = _config.Subject.Name ?? "";
        subject.AppendChild(Element(doc, AssertionNs, "saml:SubjectConfirmation", ("Method", "urn:oasis:names:tc:SAML:2.0:cm:bearer")))!
            .AppendChild(Element(doc, AssertionNs, "saml:SubjectConfirmationData", ("NotOnOrAfter", Time(_config.Conditions.NotOnOrAfter)),
                ("Recipient", _config.AssertionConsumerServiceUrl)));

        var conditions = assertion.AppendChild(Element(doc, AssertionNs, "saml:Conditions", ("NotBefore", Time(_config.Conditions.NotBefore)),
            ("NotOnOrAfter", Time(_config.Conditions.NotOnOrAfter))))!;
        conditions.AppendChild(Element(doc, AssertionNs, "saml:AudienceRestriction"))!
            .AppendChild(Element(doc, AssertionNs, "saml:Audience"))!.InnerText = _serviceProvider?.EntityId ?? "";

        var statement = _config.AuthorizationDecisionStatement;
        assertion.AppendChild(Element(doc, AssertionNs, "saml:AuthzDecisionStatement", ("Resource", statement.Resource), ("Decision", statement.Decision.ToString())))!
            .AppendChild(Element(doc, AssertionNs, "saml:Action"));

        var certificate = _config.OutboundSigningCredential!;
        var signed = new SignedXml(doc) { SigningKey = certificate.GetRSAPrivateKey() };
        signed.SignedInfo!.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
        signed.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
        var reference = new Reference("#" + assertionId) { DigestMethod = SignedXml.XmlDsigSHA256Url };
        reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
        reference.AddTransform(new XmlDsigExcC14NTransform());
        signed.AddReference(reference);
        signed.KeyInfo = new KeyInfo();
        signed.KeyInfo.AddClause(new KeyInfoX509Data(certificate));
        signed.ComputeSignature();
        // SAML puts the signature right after the assertion's Issuer.
        assertion.InsertAfter(doc.ImportNode(signed.GetXml(), true), issuer);

        return doc.OuterXml;
    }

    private static string Time(DateTime t) => t.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");

    private static XmlElement Element(XmlDocument doc, string ns, string name, params (string Name, string? Value)[] attributes)
    {
        var element = doc.CreateElement(name, ns);
        foreach (var (attribute, value) in attributes)
            if (value != null) element.SetAttribute(attribute, value);
        return element;
    }
}

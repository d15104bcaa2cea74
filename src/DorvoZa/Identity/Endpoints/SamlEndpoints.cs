/*
 * Registers the SAML identity-provider routes: a landing page for a known service provider, a
 * metadata route, the SSO request handler and a confirm step. An AuthnRequest sent to
 * /saml/sso/request is parsed, its Issuer is looked up, and its ACS URL is checked against the
 * registered one. A user who is not signed in is sent to /ui/login with the request held in
 * session, and the GET back replays it. For a signed-in user an assertion is built and either
 * posted straight to the ACS or, when the redirect service returns a RedirectView, kept in session
 * for /saml/sso/confirm, which must run after the request endpoint in the same session.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;
using DorvoZa.Identity.Services;
using DorvoZa.Identity.Stores;
using DorvoZa.Identity.Saml;
using DorvoZa.Identity.Configuration;
using DorvoZa.Identity.UI.Models;
using SamlAuthnRequest = DorvoZa.Identity.Saml.AuthnRequest;
using DorvoZa.Identity.Redirects;
using Microsoft.AspNetCore.Http;
using System.Security.Claims;

namespace DorvoZa.Identity.Endpoints;

public static class SamlEndpoints
{
    /// <summary>
    /// Extension method on the built app; each handler gets its services from dependency injection
    /// through its parameters on every request.
    /// </summary>
    public static void MapSamlEndpoints(this WebApplication app)
    {
        // View Login (SP Initiated)
        app.MapGet("/saml/login", async (
            HttpContext context,
            IRedirectService redirectService,
            ISamlServiceProviderStore spStore) =>
        {
            // A missing sp key and an empty value both give an empty string here, so both get the
            // 400 below.
            var spEntityId = context.Request.Query["sp"].ToString();
            if (string.IsNullOrEmpty(spEntityId))
                return Results.BadRequest("Missing 'sp' parameter (Service Provider Entity ID).");

            // Validate SP
            if (!await spStore.ExistsAsync(spEntityId))
                 return Results.BadRequest($"Unknown Service Provider: {spEntityId}");

            // RelayState is optional and only passed on to the confirm page; when it is absent it
            // becomes an empty string.
            var relayState = context.Request.Query["RelayState"].ToString();
            
            // Trigger Redirect Service with "SAML-Login" context to show the proper UI
            var result = await redirectService.HandleRedirectAsync("SAML-Login", spEntityId, "TagTuner User");

            // Only a RedirectView becomes the confirm page; any other result from the redirect
            // service goes back to the client unchanged.
            if (result is RedirectView redirectView)
            {
                // When the redirect service gives no client name, the page shows a label built
                // from the SP entity ID instead.
                var model = new Pages.RedirectLanding.RedirectConfirmViewModel
                {
                    ClientId = redirectView.ClientId,
                    ClientName = redirectView.ClientName ?? $"SAML App ({spEntityId})",
                    TargetUrl = redirectView.TargetUrl,
                    UserEmail = redirectView.UserEmail,
                    RelayState = relayState
                };
                
                return Results.Extensions.RazorComponentResult<Pages.RedirectLanding.RedirectConfirm>(model);
            }

            return result;
        });

        // Metadata
        app.MapGet("/saml/metadata", () =>
        {
            return Results.Content("<!-- SAML Metadata Placeholder. Use TagTuner for metadata generation or configure manually. -->", "application/xml");
        });
        
        // SSO Handling (Receive AuthnRequest). After login the browser comes back here by GET, and the
        // request and relay state saved in the session before the login are read in place of the form.
        app.MapMethods("/saml/sso/request", [HttpMethods.Get, HttpMethods.Post], async (
             HttpContext context, 
             IServiceProviderMetadataResolver metadataResolver,
             SamlCertificateProvider certProvider,
             IRedirectService redirectService,
             ISamlServiceProviderStore spStore) =>
        {
             // A POST must carry form data. A GET gets through because it is the return leg after
             // login, and it takes its fields from the session instead of a body.
             if (!context.Request.HasFormContentType && !HttpMethods.IsGet(context.Request.Method))
                 return Results.BadRequest("Expected form content-type");

             // On GET, SAMLRequest and RelayState come from the Pending session keys written just
             // before the login redirect at the end of this handler, so the GET depends on that
             // earlier POST in the same session.
             var form = HttpMethods.IsGet(context.Request.Method)
                 ? new FormCollection(new() { ["SAMLRequest"] = context.Session.GetString("SamlSsoPendingRequest"), ["RelayState"] = context.Session.GetString("SamlSsoPendingRelayState") })
                 : await context.Request.ReadFormAsync();
             var samlRequest = form["SAMLRequest"].ToString();
             
             // Resolve SP
             var request = SamlAuthnRequest.Read(samlRequest);
             // Here the service provider is named only by the Issuer of the AuthnRequest; the sp
             // query parameter of the login route plays no part.
             var spEntityId = request.Issuer;
             // The resolved metadata goes into SamlAssertion later, while the store record below
             // supplies the registered ACS URL.
             var serviceProvider = await metadataResolver.ResolveAsync(spEntityId);
             
             // ACS Validation & Resolution
             var assertionConsumerServiceUrl = request.AssertionConsumerServiceUrl;
             var sp = await spStore.GetAsync(spEntityId);

             // An Issuer the store does not know ends the flow with a 400 before any ACS handling.
             if (sp == null)
                 return Results.BadRequest($"Unknown Service Provider: {spEntityId}");

             if (string.IsNullOrEmpty(sp.AssertionConsumerServiceUrl))
                 return Results.BadRequest($"No AssertionConsumerServiceUrl registered for Service Provider: {spEntityId}");

             // A request without an ACS URL falls back to the registered one, which then matches
             // itself in the comparison below.
             if (string.IsNullOrEmpty(assertionConsumerServiceUrl))
             {
                 assertionConsumerServiceUrl = sp.AssertionConsumerServiceUrl;
             }

             if (string.IsNullOrEmpty(assertionConsumerServiceUrl))
                 return Results.BadRequest("Missing AssertionConsumerServiceUrl");

             {
                 // The comparison is ordinal and ignores only letter case. A URL that differs from
                 // the registered one only in case passes, but one with an extra trailing slash or
                 // query string gets a 400.
                 var expectedAcs = sp.AssertionConsumerServiceUrl;
                 // Simple exact match check
                 if (!expectedAcs.Equals(assertionConsumerServiceUrl, StringComparison.OrdinalIgnoreCase))
                 {
                     return Results.BadRequest($"ACS URL mismatch. Received: {assertionConsumerServiceUrl}, Expected: {expectedAcs}");
                 }
             }

             // A signed-in user skips the login unless the query has a force_auth key; the key's
             // presence is enough, whatever its value.
             if (context.User.Identity?.IsAuthenticated == true && 
                !context.Request.Query.ContainsKey("force_auth"))
             {
                 // Already authenticated
                 // Generate SamlAssertion (Stateless Response)
                  var authenticationConfig = new AuthenticationConfig
                  {
                      Subject = new Subject { Name = context.User.Identity?.Name, NameQualifier = "urn:tagtuner:identity" },
                      Conditions = new Conditions{
                          NotBefore = DateTime.UtcNow,
                          NotOnOrAfter = DateTime.UtcNow.AddMinutes(5),
                      },
                      AuthorizationDecisionStatement = new AuthorizationDecisionStatement
                      {
                          Decision = DecisionType.Permit,
                          Resource = spEntityId,
                          Action = new Saml2Action()
                      }
                  };
                  // The ACS for the response is the validated one, equal to the registered URL
                  // apart from letter case. The assertion is valid for five minutes from now, e.g.
                  // NotBefore 10:00:00 and NotOnOrAfter 10:05:00 UTC.
                  authenticationConfig.AssertionConsumerServiceUrl = assertionConsumerServiceUrl;
                  // A new certificate object is loaded from Certificates under the name sign-only
                  // on every request; the Issuer is the tenant's configured issuer, read through
                  // the certificate provider.
                  authenticationConfig.OutboundSigningCredential = new X509Certificate2(Certificates.Get("sign-only"));
                  authenticationConfig.Issuer = certProvider.GetIssuer();
                  
                  // SamlAssertion combines this config with the resolved SP metadata, and ToXml
                  // gives the response XML that the POST binding page sends.
                  var samlAssertion = new SamlAssertion(authenticationConfig, serviceProvider);
                  var samlResponseXml = samlAssertion.ToXml();

                  // REDIRECT FLOW CHECK
                  var redirectResult = await redirectService.HandleRedirectAsync("SAML-Login", spEntityId, context.User.Identity?.Name ?? "TagTuner User");
                  // The redirect service decides whether a confirm page comes first; when the user
                  // has no name, a fixed placeholder is passed instead.
                  if (redirectResult is RedirectView redirectView)
                  {
                      // These four session keys are the ones /saml/sso/confirm reads. They are
                      // separate from the Pending keys used for the login round trip. A null
                      // EntityId in the metadata is stored as an empty string.
                      context.Session.SetString("SamlSsoRequest", samlRequest);
                      context.Session.SetString("SamlSsoRelayState", form["RelayState"].ToString());
                      context.Session.SetString("SamlSsoAcs", assertionConsumerServiceUrl);
                      context.Session.SetString("SamlSsoEntityId", serviceProvider.EntityId ?? "");

                      // TargetUrl points at /saml/sso/confirm instead of the ACS; the response is
                      // built again there from these session values.
                      var model = new Pages.RedirectLanding.RedirectConfirmViewModel
                      {
                          ClientId = redirectView.ClientId,
                          ClientName = redirectView.ClientName ?? $"SAML App ({spEntityId})",
                          TargetUrl = "/saml/sso/confirm",
                          UserEmail = redirectView.UserEmail,
                          RelayState = form["RelayState"].ToString()
                      };
                      return Results.Extensions.RazorComponentResult<Pages.RedirectLanding.RedirectConfirm>(model);
                  }
                  
                  // With no confirm page, the browser gets the self-submitting POST binding form
                  // right away.
                  return Results.Extensions.RazorComponentResult<UI.Pages.Saml.SsoPostBinding>(new UI.Pages.Saml.SsoPostBindingViewModel 
                  {
                      SamlResponse = samlResponseXml,
                      RelayState = form["RelayState"],
                      AssertionConsumerServiceUrl = assertionConsumerServiceUrl
                  });
             }

             // Path and query are escaped as one value. For example,
             // "/saml/sso/request?force_auth=1" becomes
             // "%2Fsaml%2Fsso%2Frequest%3Fforce_auth%3D1". The form does not survive the login, so
             // the request and relay state wait in the session for the GET back.
             context.Session.SetString("SamlSsoPendingRequest", samlRequest);
             context.Session.SetString("SamlSsoPendingRelayState", form["RelayState"].ToString());
             // ReturnUrl keeps the whole query string, so force_auth is still present when the
             // browser comes back by GET.
             return Results.Redirect($"/ui/login?ReturnUrl={Uri.EscapeDataString(context.Request.Path + context.Request.QueryString)}");
        });

        // SAML SSO Confirm Endpoint
        app.MapPost("/saml/sso/confirm", async (HttpContext context, RedirectService redirectService, IServiceProviderMetadataResolver resolver,
            SamlCertificateProvider certProvider) =>
        {
            var form = await context.Request.ReadFormAsync();
            // Lifecycle Check for Target Client
            if (context.User.Identity?.IsAuthenticated == true)
            {
                // The access check runs only for a signed-in user that has a subject (the name claim,
                // `sub`). Otherwise it goes straight to the session values.
                var subjectId = context.User.Identity?.Name;
                if (subjectId != null)
                {
                    // The access check uses the fixed SAML-Login context and the subject name; the
                    // SP stored in session does not enter into it.
                    var access = await redirectService.CheckUserAccessAsync("SAML-Login", subjectId); // Check Generic Access
                    if (!access.Allowed)
                    {
                        // Every field below has a fallback, so the denial page still renders when
                        // the default view is null or not a RedirectView; its type then defaults
                        // to override_requested.
                        var view = access.DefaultView as RedirectView;
                        var model = new Pages.RedirectLanding.RedirectPageViewModel
                        {
                            Type = view?.Type ?? "override_requested",
                            UserEmail = view?.UserEmail ?? context.User.FindFirst(ClaimTypes.Name)?.Value ?? "",
                            AppName = view?.AppName ?? "Third-Party App",
                            SubscriptionId = view?.SubscriptionId,
                            OverrideStatus = view?.OverrideStatus,
                            Reason = access.Reason,
                            ReturnUrl = null
                        };
                        return Results.Extensions.RazorComponentResult<Components.Pages.RedirectLanding.RedirectPage>(model);
                    }
                }
            }
            // Retrieve from session
            var samlRequest = context.Session.GetString("SamlSsoRequest");
            var relayState = context.Session.GetString("SamlSsoRelayState");
            var acs = context.Session.GetString("SamlSsoAcs");
            var entityId = context.Session.GetString("SamlSsoEntityId");

            // A session without a stored request gets a 400, e.g. when /saml/sso/request never
            // reached its confirm-page branch in this session.
            if (samlRequest == null)
                 return Microsoft.AspNetCore.Http.Results.BadRequest("SAML request not found in session.");

             var request = SamlAuthnRequest.Read(samlRequest);
             // The stored entity ID is the one taken from the resolved metadata in the request
             // endpoint, so it is resolved again here to the same SP.
             var serviceProvider = await resolver.ResolveAsync(entityId!);

             var authenticationConfig = new AuthenticationConfig
             {
                  Subject = new Subject { Name = context.User.Identity?.Name, NameQualifier = "urn:tagtuner:identity" },
                  Conditions = new Conditions{
                      NotBefore = DateTime.UtcNow,
                      NotOnOrAfter = DateTime.UtcNow.AddMinutes(5),
                  },
                  AuthorizationDecisionStatement = new AuthorizationDecisionStatement
                  {
                      Decision = DecisionType.Permit,
                      Resource = entityId!,
                      Action = new Saml2Action()
                  }
              };
              // The ACS is the one validated in the request endpoint, and validity is again five
              // minutes from the time of this call.
              authenticationConfig.AssertionConsumerServiceUrl = acs;
              authenticationConfig.OutboundSigningCredential = new X509Certificate2(Certificates.Get("sign-only"));
              authenticationConfig.Issuer = certProvider.GetIssuer();
              
              var samlAssertion = new SamlAssertion(authenticationConfig, serviceProvider);
              var samlResponseXml = samlAssertion.ToXml();

              // This is the same POST binding page as the direct path, with the RelayState taken
              // from the session.
              return Results.Extensions.RazorComponentResult<DorvoZa.Identity.UI.Pages.Saml.SsoPostBinding>(new DorvoZa.Identity.UI.Pages.Saml.SsoPostBindingViewModel 
              {
                  SamlResponse = samlResponseXml,
                  RelayState = relayState,
                  AssertionConsumerServiceUrl = acs
              });
        });
    }
}

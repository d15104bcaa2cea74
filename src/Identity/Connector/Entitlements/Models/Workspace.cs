namespace Identity.Connector.Entitlements.Models;

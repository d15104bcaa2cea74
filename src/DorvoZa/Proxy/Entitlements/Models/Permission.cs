namespace DorvoZa.Proxy.Entitlements.Models;

namespace DorvoZa.Data.Models;

/// <summary>The kind of RSWG key entry (sent as the KeyType form field).</summary>
public enum KeyType
{
    KEY
}

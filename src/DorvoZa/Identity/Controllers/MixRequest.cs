namespace DorvoZa.Identity.Controllers;

/// <summary>
/// Body of POST api/KoiMaster/mix: a sealed box (base64 <see cref="EncryptedData"/>, <see cref="Nonce"/>, the
/// sender's <see cref="PublicKey"/>) and the tuning deltas to forward.
/// </summary>
public record MixRequest(string EncryptedData, string Nonce, string PublicKey, double EgrDelta, double MafDelta, double StftValue);

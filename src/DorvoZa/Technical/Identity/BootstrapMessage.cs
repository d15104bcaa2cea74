/*
 * Base for every message in a binary-framed exchange. A frame holds a JSON envelope whose Type
 * names one member of the Type enum and whose Meta object holds that kind's fields. Parse cuts the
 * envelope out of the raw bytes. FromPayload picks the subclass from Type and hands Meta to that
 * subclass's ReadMetadata. WriteMetadata is the matching write side that each subclass supplies.
 */
using System;
using System.Text;
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public abstract class BootstrapMessage
{
    public enum Type
    {
        DiscoveryRequest,
        DiscoveryResponse,
        TokenResponse,
        TokenError,
        HandlerRequest,
        HandlerResponse,
        Log,
        UpdateOffer,
        UpdateAction,
        MfaChallenge,
        MfaResponse
    }

    public static BootstrapMessage Parse(byte[] payload)
    {
        // The metadata length is the Int32 at byte 20, read in the machine's byte order, and the
        // UTF-8 JSON starts at byte 24. For a length of 30 the JSON spans bytes 24 to 53, and
        // everything from byte 54 on becomes the blob section.
        var metadata = Encoding.UTF8.GetString(payload, 24, BitConverter.ToInt32(payload, 20));
        var offset = 24 + BitConverter.ToInt32(payload, 20);
        var blobs = payload[offset..];
        return FromPayload(metadata, blobs) ?? throw new Exception("Invalid IPC message received");
    }

    /// <summary>
    /// Writes the subclass's fields as named properties, so the writer must already be inside an
    /// open JSON object.
    /// </summary>
    protected abstract void WriteMetadata(Utf8JsonWriter writer);
    protected abstract void ReadMetadata(JsonElement meta);

    private static BootstrapMessage? FromPayload(string payload, byte[] blobs)
    {
        var doc = JsonDocument.Parse(payload);
        // A missing Type property, or a string that parses as no Type member, returns null, which
        // Parse turns into an exception.
        if (!doc.RootElement.TryGetProperty("Type", out var t) || !Enum.TryParse<Type>(t.GetString(), out var type))
        {
            return null;
        }

        // With no Meta the element stays default (Undefined), so ReadMetadata is skipped and the
        // new message keeps its property initializers.
        var meta = doc.RootElement.TryGetProperty("Meta", out var m) ? m : default;
        // DiscoveryRequest yields its shared singleton rather than a new object, since it has no
        // fields to fill.
        BootstrapMessage? message = type switch
        {
            Type.DiscoveryRequest => DiscoveryRequest.Instance,
            Type.DiscoveryResponse => new DiscoveryResponse(),
            Type.TokenResponse => new TokenResponse(),
            Type.TokenError => new TokenError(),
            Type.HandlerRequest => new HandlerRequest(),
            Type.HandlerResponse => new HandlerResponse(),
            Type.Log => new BootstrapLog(),
            Type.UpdateOffer => new UpdateOfferMessage(),
            Type.UpdateAction => new UpdateActionMessage(),
            Type.MfaChallenge => new MfaChallenge(),
            Type.MfaResponse => new MfaResponse(),
            _ => null
        };
        if (message != null && meta.ValueKind == JsonValueKind.Object)
        {
            message.ReadMetadata(meta);
        }

        return message;
    }
}

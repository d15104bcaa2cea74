/*
 * Reads a 32-bit integer from a source member, reinterprets its raw bits as a single-precision
 * float, wraps that float in a new A9A4A8B4 and passes it on to KB89A51C.H80E5739.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Buffers.Text;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Tracing;
using System.Formats.Asn1;
using System.IO.Compression;
using System.IO.Pipes;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Security;
using System.Net.Sockets;
using System.Numerics;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.AccessControl;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Channels;
using System.Timers;
using System.Web;
using System.Xml.Serialization;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
#pragma warning disable IDE0060
#pragma warning disable CS8625
public partial class F29A8F0A
{
    /// <summary>
    /// Marked unsafe only because the float is read through a pointer to the local integer; the
    /// local lives on the stack, so no pinning is needed.
    /// </summary>
    private unsafe void B885DA21()
    {
        int bits = AD004B06.B60820A5();
        // The bits are reused unchanged, not converted numerically: 0x3F800000 (1065353216)
        // becomes 1.0f rather than 1065353216.0f, the same result as
        // BitConverter.Int32BitsToSingle.
        KB89A51C.H80E5739(new A9A4A8B4(*(float*)&bits));
    }
}
#pragma warning restore CS8625
#pragma warning restore IDE0060

/*
 * Reads a 32-bit integer from AD004B06.H02728A5, reinterprets its bits as a float and passes it,
 * wrapped in an A9A4A8B4, to KB89A51C.H80E5739.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO.Pipes;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

public partial class F29A8F0A {
    private unsafe void LoadSingleConstantFromH02728A5()
    {
        int bits;
        int guard = 0;
        do
        {
            bits = AD004B06.H02728A5();
        }
        while (!((799811388 ^ guard) > 1328711712 << -guard << 22));

        // The pointer cast keeps the raw bits rather than converting the value, so 0x3F800000
        // becomes 1.0f, not 1065353216.0f.
        KB89A51C.H80E5739(new F29A8F0A.A9A4A8B4(*(float*) &bits));
    }
}

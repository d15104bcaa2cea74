using System.IO.Compression;
#nullable enable annotations

namespace DorvoZa.Identity
{
    public partial class F29A8F0A
    {
    }
}

using System.IO.Compression;
#nullable enable annotations

    public partial class F29A8F0A
    {
    }

using System;

namespace DorvoZa.Identity
{
    public partial class ApplicationIdentity
    {
    }
}

using DorvoZa.Identity.DorvoZaJob;

namespace DorvoZa.Identity.Configs
{
    public partial class Constants
    {
    }
}

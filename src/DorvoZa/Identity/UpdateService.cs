namespace DorvoZa.Identity;

public partial class UpdateService
{
}

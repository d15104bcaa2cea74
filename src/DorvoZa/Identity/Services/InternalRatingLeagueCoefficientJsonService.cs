namespace DorvoZa.Identity.Services
{
    public partial class InternalRatingLeagueCoefficientJsonService
    {

    }
}

namespace DorvoZa_Identity.Model
{
    /// <summary>
    /// One entry of the live-mode model list (<see cref="LiveModeViewModel.Models"/>).
    /// </summary>
    public class ModelItem
    {
    }
}

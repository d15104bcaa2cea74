namespace DorvoZa_Identity.Model
{
    /// <summary>
    /// One entry of the live-mode EQ preset list (<see cref="LiveModeViewModel.Presets"/>).
    /// </summary>
    public class PresetItem
    {
    }
}

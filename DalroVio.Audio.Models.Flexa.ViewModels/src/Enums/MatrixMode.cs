namespace DalroVio.Audio.Models.Flexa.ViewModels.Enums
{
    /// <summary>
    /// Mode of the input matrix screen. No source gives the values: they follow the matrix's
    /// AdvancedModeEnable flag the mode is read from and written to (false: Simple, true: Advanced).
    /// </summary>
    public enum MatrixMode
    {
        Simple,
        Advanced
    }
}

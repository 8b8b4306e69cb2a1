namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
    /// <summary>
    /// A view model that hands the patcher the <see cref="IAoipPatchable"/> it wraps.
    /// </summary>
    public interface IProvideAoipPatchable
    {
        IAoipPatchable AoipPatchable { get; }
    }
}

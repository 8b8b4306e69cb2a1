using System.ComponentModel;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Models;

namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
    /// <summary>
    /// A source that the AoIP device patcher can patch: its kind, its AoIP name, its current patch and error state.
    /// </summary>
    public interface IAoipPatchable : INotifyPropertyChanged
    {
        string Aes67RawPatchOnDanteWarningMessage { get; }
        bool AllowAes67RawPatchOnDante { get; }
        string AoipName { get; }
        AoipType AoipType { get; }
        PatchingData CurrentPatchingData { get; }
        string ErrorDescription { get; }
        StatusSeverity ErrorStatus { get; }

        void Patch(PatchingData patching);
    }
}

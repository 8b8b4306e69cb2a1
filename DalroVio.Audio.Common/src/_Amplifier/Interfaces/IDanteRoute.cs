using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common._Amplifier.Interfaces
{
    /// <summary>
    /// Represents a dante patching point.
    /// </summary>
    public interface IDanteRoute : IBlock, ISupportGlobalIndex
    {
        /// <summary>
        /// The patching point's gain. Channel selects the main source, and MonoMixSecondSource adds
        /// a second source to mix to mono. DspTap picks the DSP tap point. Label is remote and is
        /// changed through SetLabel. IsAutomatic and IsAvailable come from the device, while
        /// IsShared may be set locally.
        /// </summary>
        Gain Gain { get; }

        /// <summary>
        /// Patch source to assign to <see cref="DalroVio.Audio.Common._Amplifier.Interfaces.IDanteRoute"/>.
        /// </summary>
        RemoteableComponent.WithCommand<int> Channel { get; }
        /// <summary>
        /// Patch source to assign to <see cref="DalroVio.Audio.Common._Amplifier.Interfaces.IDanteRoute"/> (second).
        /// </summary>
        RestrictedRemoteableComponent.WithCommand<int> MonoMixSecondSource { get; }

        /// <summary>
        /// Tap of DSP to assign to <see cref="DalroVio.Audio.Common._Amplifier.Interfaces.IDanteRoute"/> left channel.
        /// </summary>
        RemoteableComponent.WithCommand<DspTapType> DspTap { get; }

        /// <summary>
        /// Gets the newly inserted "auto" label.
        /// </summary>
        RemoteComponent<string> Label { get; }

        /// <summary>
        /// Gets a value indicating whether the <see cref="IDanteRoute"/> is automatic or not.
        /// </summary>
        EditableComponent<bool> IsAutomatic { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="IDanteRoute"/> can be shared with other patching points or not.
        /// </summary>
        bool IsShared { get; set; }

        /// <summary>
        /// Gets a value indicating whether the patching point is available or not.
        /// </summary>
        RemoteComponent<bool> IsAvailable { get; }

        /// <summary>
        /// Set a value for the <see cref="Label"/>.
        /// </summary>
        /// <param name="label">The new label value.</param>
        void SetLabel(string label);
    }
}

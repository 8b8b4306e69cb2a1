/*
 * Limiter settings as editable components: gain, enable, threshold, attack time and release time.
 * Three read-only Use flags go with the gain, attack and release settings.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface ILimiter
    {
        IEditableComponent<double> Gain { get; }
        IEditableComponent<bool> Enable { get; }
        IEditableComponent<double> Threshold { get; }
        IEditableComponent<double> AttackTime { get; }
        IEditableComponent<double> ReleaseTime { get; }

        bool UseAttack { get; }
        bool UseGain { get; }
        bool UseRelease { get; }
    }
}

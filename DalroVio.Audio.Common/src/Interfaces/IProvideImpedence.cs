/*
 * Exposes impedance as a remote double, plus a remote flag marking it not valid.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideImpedence
    {
        RemoteComponent<double> ProvideImpedence { get; }

        RemoteComponent<bool> IsImpedanceNotValid { get; }
    }
}

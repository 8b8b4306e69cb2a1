namespace DalroVio.Audio.Common.GPI
{
    using System.Collections.Generic;

    /// <summary>
    /// Members of this interface provide access to a bindable collection of GPIs
    /// </summary>
    public interface IProvideGPI
    {
        /// <summary>
        /// Gets a collection of GPIs
        /// </summary>
        IEnumerable<IGpi> Gpis { get; }
    }
}

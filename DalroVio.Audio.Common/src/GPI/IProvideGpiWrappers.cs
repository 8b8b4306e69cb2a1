namespace DalroVio.Audio.Common.GPI
{
    using System.Collections.Generic;
    using Wrappers;

    /// <summary>
    /// Represents an infrastructure over a GPI component wrapper
    /// </summary>
    public interface IProvideGpiWrappers
    {
        /// <summary>
        /// Gets the Gpi quantity
        /// </summary>
        int GpiCount { get;}

        /// <summary>
        ///  Gets a collection of gpi wrappers
        /// </summary>
        IEnumerable<GpiComponentWrapper> GpiWrappers { get;}
    }
}

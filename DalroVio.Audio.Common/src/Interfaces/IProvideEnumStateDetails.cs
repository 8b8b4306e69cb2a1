using System;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// A container that is no block but holds blocks and gives their state details by enum id (an
    /// entity whose sources and blocks hang directly under it, such as the workspace's stand-alone
    /// source-channel entity). Blocks under it ask it when they register no details of their own.
    /// </summary>
    public interface IProvideEnumStateDetails
    {
        /// <summary>
        /// The details registered under <paramref name="stateDetailsId"/>.
        /// </summary>
        IStateDetails<T> GetStateDetails<T>(Enum stateDetailsId);
    }
}

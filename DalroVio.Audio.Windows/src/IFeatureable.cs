using System.Collections.Generic;
using DalroVio.Audio.Windows.InputEntities;

namespace DalroVio.Audio.Windows
{
    /// <summary>
    /// Represents an object capable of advanced functionalities.
    /// </summary>
    public interface IFeatureable
    {
        /// <summary>
        /// Gets its children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        IEnumerable<IFeatureable> FeatureableChildren { get; }
        /// <summary>
        /// Gets the features.
        /// </summary>
        /// <value>
        /// The features.
        /// </value>
        FeatureCollection Features { get; }
    }
}

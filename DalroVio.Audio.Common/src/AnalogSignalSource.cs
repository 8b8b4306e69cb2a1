using DalroVio.Linq;
using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Utilities;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Adds nothing to GenericSignalSource except its localization id.
    /// </summary>
    public class AnalogSignalSource : GenericSignalSource
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalogSignalSource"/> class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="offset">An offset to make it consistent with real sources.</param>
        public AnalogSignalSource(string blockId, IComponentContainer parent, int offset = 0)
            : base(blockId, parent, offset)
        {
            // Key used to look up this source's localized text.
            LocalizationId = "analogsignalsource";
        }

        #endregion
    }
}

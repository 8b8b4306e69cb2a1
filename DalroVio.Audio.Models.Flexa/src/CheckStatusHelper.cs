using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Checks a block status against the features of the model it is applied to, for the blocks
    /// that validate a status before taking it (<see cref="ISupportBaseStatusValidation"/>).
    /// </summary>
    public static class CheckStatusHelper
    {
        /// <summary>Registry key of an Enable component.</summary>
        private const string ENABLE_KEY = "Enable";

        /// <summary>Registry key of a limiter's frequency shaping block.</summary>
        private const string FREQ_SHAPE_KEY = "eq";

        /// <summary>Registry key of a limiter's soft-knee block.</summary>
        private const string SOFT_KNEE_KEY = "softknee";

        /// <summary>
        /// A status that turns the block on needs a model supporting <typeparamref name="TSupport"/>:
        /// on any other model it is Incompatible. A status that leaves the block off, or has no
        /// Enable entry, fits every model.
        /// </summary>
        public static BaseStatusData CheckForEnable<TSupport>(BaseStatus status, IEntityModel model)
        {
            if (model is TSupport)
                return BaseStatusData.Supported;

            return status.Registry.TryGetValue(ENABLE_KEY, out object enable) && enable is bool enabled && enabled
                ? BaseStatusData.Incompatible
                : BaseStatusData.Supported;
        }

        /// <summary>
        /// The frequency shaping entry of a limiter status, where present, must be a block status.
        /// </summary>
        public static BaseStatusData CheckForFreqShape(BaseStatus status, IEntityModel model)
        {
            return checkSubBlock(status, FREQ_SHAPE_KEY);
        }

        /// <summary>
        /// The soft-knee entry of a limiter status, where present, must be a block status.
        /// </summary>
        public static BaseStatusData CheckForSoftKnee(BaseStatus status, IEntityModel model)
        {
            return checkSubBlock(status, SOFT_KNEE_KEY);
        }

        private static BaseStatusData checkSubBlock(BaseStatus status, string key)
        {
            if (status?.Registry == null)
                return BaseStatusData.DataNotValid;

            return !status.Registry.TryGetValue(key, out object entry) || entry is BaseStatus
                ? BaseStatusData.Supported
                : BaseStatusData.DataNotValid;
        }
    }
}

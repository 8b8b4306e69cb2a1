/*
 * Implements the manufacturer equalizer block as three category layers of 12 filters each, where
 * every generated filter is a dual raised cosine shelf filter. Applying a status goes through
 * SetStatus: CheckBaseStatusData validates it, every layer's filters are cleared, and the base
 * status logic runs only when the root model supports manufacturer EQ. Support is fixed once at
 * construction. If the model lacks support, a status with any enabled filter under the "layers."
 * keys is rejected. State details lookups check a static register first and otherwise defer to the
 * base equalizer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.Flexa.Blocks.ManufacturerEq
{
    /// <inheritdoc cref="DalroVio.Audio.Common.Equalizers.Equalizer" />
    public partial class ManufacturerEqualizer : Equalizer, IRestrictedComponentContainer, ISupportBaseStatusValidation
    {
        #region State register

        /// <summary>
        /// Shared by every instance and created empty by the static constructor.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        /// <summary>
        /// The manufacturer category filters count
        /// </summary>
        public const int MANUFACTURER_CATEGORY_FILTERS_COUNT = 12;

        /// <summary>
        /// The manufacturer category prefix
        /// </summary>
        public const string MANUFACTURER_CATEGORY_PREFIX = "layers.";

        /// <summary>
        /// The meq restrict id
        /// </summary>
        public const string MEQ_RESTRICT_ID = "meqrestriction";

        /// <inheritdoc />
        public bool Restricted { get; set; }

        /// <inheritdoc />
        public bool AllowsDefaultCommandSend { get; set; }

        /// <inheritdoc />
        public bool AllowsVirtualStatusSet { get; set; }

        /// <inheritdoc />
        public string RestrictId => MEQ_RESTRICT_ID;

        /// <summary>
        /// The _is meq supported
        /// </summary>
        private readonly bool m_isMeqSupported;

        /// <summary>
        /// Gets the category a.
        /// </summary>
        public ManufacturerLayer CategoryA => (ManufacturerLayer)Layers[0];

        /// <summary>
        /// Gets the category b.
        /// </summary>
        public ManufacturerLayer CategoryB => (ManufacturerLayer)Layers[1];

        /// <summary>
        /// Gets the category c.
        /// </summary>
        public ManufacturerLayer CategoryC => (ManufacturerLayer)Layers[2];

        /// <summary>
        /// Initializes a new instance of the <see cref="ManufacturerEqualizer" /> class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="parent">The parent container.</param>
        public ManufacturerEqualizer(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
            // Layers are added in index order 0, 1, 2 because CategoryA, CategoryB and CategoryC
            // cast Layers[0], Layers[1] and Layers[2], so reordering these calls changes which
            // layer each property returns.
            Add(new ManufacturerLayer("Category ", MANUFACTURER_CATEGORY_PREFIX, 0, MANUFACTURER_CATEGORY_FILTERS_COUNT, this));

            Add(new ManufacturerLayer("Category ", MANUFACTURER_CATEGORY_PREFIX, 1, MANUFACTURER_CATEGORY_FILTERS_COUNT, this));

            Add(new ManufacturerLayer("Category ", MANUFACTURER_CATEGORY_PREFIX, 2, MANUFACTURER_CATEGORY_FILTERS_COUNT, this));

            // Evaluated only once. A null RootEntity makes the expression null, so `is` yields
            // false and the block is treated as unsupported.
            m_isMeqSupported = RootEntity?.Model is ISupportManufacturerEqualizer;
        }

        /// <inheritdoc />
        protected override string GetEqualizerName()
        {
            return "MEQ";
        }

        /// <inheritdoc />
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> response;

            // A registered entry wins even when `as` fails the cast to IStateDetails<T>; null is
            // then returned without falling back to the base.
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                response = m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                response = base.GetStateDetailsInternal<T>(objectId);
            }

            return response;
        }

        /// <inheritdoc />
        public override Filter GenerateFilter(string filterId, Layer layer)
        {
            // Initialize runs before the filter is handed back, so callers receive a ready filter.
            DualRaisedCosineShelfFilter filter = new DualRaisedCosineShelfFilter(filterId, null, layer);
            filter.Initialize();

            return filter;
        }

        /// <inheritdoc />
        public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq()
        {
            // A fresh empty collection is returned on each call, so this equalizer never exposes
            // other equalizers.
            return new SimpleObservableCollection<EqualizerWrapper>();
        }

        /// <inheritdoc />
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            // Validation throws before any layer is cleared, so a rejected status leaves existing
            // filters untouched.
            if (CheckBaseStatusData(status) == BaseStatusData.Invalid)
            {
                throw new InvalidDataException("Status not valid");
            }

            // Filters are removed even when the model is unsupported, so such a model ends up with
            // all layers empty. OfType skips children that are not Layer instances.
            foreach (Layer item in Layers.OfType<Layer>())
            {
                item.RemoveAllFilters();
            }

            if (m_isMeqSupported)
            {
                base.SetStatus(status, operation);
            }
        }

        /// <summary>
        /// Checks the base status data.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>The validation result of the status.</returns>
        public BaseStatusData CheckBaseStatusData(BaseStatus status)
        {
            // With support, any status is accepted without inspecting its contents.
            if (m_isMeqSupported)
            {
                return BaseStatusData.Normal;
            }

            // Example: a key "layers.0" holding a BaseStatus whose "filters.3" entry has "enable"
            // set to true makes the method return Invalid. A matching value that is not a
            // BaseStatus throws InvalidCastException at the cast.
            IEnumerable<KeyValuePair<string, object>> layersStatus = status.Registry
                .Where(x => x.Key.StartsWith(MANUFACTURER_CATEGORY_PREFIX));

            foreach (KeyValuePair<string, object> layerStatus in layersStatus)
            {
                IEnumerable<KeyValuePair<string, object>> filtersStatus = ((BaseStatus)layerStatus.Value).Registry
                    .Where(x => x.Key.StartsWith("filters."));

                foreach (KeyValuePair<string, object> filterStatus in filtersStatus)
                {
                    // A missing "enable" key or a false value does not reject the status; only an
                    // explicit true does.
                    if (((BaseStatus)filterStatus.Value).Registry.TryGetValue("enable", out bool enable) && enable)
                    {
                        return BaseStatusData.Invalid;
                    }
                }
            }

            // Reached when no layer holds an enabled filter, including an empty registry.
            return BaseStatusData.Normal;
        }
    }
    #region Register

    public partial class ManufacturerEqualizer
    {
        #region Constructor synchronization methods

        /// <summary>
        /// Runs once, before the first instance or static member is used, so the register exists
        /// for every lookup.
        /// </summary>
        static ManufacturerEqualizer()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();
        }

        #endregion
    }

    #endregion
}

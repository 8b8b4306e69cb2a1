namespace DalroVio.Audio.Models.KDSPSeries.Equalizers
{
    using System;

    using DalroVio.Audio.Common.Equalizers.Interfaces;
    using DalroVio.Audio.Common.Equalizers.PointGenerators;
    using DalroVio.Entities.Components.Interaction;

    /// <summary>
    /// This class defines a readonly <see cref="IFilter"/> that is a "read-deny" mirror of a configurable <see cref="IFilter"/>. Client
    /// are provided with properties that can't be edited, but set through source <see cref="IEditableFilter"/>
    /// received by the constructor and supposed to be the object that actually steers the real filter. Client
    /// are typically used to read filter status and utilize frequency response values.
    /// </summary>
    public abstract class ReadOnlyFilter : Filter, IReadOnlyFilter
    {
        #region Public properties

        /// <summary>
        /// Gets the mirrored filter.
        /// </summary>
        public IEditableFilter ReferenceFilter { get; private set; }

        IFilter IReadOnlyFilter.ReferenceFilter
        {
            get
            {
                return ReferenceFilter;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyFilter"/> class.
        /// </summary>
        /// <param name="referenceFilter">The filter configuration to use.</param>
        protected ReadOnlyFilter(IEditableFilter referenceFilter)            
        {
            // A mirror without a source would have no response generator to wrap, so null is
            // rejected up front.
            if (referenceFilter == null)
            {
                throw new ArgumentNullException(nameof(referenceFilter));
            }

            ReferenceFilter = referenceFilter;
        }

        #endregion

        #region IEqualizerFilter implementation

        /// <summary>
        /// The response is taken from the reference filter, so this mirror never computes one of
        /// its own. The method is sealed so subclasses cannot change that source.
        /// </summary>
        sealed protected override BaseFilterFrequencyResponseGenerator CreateFrequencyResponseGenerator()
        {
            return new DummyFilterFrequencyResponseGenerator(this, ReferenceFilter.FrequencyResponseGenerator);
        }

        protected override void DisposeComponents()
        {
            FrequencyResponseGenerator.Dispose();
            base.DisposeComponents();
        }

        protected override void DisposeReferences()
        {
            // The reference is cleared on disposal so this mirror stops holding the editable
            // filter.
            ReferenceFilter = null;
            base.DisposeReferences();
        }

        #endregion

        #region Resettable interface implementation

        /// <summary>
        /// This is a deliberate no-op: a layer's ResetAllFilters skips read-only mirrors. Change
        /// them through the reference filter.
        /// </summary>
        public sealed override void Reset()
        {
            // INVARIANT can't configure a readonly filter
        }

        #endregion

        #region IDisablableFilter interface implementation

        /// <summary>
        /// This is a deliberate no-op, so DisableAllFilters leaves read-only mirrors unchanged.
        /// </summary>
        public sealed override void Disable()
        {
            // INVARIANT can't configure a readonly filter
        }

        #endregion
    }
}

/*
 * Wraps an existing filter as a filter that cannot be changed. It takes the reference filter's id
 * and components and gets its frequency response from the reference's generator. Enabling,
 * syncing, resetting and processing checks are turned into refusals or no-ops.
 */
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Entities;
using System;

namespace DalroVio.Audio.Common.Equalizers
{
    /// <summary>
    /// Concrete copies are made by subclasses, such as those created by Filter.AsReadOnly in the
    /// layers.
    /// </summary>
    public abstract class ReadOnlyFilter : Filter, IReadOnlyFilter
    {
        #region Properties
        public override bool IsEnabled 
        { 
            get => base.IsEnabled;
            // The enabled state can only be read; any assignment throws.
            set => throw new InvalidOperationException("Can't enable a read only filter");
        }
        IFilter IReadOnlyFilter.ReferenceFilter => ReferenceFilter;
        public Filter ReferenceFilter { get; private set; }
        #endregion

        #region Constructors
        protected ReadOnlyFilter(Filter referenceFilter, IComponentContainer parent) 
            : base(referenceFilter.Id, ((IComponentContainer)referenceFilter).Components, parent)
        {
            if(referenceFilter == null)
            {
                throw new ArgumentNullException(nameof(referenceFilter));
            }

            ReferenceFilter = referenceFilter;
        }
        #endregion

        #region Methods
        protected override bool CanCheckProcessingFrom(IFilter filter)
        {
            return false; 
        }

        /// <summary>
        /// Sealed so every read-only filter takes its curve from the reference filter's generator
        /// and never computes its own.
        /// </summary>
        protected sealed override BaseFilterFrequencyResponseGenerator CreateFrequencyResponseGenerator()
        {
            return new DummyFilterFrequencyResponseGenerator(this, ReferenceFilter.FrequencyResponseGenerator);
        }

        protected override bool CanSyncFrom(IFilter filter)
        {
            return false;
        }

        /// <summary>
        /// The generator created above is disposed here, before the base class disposes the rest.
        /// </summary>
        protected override void DisposeComponents()
        {
            FrequencyResponseGenerator.Dispose();

            base.DisposeComponents();
        }

        /// <summary>
        /// Drops the link to the source filter so it is not held after disposal.
        /// </summary>
        protected override void DisposeReferences()
        {
            ReferenceFilter = null;

            base.DisposeReferences();
        }

        /// <summary>
        /// Any other filter counts as processing-equal, and InnerSync below ignores its input, so
        /// syncing never changes a copy.
        /// </summary>
        protected override bool InnerIsProcessingEqual(IFilter otherFilter)
        {
            return true;
        }

        protected override void InnerSync(IFilter basedOn)
        {
        }

        public sealed override void Reset()
        {
        }
        #endregion
    }
}

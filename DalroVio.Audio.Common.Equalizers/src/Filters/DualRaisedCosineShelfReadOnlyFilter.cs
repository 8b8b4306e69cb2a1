using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Filters.Enums;

using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    /// <summary>
    /// The implementation of a DualRaisedCosineShelfReadOnlyFilter, which belongs to the PSUDSP module.
    /// </summary>
    public class DualRaisedCosineShelfReadOnlyFilter : ReadOnlyFilter, IDualRaisedCosineShelfFilter
    {
        #region Overrides
        /// <summary>
        /// For ReadOnly filters, this method is not allowed. It is for internal purposes the parameter is passed
        /// when created as the corresponding ReadOnly component.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                // A missing Enable component, before InitializeComponents has run or when the
                // reference exposes none, reads as enabled.
                return Enable?.EditableState ?? true;
            }
            set
            {
                // The enabled state only mirrors the reference filter, so writes are rejected
                // instead of ignored.
                throw new InvalidOperationException("Can't enable a read only filter");
            }
        }
        #endregion

        #region Shortcuts

        /// <summary>
        /// Gets the read only filter layer
        /// </summary>
        public IReadOnlyLayer Layer
        {
            get
            {
                // The cast throws if the base layer is not an IReadOnlyLayer, so this filter must
                // only be placed in read-only layers.
                return (IReadOnlyLayer) base.Layer;
            }
        }

        private IDualRaisedCosineShelfFilter ReferenceFilter
        {
            get
            {
                // Both constructors pass a filter implementing IDualRaisedCosineShelfFilter, so
                // this cast holds for every instance built through them.
                return (IDualRaisedCosineShelfFilter)base.ReferenceFilter;
            }
        }

        /// <summary>
        /// The explicit interface members expose the read-only wrappers as editable components;
        /// callers going through the interface get the same objects as the public properties.
        /// </summary>
        IEditableComponent<double> IDualRaisedCosineShelfFilter.FrequencyA
        {
            get
            {
                return FrequencyA;
            }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.FrequencyB
        {
            get
            {
                return FrequencyB;
            }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.GainA
        {
            get
            {
                return GainA;
            }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.GainB
        {
            get
            {
                return GainB;
            }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.SlopeA
        {
            get
            {
                return SlopeA;
            }
        }

        IEditableComponent<double> IDualRaisedCosineShelfFilter.SlopeB
        {
            get
            {
                return SlopeB;
            }
        }

        IEditableComponent<bool> IDualRaisedCosineShelfFilter.Enable
        {
            get
            {
                return Enable;
            }
        }

        IEditableComponent<DualRaisedCosineShelfType> IDualRaisedCosineShelfFilter.Type
        {
            get
            {
                return Type;
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets a ReadOnlyComponent of Enable.
        /// </summary>
        public ReadOnlyComponent<bool> Enable { get; private set; }

        /// <summary>
        /// Gets a ReadOnlyComponent of Flags.
        /// Returns null when the filter is not derived by DualRaisedCosineShelfFilter
        /// </summary>
        public ReadOnlyComponent<int> Flags { get; private set; }

        /// <summary>
        /// Gets a ReadOnlyComponent of FrequencyA.
        /// </summary>
        public ReadOnlyComponent<double> FrequencyA { get; private set; }

        /// <summary>
        /// Gets a ReadOnlyComponent of FrequencyB.
        /// </summary>
        public ReadOnlyComponent<double> FrequencyB { get; private set; }

        /// <summary>
        /// Gets a ReadOnlyComponent of GainA.
        /// </summary>
        public ReadOnlyComponent<double> GainA { get; private set; }

        /// <summary>
        /// Gets a ReadOnlyComponent of GainB.
        /// </summary>
        public ReadOnlyComponent<double> GainB { get; private set; }

        /// <summary>
        /// Gets a ReadOnlyComponent of SlopeA.
        /// </summary>
        public ReadOnlyComponent<double> SlopeA { get; private set; }

        /// <summary>
        /// Gets a ReadOnlyComponent of SlopeB.
        /// </summary>
        public ReadOnlyComponent<double> SlopeB { get; private set; }

        /// <summary>
        /// Gets a ReadOnlyComponent of Type.
        /// </summary>
        public ReadOnlyComponent<DualRaisedCosineShelfType> Type { get; private set; }
        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Initializes a new instance of the DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfReadOnlyFilter class, using a reference filter and a provided parent.
        /// </summary>
        /// <param name="referenceFilter">The reference filter for the block read-only filter.</param>
        /// <param name="parent">The provided parent for the block read-only filter.</param>
        public DualRaisedCosineShelfReadOnlyFilter(DualRaisedCosineShelfFilter referenceFilter, IComponentContainer parent)
          : base(referenceFilter, parent)
        { }

        /// <summary>
        /// Initializes a new instance of the DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfReadOnlyFilter class, using a reference dual raised cosine shelf filter and a provided parent.
        /// </summary>
        /// <param name="referenceFilter">The reference filter for the block read-only filter.</param>
        /// <param name="parent">The provided parent for the block read-only filter.</param>
        public DualRaisedCosineShelfReadOnlyFilter(DualRaisedCosineShelfReadOnlyFilter referenceFilter, IComponentContainer parent)
          : base(referenceFilter, parent)
        { }

        #endregion

        #region Methods
        /// <summary>
        /// Called from both OnAdded and OnRemoved, so any body added here runs on each layer
        /// change.
        /// </summary>
        private void SaveGroupOnBoard()
        {
        }
        #endregion

        #region Events Handler
        internal void _OnLinkDown()
        {
        }
        #endregion

        #region Components

        /// <summary>
        /// Disposes of a collection of components of a specified type.
        /// </summary>
        protected override void DisposeComponents()
        {
            // Every component except Flags is always created in InitializeComponents, so only
            // Flags needs a null check.
            Enable.Dispose();
            FrequencyA.Dispose();
            FrequencyB.Dispose();
            GainA.Dispose();
            GainB.Dispose();
            Type.Dispose();
            SlopeA.Dispose();
            SlopeB.Dispose();
            Flags?.Dispose();
            // Own components are disposed before the base so they can still reach the parent state
            // while releasing.
            base.DisposeComponents();
        }

        /// <summary>
        /// Gets an enumerable list of components.
        /// </summary>
        protected IEnumerable<IComponent> GetComponents()
        {
            // The order matches creation order apart from Flags; keep it stable if consumers rely
            // on position.
            yield return Enable;
            yield return FrequencyA;
            yield return FrequencyB;
            yield return GainA;
            yield return GainB;
            yield return Type;
            yield return SlopeA;
            yield return SlopeB;
            // Flags exists only when the reference is a full DualRaisedCosineShelfFilter, so it is
            // omitted rather than yielded as null.
            if (Flags != null) yield return Flags;
        }

        /// <summary>
        /// Initializes a collection of specified type of components.
        /// </summary>
        protected override void InitializeComponents()
        {
            // The base call runs first so ReferenceFilter is set before the wrappers below read
            // from it.
            base.InitializeComponents();

            Enable = new ReadOnlyComponent<bool>(this, ReferenceFilter.Enable);
            FrequencyA = new ReadOnlyComponent<double>(this, ReferenceFilter.FrequencyA);
            FrequencyB = new ReadOnlyComponent<double>(this, ReferenceFilter.FrequencyB);
            GainA = new ReadOnlyComponent<double>(this, ReferenceFilter.GainA);
            GainB = new ReadOnlyComponent<double>(this, ReferenceFilter.GainB);
            Type = new ReadOnlyComponent<DualRaisedCosineShelfType>(this, ReferenceFilter.Type);

            // When wrapping another read-only filter the cast yields null and Flags stays null, so
            // a read-only copy of a read-only copy carries no Flags.
            DualRaisedCosineShelfFilter Receiver = ReferenceFilter as DualRaisedCosineShelfFilter;
            if (Receiver != null)
            {
                Flags = new ReadOnlyComponent<int>(this, Receiver.Flags);
            }

            // Slopes are created after Flags; any code reading slopes during Flags construction
            // would see them still null.
            SlopeA = new ReadOnlyComponent<double>(this, ReferenceFilter.SlopeA);
            SlopeB = new ReadOnlyComponent<double>(this, ReferenceFilter.SlopeB);
        }
        #endregion

        #region IBlock implementation

        /// <summary>
        /// Method called when an Equalizer has been added in the Layer of a CrossOver
        /// </summary>
        protected override void OnAdded()
        {
            SaveGroupOnBoard();
            base.OnAdded();
        }

        /// <summary>
        /// Method called when an Equalizer has been removed from the Layer of a CrossOver
        /// </summary>
        protected override void OnRemoved()
        {
            SaveGroupOnBoard();
            base.OnRemoved();
        }
        #endregion

        /// <summary>
        /// Creates a DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfReadOnlyFilter.
        /// </summary>
        /// <param name="parent">The parent to be created.</param>
        /// <returns>The newly DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfReadOnlyFilter.</returns>
        public override ReadOnlyFilter AsReadOnly(IComponentContainer parent)
        {
            // The new view wraps this read-only filter, not the editable one, so chained views go
            // through the Flags-less path.
            return new DualRaisedCosineShelfReadOnlyFilter(this, parent);
        }

        /// <summary>
        /// Gets the CacheKey of this Block from the reference filter.
        /// </summary>
        /// <returns>The CacheKey of the reference filter.</returns>
        public CacheKey GetCacheKey()
        {
            // Cache key and coefficients come straight from the reference filter, so this view
            // never computes its own.
            return ReferenceFilter.GetCacheKey();
        }

        /// <summary>
        /// Gets the coefficients as a FilterCoefficientsImp type.
        /// </summary>
        /// <returns>The computed coefficients as a FilterCoefficientsImp type.</returns>
        public IFilterCoefficients GetCoefficients()
        {
            return ReferenceFilter.GetCoefficients();
        }
    }
}

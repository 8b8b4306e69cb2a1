using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;
using System;
using DalroVio.Entities;
using System.Windows;

namespace DalroVio.Audio.Common.Equalizers.Filters
{

    /// <summary>
    /// A class that encapsulates a read only view of a parametric filter entity.
    /// </summary>
    public class ParametricReadOnlyFilter : ReadOnlyFilter
    {

        #region Properties

        /// <summary>
        /// The enable component
        /// </summary>
        public ReadOnlyComponent<bool> Enable { get; private set; }

        /// <summary>
        /// The frequency component
        /// </summary>
        public ReadOnlyComponent<double> Frequency { get; private set; }

        /// <summary>
        /// The gain component
        /// </summary>
        public ReadOnlyComponent<double> Gain { get; private set; }

        /// <summary>
        /// The slope component
        /// </summary>
        public ReadOnlyComponent<double> Slope { get; private set; }

        /// <summary>
        /// The type of the parametric filter.
        /// </summary>
        public ReadOnlyComponent<ParametricFilterType> Type { get; private set; }

        /// <summary>
        /// The Q component.
        /// </summary>
        public ReadOnlyComponent<double> Q { get; private set; }


        /// <summary>
        /// Represents the underlying filter from which the current filter clone is created.
        /// </summary>
        private ParametricFilter ReferenceFilter { get { return (ParametricFilter)base.ReferenceFilter; } }

        /// <summary>
        /// The read only layer the filter belongs to.
        /// </summary>
        public new ReadOnlyLayer Layer { get { return (ReadOnlyLayer)base.Layer; } }

        #endregion

        #region Contructors & DTors

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametricReadOnlyFilter"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public ParametricReadOnlyFilter(ParametricFilter referenceFilter, IComponentContainer parent) :
            base(referenceFilter, parent)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// A place where inheritors can dispose of components prior to the deactivation.
        /// </summary>
        protected override void DisposeComponents()
        {
            // Requires that InitializeComponents has run, because until then every component
            // property is null.
            Enable.Dispose();
            Frequency.Dispose();
            Gain.Dispose();
            Type.Dispose();
            Slope.Dispose();
            Q.Dispose();

            base.DisposeComponents();
        }

        /// <summary>
        /// Yields the same six components in the same order that InitializeComponents and
        /// DisposeComponents use. A new component must be added in all three places.
        /// </summary>
        protected IEnumerable<IComponent> GetComponents()
        {
            yield return Enable;
            yield return Frequency;
            yield return Gain;
            yield return Type;
            yield return Slope;
            yield return Q;
        }

        /// <summary>
        /// A place where inheritors can initialize their respective components.
        /// </summary>
        protected override void InitializeComponents()
        {
            // The base is initialized first. Each component then wraps the matching component of
            // the reference filter. The ReferenceFilter cast holds because the constructor only
            // accepts a ParametricFilter.
            base.InitializeComponents();
            Enable = new ReadOnlyComponent<bool>(this, ReferenceFilter.Enable);
            Frequency = new ReadOnlyComponent<double>(this, ReferenceFilter.Frequency);
            Gain = new ReadOnlyComponent<double>(this, ReferenceFilter.Gain);
            Type = new ReadOnlyComponent<ParametricFilterType>(this, ReferenceFilter.Type);
            Slope = new ReadOnlyComponent<double>(this, ReferenceFilter.Slope);
            Q = new ReadOnlyComponent<double>(this, ReferenceFilter.Q);
        }

        #endregion

    }
}

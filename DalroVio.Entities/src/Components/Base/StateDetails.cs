using System;
using DalroVio.Entities.Components.Generic;
using DalroVio.Generic;

namespace DalroVio.Entities.Components.Base
{
    /// <summary>
    /// Describes a state: its descriptor (may be null), its default value and the coercer that every
    /// incoming value passes through. Without a coercer the value is kept as it is.
    /// </summary>
    public class StateDetails<T> : IStateDetails<T>
    {
        /// <summary>
        /// Details with the default of T and no coercion, for components that are not bound to any
        /// particular state.
        /// </summary>
        public static StateDetails<T> Unbound { get; } = new StateDetails<T>();

        public StateDetails()
            : this(null, default(T), null)
        {
        }

        public StateDetails(T defaultValue)
            : this(null, defaultValue, null)
        {
        }

        public StateDetails(T defaultValue, IValueCoercer<T> coercer)
            : this(null, defaultValue, coercer)
        {
        }

        public StateDetails(T defaultValue, Func<T, object, T> coerce)
            : this(null, defaultValue, coerce == null ? null : ValueCoercer<T>.Create(coerce))
        {
        }

        public StateDetails(StateDescriptor descriptor, T defaultValue)
            : this(descriptor, defaultValue, null)
        {
        }

        public StateDetails(StateDescriptor descriptor, T defaultValue, IValueCoercer<T> coercer)
        {
            Descriptor = descriptor;
            Default = defaultValue;
            Coercer = coercer ?? ValueCoercer<T>.Default;
        }

        public StateDescriptor Descriptor { get; protected set; }

        /// <summary>
        /// The descriptor, for details built without one and described afterwards.
        /// </summary>
        public StateDescriptor DescriptionDetails
        {
            get => Descriptor;
            set => Descriptor = value;
        }

        public T Default { get; }

        public IValueCoercer<T> Coercer { get; }

        object IStateDetails.Default => Default;

        IValueCoercer IStateDetails.Coercer => Coercer;
    }
}

/*
 * Typed layer over a component view model that exposes a component's value together with its
 * range, step sizes and unit. Value reads the editable state when the model has one and the remote
 * state otherwise, while writes reach only editable models. Range, step and unit come from type
 * tests on the model's StateDetails, and each accessor throws when the details do not support it.
 * Model property changes become change notifications for Value and for the range and step
 * properties.
 */
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using DalroVio.MVVM;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Common.ViewModels
{
	public class StandardComponentViewModel<T, V> : StandardComponentViewModel<T>, IComponentViewModel<V>
		where T : IComponent
		where V : struct, IComparable, IFormattable, IConvertible, IComparable<V>, IEquatable<V>
	{
		#region Generic IComponentViewModel<T> implementation

		/// <summary>
		/// Each read tests StateDetails afresh and caches nothing, so bindings update only through
		/// the notifications raised in OnStateDetailsChanged.
		/// </summary>
		public virtual V Maximum
		{
			get 
			{
                IRangedStateDetails<V> stateDetails = GetRangedStateDetails();
				
				if (stateDetails != null)
					return stateDetails.Maximum;
				
				// This is also reached when StateDetails is null, because the type test in
				// GetRangedStateDetails is then false.
				throw new Exception("Model.StateDetails is not IRangedStateDetails");
			}
		}

		public virtual V Minimum
		{
			get
			{
                IRangedStateDetails<V> stateDetails = GetRangedStateDetails();
				
				if (stateDetails != null)
					return stateDetails.Minimum;

				throw new Exception("Model.StateDetails is not IRangedStateDetails");
			}
		}

		public virtual V SmallChange
		{
			get
			{
                IChangeableStateDetails<V> stateDetails = GetChangeableStateDetails();
				
				if (stateDetails != null)
					return stateDetails.SmallChange;

				throw new Exception("Model.StateDetails is not IChangeableStateDetails");
			}
		}

		public virtual V LargeChange
		{
			get
			{
                IChangeableStateDetails<V> stateDetails = GetChangeableStateDetails();
				
				if (stateDetails != null)
					return stateDetails.LargeChange;

				throw new Exception("Model.StateDetails is not IChangeableStateDetails");
			}
		}

		/// <summary>
		/// Reads and writes go through the virtual GetValue and SetValue, so subclasses can change
		/// both without overriding the property.
		/// </summary>
		public virtual V Value
		{
			get
			{
				return GetValue();
			}
			set
			{
				SetValue(value);
			}
		}

		public UnitMeasure UnitMeasure
		{
			get
			{
                IMeasurableStateDetails stateDetails = GetMeasurableStateDetails();
				
				if (stateDetails != null)
					return stateDetails.UnitMeasure;

				throw new Exception("Model.StateDetails is not IMeasurableStateDetails");
			}
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// An editable component's EditableState wins over RemoteState, even when the model
		/// implements both.
		/// </summary>
		protected virtual V GetValue()
		{
			// try get the component editable state
			if (Model is IEditableComponent<V>)
				return ((IEditableComponent<V>)Model).EditableState;

			// try get the component remote state
            if (Model is IRemoteComponent<V>)
				return ((IRemoteComponent<V>)Model).RemoteState;
			   
            throw new Exception("Model is not IComponent");
        }

		/// <summary>
		/// Remote-only models throw here, so two-way binding of Value works only for editable
		/// models.
		/// </summary>
		protected virtual void SetValue(V value)
		{
			// try set the component editable state
			if (Model is IEditableComponent<V>)
				((IEditableComponent<V>)Model).EditableState = value;
            else
                // try get the component remote state
                if (Model is IRemoteComponent<V>)
                    throw new Exception("Cannot set value on IRemoteComponent");
                else
			        throw new Exception("Model is not IRemoteableComponent");
		}

		protected virtual IRangedStateDetails<V> GetRangedStateDetails()
		{
			IRangedStateDetails<V> stateDetails = null;
		
			// The cast to IComponent<V> throws InvalidCastException when the model does not
			// implement it, so that case never returns null.
			if (((IComponent<V>)Model).StateDetails is IRangedStateDetails<V>)
				stateDetails = (IRangedStateDetails<V>)((IComponent<V>)Model).StateDetails;

			return stateDetails;
		}

		protected virtual IChangeableStateDetails<V> GetChangeableStateDetails()
		{
			IChangeableStateDetails<V> stateDetails = null;
		
			if (((IComponent<V>)Model).StateDetails is IChangeableStateDetails<V>)
				stateDetails = (IChangeableStateDetails<V>)((IComponent<V>)Model).StateDetails;

			return stateDetails;
		}

		protected virtual IMeasurableStateDetails GetMeasurableStateDetails()
		{
			IMeasurableStateDetails stateDetails = null;
		
			if (((IComponent<V>)Model).StateDetails is IMeasurableStateDetails)
				stateDetails = (IMeasurableStateDetails)((IComponent<V>)Model).StateDetails;

			return stateDetails;
		}

        /// <summary>
        /// Branches are checked in order and the first match returns. For an editable model, an
        /// EditableState change raises Value once, and a RemoteState change still raises Value
        /// through the second branch.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);

            // check if the changed property is EditableState
            if (Model is IEditableComponent<V> && e.PropertyName == "EditableState")
            {
                OnEditableStateChanged();
                return;
            }

            // check if the changed property is RemoteState
            if (Model is IRemoteComponent<V> && e.PropertyName == "RemoteState")
            {
                OnRemoteStateChanged();
                return;
            }

            // check if the changed property is StateDetails
            if (e.PropertyName == "StateDetails")
            {
                OnStateDetailsChanged();
            }
        }

        protected virtual void OnEditableStateChanged()
        {
            OnPropertyChanged("Value");
        }


        protected virtual void OnRemoteStateChanged()
        {
            OnPropertyChanged("Value");
        }

        /// <summary>
        /// A StateDetails change announces the range, the steps and Value again, since each of
        /// those getters reads the details anew.
        /// </summary>
        protected virtual void OnStateDetailsChanged()
        {
            OnPropertyChanged("Maximum");
            OnPropertyChanged("Minimum");
            OnPropertyChanged("SmallChange");
            OnPropertyChanged("LargeChange");
            OnPropertyChanged("Value");
        }

		#endregion
	}
}

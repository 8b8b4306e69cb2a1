/*
 * Marks a source wrapper as selected when its Source equals the EditableState of the block's
 * Source. OnModelAssigned subscribes to that block Source so that each EditableState change
 * recomputes the flag, and DisposeComponents unsubscribes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Events;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Models;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Windows.Globalization;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.ViewModels.Sources
{
	public class SourceWrapperViewModel : BaseSourceWrapperViewModel<SourceWrapper>
	{
		#region Ctors

		public SourceWrapperViewModel(SourceWrapper wrapper, SourceBlock block) : 
			base(wrapper, block)
		{
		}

		#endregion // Ctors

        #region Event Handlers

        protected void Source_PropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
            // Other property changes on the block's Source are ignored.
            if (e.PropertyName == "EditableState")
				UpdateIsSelected();
		}

		#endregion // Event Handlers

		#region Overrides (Exporter)

		protected override void DisposeComponents()
		{
            // This removal pairs with the subscription in OnModelAssigned; without it, the block's
            // Source would keep calling this view model.
            SourceBlock.Source.PropertyChanged -= Source_PropertyChanged;
			base.DisposeComponents();
		}
		
		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();
            SourceBlock.Source.PropertyChanged += Source_PropertyChanged;
			// The flag is computed once at assignment, because no EditableState change may follow.
			UpdateIsSelected();
		}

		#endregion // Overrides (Exporter)

		#region Methods

		/// <summary>
		/// Updates whether the resource this source represents is the one in use by the underlying source.
		/// </summary>
		protected void UpdateIsSelected()
		{
            // DanteSourceWrapperViewModel inherits this check, so a Dante source's selection also
            // follows EditableState.
            IsSelected = (Model.Source == SourceBlock.Source.EditableState);
		}

		#endregion // Methods
	}
}

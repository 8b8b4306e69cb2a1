/*
 * Screen view model for a Feature. When a model is assigned, it copies the factory's GUID and
 * description into the screen. The constructor's feature is stored separately in m_feature.
 */
using DalroVio.Audio.Entities.Features;
using DalroVio.MVVM.Windows;
using System;

namespace DalroVio.Audio.Windows.ViewModels
{
	public class BaseFeatureViewModel : BaseLocalizableScreenViewModel<Feature>
	{
		protected Feature			m_feature;

		public new Feature Model
		{
			get => base.Model;
			set => base.Model = value;
		}
		protected BaseFeatureViewModel(Feature feature)
		{
			m_feature = feature;
		}
		protected override void OnModelAssigned()
		{
			UpdateGuid(Model.Factory.Guid);
			DisplayName = Model.Factory.Description;
		}
	}
}

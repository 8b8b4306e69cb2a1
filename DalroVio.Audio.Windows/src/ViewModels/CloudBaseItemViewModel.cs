/*
 * Exposes a cloud BaseItem to the view by forwarding its properties to the wrapped model. Every
 * PropertyChanged from the model is re-raised under the same property name, so bindings on the
 * forwarded properties refresh. The parent folder view model is fixed at construction, and
 * disposal detaches from the model's event.
 */
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.Audio.Projects.Cloud.Extensions;
using DalroVio.BaseImplementations;
using DalroVio.Extensions;
using System;
using System.ComponentModel;

namespace DalroVio.Audio.Windows.ViewModels
{
	public abstract class CloudBaseItemViewModel : DisposablePropertyChangedBase
	{
		readonly BaseItem				m_model;

		public bool						AcceptMoveIn			=> GetModel().AcceptMoveIn;
		public bool						CanBeMoved				=> GetModel().CanBeMoved;
		public Guid						ID						=> GetModel().ID;
		public bool						IsDeleted				=> GetModel().IsDeleted;
		public bool						IsDragTarget
		{
			get => GetModel().IsDragTarget;
			set => GetModel().IsDragTarget = value;
		}
		public bool						IsOffline				=> GetModel().IsOffline;
		public DateTime					LastModifiedDateTime	=> GetModel().LastModifiedDateTime;
		public string					Name
		{
			get => GetModel().Name;
			set => GetModel().Name = value;
		}
		public CloudFolderViewModel		Parent					{ get; }

		protected CloudBaseItemViewModel(CloudFolderViewModel parent, BaseItem item)
		{
			Parent = parent;
			m_model = item;

			item.PropertyChanged	+= item_PropertyChanged;
		}
		void item_PropertyChanged(object sender, PropertyChangedEventArgs e) => OnPropertyChanged(e.PropertyName);

		protected override void DisposeManagedResources()
		{
			// Unsubscribing removes the reference the model's event holds to this view model, so a
			// disposed view model stops reacting to changes.
			m_model.PropertyChanged	-= item_PropertyChanged;
			base.DisposeManagedResources();
		}

		public BaseItem		GetModel()					=> m_model;
		/// <summary>
		/// True when FindUp&lt;BinFolder&gt; on the model returns an item; IsInsideTheSharedFolder
		/// does the same with SharedWithMeFolder.
		/// </summary>
		public bool			IsInsideTheBin()			=> m_model.FindUp<BinFolder>()						!= null;
		public bool			IsInsideTheSharedFolder()	=> m_model.FindUp<SharedWithMeFolder>()				!= null;
	}
}

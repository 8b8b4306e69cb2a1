/*
 * Lets the user load a greybox preset file and apply it to a chosen set of amplifiers from the
 * plugin's audio system. The control keeps linked lists in step: Entities holds one wrapper per
 * amplifier picked for the preset, FreeEntities holds the amplifiers not yet picked, and each
 * wrapper's OthersAmplifiers holds the choices its combo box may switch to. Audio-system add and
 * remove events and changes to Entities keep these lists in step, but only once the DataContext is
 * a GreyBoxesExtensionPlugin. Apply writes the loaded GreyBox into each wrapped amplifier and
 * copies its status to the matching live entity.
 */
namespace DalroVio.Audio.Extensions.GreyBoxes
{
	#region [ Usings ]

	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Threading;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Threading;
	using DalroVio.Audio.Extensions.GreyBoxes.Localization;
	using DalroVio.Audio.Models.KDSPSeries;
	using DalroVio.Collections.ObjectModel;
	using DalroVio.Entities;
	using DalroVio.Windows.Dialogs;
	using DalroVio.Windows.Globalization;
	using Helper = Armonia.Common.Localization.Helper;



	#endregion


	/// <summary>
	/// Interaction logic for GreyBoxesControl.xaml
	/// </summary>
	public partial class GreyBoxesControl
	{
		#region [ Fields ]

		public static RoutedUICommand AddEntity = new RoutedUICommand("Add new default entity", "AddEntity", typeof(GreyBoxesControl));
		public static RoutedUICommand Apply = new RoutedUICommand("Apply greybox presets", "Apply", typeof(GreyBoxesControl));
		public static RoutedUICommand Remove = new RoutedUICommand("Remove selected entity", "Remove", typeof(GreyBoxesControl));

		#endregion


		#region [ Properties ]

		public static readonly DependencyProperty GreyBoxProperty = DependencyProperty.Register("GreyBox", typeof(GreyBox), typeof(GreyBoxesControl));
		public GreyBox GreyBox
		{
			get { return (GreyBox)GetValue(GreyBoxProperty); }
			set { SetValue(GreyBoxProperty, value); }
		}

		public static readonly DependencyProperty EntitiesProperty = DependencyProperty.Register("Entities", typeof(SimpleObservableCollection<GreyBoxEntityWrapper>), typeof(GreyBoxesControl));

		public SimpleObservableCollection<GreyBoxEntityWrapper> Entities
		{
			get { return (SimpleObservableCollection<GreyBoxEntityWrapper>)GetValue(EntitiesProperty); }
			set { SetValue(EntitiesProperty, value); }
		}

		public int DefaultSelectedLeg
		{
			get { return (int)GetValue(DefaultSelectedLegProperty); }
			set { SetValue(DefaultSelectedLegProperty, value); }
		}

		public static readonly DependencyProperty DefaultSelectedLegProperty = DependencyProperty.Register("DefaultSelectedLeg", typeof(int), typeof(GreyBoxesControl), new FrameworkPropertyMetadata(0));
		/// <summary>
		/// Amplifiers not yet wrapped in Entities; it is rebuilt from the audio system when
		/// Entities is reset and shrinks as wrappers are added.
		/// </summary>
		public SimpleObservableCollection<IEntity> FreeEntities;
		#endregion


		#region [ Constructors ]

		public GreyBoxesControl()
		{
			this.InitializeComponent();
			this.Entities = new SimpleObservableCollection<GreyBoxEntityWrapper>();
			this.FreeEntities = new SimpleObservableCollection<IEntity>();

			// All three commands are bound on the control itself, and the handlers tell the
			// invoking buttons apart by Name.
			this.CommandBindings.Add(new CommandBinding(AddEntity, AddEntityExecuted, this.CanAddEntity));
			
			this.CommandBindings.Add(new CommandBinding(Apply, this.ApplyExecuted, this.CanApplyRemove));
			this.CommandBindings.Add(new CommandBinding(Remove, this.RemoveExecuted, this.CanApplyRemove));
			// Event wiring to the audio system and to Entities happens only through this handler,
			// so nothing is kept in sync until a GreyBoxesExtensionPlugin arrives as DataContext.
			this.DataContextChanged += this.OnDataContextChanged;
		}

		#endregion


		#region [ Private Methods ]

		private void CanApplyRemove(object sender, CanExecuteRoutedEventArgs e)
		{
			var ctx = this.DataContext as GreyBoxesExtensionPlugin;
			var apply = true;
			// OriginalSource is cast straight to Button, so these commands must come from buttons;
			// a button whose Name contains the case-sensitive text apply also needs a loaded
			// GreyBox, while any other button needs only the context and at least one entity.
			if (((Button)e.OriginalSource).Name.Contains("apply"))
			{
				apply = this.GreyBox != null;
			}

			e.CanExecute = ctx != null && apply && this.Entities.Count > 0;
			e.Handled = true;
		}

		private void ApplyExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var ctx = this.DataContext as GreyBoxesExtensionPlugin;
			if (ctx != null
				&& MessageBox.Show(LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.ConfirmOverrideSettings), LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.OverrideSettingsQuestion),
									MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, Helper.GetMessageBoxOptions()) == MessageBoxResult.Yes)
			{
				// Each wrapper is matched to the live entity by Id; the wrapped amplifier is
				// filled with the greybox using the legs of its channel presets, and the result
				// then reaches the live amplifier through its status.
				foreach (var wrapper in this.Entities)
				{
					foreach (var entity in ctx.AudioSystem.Entities)
					{
						if (entity.Id == wrapper.Entity.Id)
						{
							PELLARAHelper.FillAmplifierWithGreyBox(this.GreyBox, wrapper.ChannelsPresets.Select(ch => (Leg)ch.Leg).ToArray(), (KDSPAmplifier)wrapper.Entity);
                            ((KDSPAmplifier)entity).SetStatus(((KDSPAmplifier)wrapper.Entity).GetStatus());
						}
					}
				}
			}

			e.Handled = true;
		}

		private void RemoveExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// Clearing raises a Reset change, which refills FreeEntities with every KDSPAmplifier
			// in the audio system.
			this.Entities.Clear();
			e.Handled = true;
		}

		private void CanAddEntity(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.FreeEntities.Count > 0;
			e.Handled = true;
		}

		private void AddEntityExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var ctx = this.DataContext as GreyBoxesExtensionPlugin;
			var button = (Button)e.OriginalSource;
			if (ctx != null && button != null)
			{
				// New wrappers are gathered first and added afterwards because each Add to
				// Entities removes the wrapped entity from FreeEntities, which must not change
				// while it is being enumerated.
				var wrappers = new List<GreyBoxEntityWrapper>();
				// A button whose Name contains All wraps every free amplifier at once; any other
				// button adds a single wrapper built from the free list.
				if (button.Name.Contains("All"))
				{
					foreach (var entity in this.FreeEntities)
					{
						var newWrapper = new GreyBoxEntityWrapper(entity);
						wrappers.Add(newWrapper);
					}
				}
				else
				{
					var newWrapper = new GreyBoxEntityWrapper(this.FreeEntities);
					wrappers.Add(newWrapper);
				}

				foreach (var wrapper in wrappers)
				{
					this.Entities.Add(wrapper);
				}
			}

			e.Handled = true;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var oldValue = e.OldValue as GreyBoxesExtensionPlugin;
			var newValue = e.NewValue as GreyBoxesExtensionPlugin;
			// Handlers are detached from the old plugin before attaching to the new one, so
			// switching contexts doesn't leave the control reacting to two audio systems or
			// subscribed twice to Entities.
			if (oldValue != null)
			{
				oldValue.AudioSystem.EntityAdded -= this.OnEntityAdded;
				oldValue.AudioSystem.EntityRemoved -= this.OnEntityRemoved;
				this.Entities.CollectionChanged -= this.OnEntitiesCollectionChanged;
			}

			if (newValue != null)
			{
				newValue.AudioSystem.EntityAdded += this.OnEntityAdded;
				newValue.AudioSystem.EntityRemoved += this.OnEntityRemoved;
				this.Entities.CollectionChanged += this.OnEntitiesCollectionChanged;
			}
		}

		private void OnEntityAdded(object sender, EntityAddedEventArgs ea)
		{
			// Only KDSPAmplifier entities become choices: the new amplifier is free and may be
			// picked by every existing wrapper.
			Action action = () =>
			{
				var entity = ea.Entity;
				if (entity != null && entity is KDSPAmplifier)
				{
					this.FreeEntities.Add(entity);
					foreach (var wrapper in  this.Entities)
					{
						wrapper.OthersAmplifiers.Add(entity);
					}
				}
			};

			// The event may arrive off the UI thread while the collections feed the UI, so the
			// work runs directly on the dispatcher thread and is queued at Background priority
			// otherwise.
			if (Dispatcher.Thread == Thread.CurrentThread)
			{
				action();
			}
			else
			{
				this.Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
			}
		}

		private void OnEntityRemoved(object sender, EntityRemovedEventArgs ea)
		{
			Action action = () =>
			{
				var entity = ea.Entity;
				if (entity != null)
				{
					this.FreeEntities.Remove(entity);
					// A snapshot is iterated because removing from Entities while enumerating it
					// would fail; only the first wrapper with a matching Id is dropped.
					foreach (var wrapper in this.Entities.ToList())
					{
						if (wrapper.Entity.Id == entity.Id)
						{
							this.Entities.Remove(wrapper);
							break;
						}
					}
					// Removing a wrapper raises a Remove change, which OnEntitiesCollectionChanged
					// ignores, so the remaining wrappers' choices are cleaned here.
					foreach (var wrapper in this.Entities)
					{
						wrapper.OthersAmplifiers.Remove(entity);
					}
				}
			};

			if (Dispatcher.Thread == Thread.CurrentThread)
			{
				action();
			}
			else
			{
				this.Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
			}
		}
		
		private void OnEntitiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs nea)
		{
			var ctx = this.DataContext as GreyBoxesExtensionPlugin;
			switch (nea.Action)
			{
				// Only Add and Reset are handled; a single wrapper's removal does nothing in this
				// handler.
				case NotifyCollectionChangedAction.Add:
					foreach (var newItem in nea.NewItems)
					{
						var addedEntity = ((GreyBoxEntityWrapper)newItem).Entity;
						this.FreeEntities.Remove(addedEntity);
						foreach (var wrapper in this.Entities)
						{
							// The amplifier stays in its own wrapper's list and leaves every other
							// wrapper's list, so no two wrappers can pick it.
							if (wrapper.Entity != addedEntity)
							{
								wrapper.OthersAmplifiers.Remove(addedEntity);
							}
						}
					}

					break;
				case NotifyCollectionChangedAction.Reset:
					// Without a plugin context there is no source to rebuild from, so FreeEntities
					// is left as it was.
					if (ctx != null)
					{
						this.FreeEntities.Clear();
						foreach (var entity in ctx.AudioSystem.Entities.OfType<KDSPAmplifier>())
						{
							this.FreeEntities.Add(entity);
						}
					}

					break;
			}
		}
		
		private void ButtonSelectFilePathClick(object sender, RoutedEventArgs e)
		{
			var openFileDialog = new OpenFileDialog { Filter = string.Format("PELLARA greybox file(*{0})|*{0}", ".gyx") };
			var result = openFileDialog.ShowDialog();
			if (result.HasValue && result.Value)
			{
				var fileName = openFileDialog.FileName;
				this.textBoxCurrentPath.Text = fileName;
				// Going to -1 and back to 0 makes the property really change even when it was
				// already 0, so anything bound to it is notified again after the GreyBox is
				// replaced.
				this.DefaultSelectedLeg = -1;
				this.GreyBox = PELLARAHelper.GetPELLARASettings(fileName);
				this.DefaultSelectedLeg = 0;
			}
		}

		private void OnEntitiesSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var cb = (ComboBox)sender;
			var selectedEntity = (IEntity)cb.SelectedItem;
			// An empty RemovedItems means a first selection, which has no previous entity to give
			// back; only the first removed item is considered.
			if (selectedEntity != null && e.RemovedItems.Count != 0)
			{
				var removedEntity = e.RemovedItems[0] as IEntity;
				if (removedEntity != null)
				{
					// The previous amplifier returns to the free pool and the new one leaves it,
					// and every wrapper not holding the selected Id gets the same swap in its
					// choices. Example: switching a box from A to B makes A free and selectable
					// elsewhere and B unavailable to the other wrappers.
					this.FreeEntities.Add(removedEntity);
					this.FreeEntities.Remove(selectedEntity);
					foreach (var wrapper in this.Entities)
					{
						if (wrapper.Entity.Id != selectedEntity.Id)
						{
							wrapper.OthersAmplifiers.Add(removedEntity);
							wrapper.OthersAmplifiers.Remove(selectedEntity);
						}
					}
				}
			}
		}


		#endregion
	}
}

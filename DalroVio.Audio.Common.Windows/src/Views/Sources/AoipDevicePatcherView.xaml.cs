/*
 * Code-behind for a WPF patching view. It turns mouse clicks on device and channel buttons into
 * calls on view-model wrappers: a single click selects a device or patches a channel, and a double
 * click starts an inline rename. Rename text boxes follow their wrapper's IsEditing flag so that
 * they take focus when editing starts. On lost focus they either commit the text through TryRename
 * or revert it. A shared ItemsSource descriptor lets each list box scroll its patched item back
 * into view whenever its item source is replaced.
 */
namespace DalroVio.Audio.Common.Windows.Views.Sources;

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


// *****************************************************************************************************************************

public partial class AoipDevicePatcherView : UserControl
{
	// *********************************************************

	public AoipDevicePatcherView()
	{
		InitializeComponent();
		// Built once and shared by the list box Loaded and Unloaded handlers, which attach and
		// detach a per-list callback for ItemsSource changes.
		m_itemSourceDescriptor = DependencyPropertyDescriptor.FromProperty( ItemsControl.ItemsSourceProperty, typeof( ListBox ) );
	}

	// *********************************************************

	private void AoipDevicePatcherView_OnLoaded( object sender, RoutedEventArgs e )
	{
		if( DataContext is not ViewModels.Sources.AoipDevicePatcherViewModel vm)
			return;
		// Without the expected view model, every button and Loaded handler here does nothing.
		vm.OnViewLoaded();
	}

	// *********************************************************

	private void BtnAddFlow_OnClick( object sender, RoutedEventArgs e )
	{
		if( DataContext is not ViewModels.Sources.AoipDevicePatcherViewModel vm)
			return;
		vm.ShowAddFlow();
	}

	// *********************************************************

	private void BtnAddOfflineChannel_OnClick( object sender, RoutedEventArgs e )
	{
		if( DataContext is not ViewModels.Sources.AoipDevicePatcherViewModel vm)
			return;
		// With no selected device the null-conditional call is skipped, so the click has no
		// effect.
		vm.SelectedAoipDevice?.AddOfflineTxChannel();
	}

	// *********************************************************

	private void BtnAddOfflineDevice_OnClick( object sender, RoutedEventArgs e )
	{
		if( DataContext is not ViewModels.Sources.AoipDevicePatcherViewModel vm)
			return;
		vm.AddOfflineDevice();
	}

	//**********************************************************

	private void BtnChannel_OnPreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
	{
		// Preview events tunnel through the outer button before reaching a nested button, so
		// clicks aimed at an inner button are ignored here and do not patch or start editing.
		if( (e.Source is Button) && (e.Source != sender) ) // Prevent double click that could be done on closing button.
			return;

		if( sender is not FrameworkElement cbtn || cbtn.DataContext is not ViewModels.Sources.AoipDeviceChannelWrapper w )
			return;

		// A double click first arrives with ClickCount 1, so the channel is patched by the first
		// press before the second press can enter edit mode.
		switch( e.ClickCount )
		{
			case 1:
				if( w.IsEditing )
					break;
				else
					w.Patch();
				break;

			case 2:
				// Renaming is only allowed on editable channels whose parent device is not
				// reachable.
				if( w.IsEditable && !w.Parent.IsReachable )
					w.IsEditing = true;
				break;
		}
	}

	//**********************************************************

	private void BtnChannelDelete_OnPreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
	{
		if( sender is not FrameworkElement cbtn || cbtn.DataContext is not ViewModels.Sources.AoipDeviceChannelWrapper w )
			return;

		w.Delete();
	}

	// *********************************************************

	private void BtnDevice_OnPreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
	{
		if( (e.Source is Button) && (e.Source != sender) ) // Prevent double click that could be done on closing button.
			return;

		if( DataContext is not ViewModels.Sources.AoipDevicePatcherViewModel vm )
			return;

		if( sender is not FrameworkElement cbtn || cbtn.DataContext is not ViewModels.Sources.AoipDeviceWrapper w )
			return;

		// Same click logic as for channels, except that one click selects the device in the view
		// model instead of patching.
		switch( e.ClickCount )
		{
			case 1:
				if( w.IsEditing )
					break;
				else
					vm.SelectedAoipDevice = w;

				// The break above leaves the switch, so the PatchToNone entry only clears the
				// patch when it is not being edited.
				if( w == vm.PatchToNone )
					vm.Patch( Wrapper.Audinate.Models.PatchingData.None );

				break;

			case 2:
				if( w.IsEditable && !w.IsReachable )
					w.IsEditing = true;
				break;
		}
	}

	// *********************************************************

	private void BtnDeviceDelete_OnPreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
	{
		if( sender is not FrameworkElement cbtn || cbtn.DataContext is not ViewModels.Sources.AoipDeviceWrapper w )
			return;

		w.Delete();
	}

	//**********************************************************

	private void currentDanteHandler( object sender, System.EventArgs e )
	{
		// The sender is the ListBox whose ItemsSource changed, so the new collection is scanned
		// for its patched item.
		scrollIntoViewCurrentDante( sender );
	}

	//*********************************************************

	private void ListBoxDante_OnLoaded( object sender, RoutedEventArgs e )
	{
		if( sender is not ListBox lb )
			return;

		// Removing before adding keeps at most one registration per list box when Loaded is raised
		// again for the same control.
		m_itemSourceDescriptor.RemoveValueChanged( lb, currentDanteHandler );
		m_itemSourceDescriptor.AddValueChanged( lb, currentDanteHandler );

		scrollIntoViewCurrentDante( sender );
	}

	//**********************************************************

	private void ListBoxDante_OnUnloaded( object sender, RoutedEventArgs e )
	{
		if( sender is not ListBox lb )
			return;

		// The descriptor keeps the registration until it is removed, so it is dropped when the
		// list leaves the tree.
		m_itemSourceDescriptor.RemoveValueChanged( lb, currentDanteHandler );
	}

	//**********************************************************

	private void TbChannelDesc_OnGotFocus( object sender, RoutedEventArgs e )
	{
		if( sender is not TextBox textBox )
			return;

		// The caret is moved to the end before SelectAll, so the whole text is selected on focus.
		textBox.CaretIndex = textBox.Text.Length;
		textBox.SelectAll();
	}

	//**********************************************************

	private void TbChannelDesc_OnLoaded( object sender, RoutedEventArgs e )
	{
		TextBox? textBox = sender as TextBox;
		if( textBox == null )
			return;

		if( textBox.DataContext is not ViewModels.Sources.AoipDeviceChannelWrapper src )
			return;

		// The handlers are local functions that capture this text box, so a wrapper's IsEditing
		// change focuses this specific box.
		src.PropertyChanged -= onChannelWrapperPropertyChanged;
		src.PropertyChanged += onChannelWrapperPropertyChanged;

		if( src.IsEditing )
		{
			textBox.Focus();
			textBox.CaretIndex = textBox.Text.Length;
			textBox.SelectAll();
		}

		// Item containers can be given a new DataContext. onBinding moves the PropertyChanged
		// subscription from the old wrapper to the new one.
		textBox.DataContextChanged += onBinding;
		textBox.Unloaded           += onTextBoxUnloaded;

		void onBinding( object o, DependencyPropertyChangedEventArgs args )
		{
			// There was a binding change.
			// Remove previous eventhandlers before adding the new one.

			if( args.OldValue is ViewModels.Sources.AoipDeviceChannelWrapper aoipDeviceChannelWrapper )
				aoipDeviceChannelWrapper.PropertyChanged -= onChannelWrapperPropertyChanged;

			ViewModels.Sources.AoipDeviceChannelWrapper? deviceChannelWrapper = args.NewValue as ViewModels.Sources.AoipDeviceChannelWrapper;
			if( deviceChannelWrapper != null )
			{
				deviceChannelWrapper.PropertyChanged -= onChannelWrapperPropertyChanged;
				deviceChannelWrapper.PropertyChanged += onChannelWrapperPropertyChanged;
				// A recycled box bound to a wrapper that is already editing takes focus at once,
				// matching the Loaded path.
				if( deviceChannelWrapper.IsEditing )
				{
					textBox.Focus();
					textBox.CaretIndex = textBox.Text.Length;
					textBox.SelectAll();
				}
			}
		}

		// Detaches everything this Loaded call attached, including the subscription on the wrapper
		// bound at unload time.
		void onTextBoxUnloaded( object o, RoutedEventArgs routedEventArgs )
		{
			textBox.DataContextChanged -= onBinding;
			textBox.Unloaded           -= onTextBoxUnloaded;

			if( textBox.DataContext is not ViewModels.Sources.AoipDeviceChannelWrapper w )
				return;

			w.PropertyChanged -= onChannelWrapperPropertyChanged;
		}

		void onChannelWrapperPropertyChanged( object o, PropertyChangedEventArgs args )
		{
			// Only IsEditing matters, and only a change to true acts. Ending an edit leaves focus
			// where it is.
			if( args.PropertyName != nameof( ViewModels.Sources.AoipDeviceChannelWrapper.IsEditing ) )
				return;

			if( o is not ViewModels.Sources.AoipDeviceChannelWrapper w )
				return;

			if( w.IsEditing )
			{
				textBox.Focus();
				textBox.CaretIndex = textBox.Text.Length;
				textBox.SelectAll();
			}
		}
	}

	//**********************************************************

	private void TbChannelDesc_OnLostFocus( object sender, RoutedEventArgs e )
	{
		if( sender is not TextBox textBox )
			return;

		if( textBox.DataContext is not ViewModels.Sources.AoipDeviceChannelWrapper w ) // Convert sender to view model, as TextBox.TextProperty is null.
			return;

		// Non-editable channels leave both text and editing state untouched on lost focus.
		if( !w.IsEditable )
			return;

		if( string.IsNullOrEmpty( textBox.Text ) )
		{
			textBox.Text   = w.Description; // Revert to current name.
			e.Handled      = true; // Do not pass event this way
			w.IsEditing = false;
		}
		else if( textBox.Text == w.Description ) // Description has been reloaded from the server.
		{
			// If focus moved to a Button that the helper finds among the text box's ancestors, the
			// box takes focus back and editing continues.
			if( e is KeyboardFocusChangedEventArgs kArgs && DalroVio.Windows.VisualTreeHelper.FindParent<Button>( textBox, x => x == kArgs.NewFocus, -1 ) is not null )
			{
				textBox.Focus(); // Refocus, let the user click elsewhere to defocus.
				return;
			}

			w.IsEditing = false;
		}
		else if( !w.TryRename( textBox.Text ) )
		{
			textBox.Text = w.Description; // Revert to current name.
		}
	}

	//**********************************************************

	private void TbChannelDesc_OnPreviewExecuted( object sender, ExecutedRoutedEventArgs e )
	{
		if( sender is not TextBox textBox )
			return;

		// The check runs on the text as it was before the paste. Marking the event handled cancels
		// the paste.
		if( e.Command == ApplicationCommands.Paste && !Validators.DanteTxChannelLabelValidator.Instance.ValidatePastedText( textBox.Text ) )
		{
			e.Handled = true;
		}
	}

	//**********************************************************

	private void TbDeviceName_OnGotFocus( object sender, RoutedEventArgs e )
	{
		if( sender is not TextBox textBox )
			return;

		textBox.CaretIndex = textBox.Text.Length;
		textBox.SelectAll();
	}

	//**********************************************************

	private void TbDeviceName_OnLoaded( object sender, RoutedEventArgs e )
	{
		if( sender is not TextBox textBox )
			return;

		if( textBox.DataContext is not ViewModels.Sources.AoipDeviceWrapper w )
			return;

		w.PropertyChanged -= onDeviceWrapperPropertyChanged;
		w.PropertyChanged += onDeviceWrapperPropertyChanged;
		if( w.IsEditing )
		{
			textBox.Focus();
			textBox.CaretIndex = textBox.Text.Length;
			textBox.SelectAll();
		}
		
		textBox.DataContextChanged += onBinding;
		textBox.Unloaded           += onTextBoxUnloaded;

		void onBinding( object o, DependencyPropertyChangedEventArgs args )
		{
			// There was a binding change.
			// Remove previous eventhandlers before adding the new one.

			if( args.OldValue is ViewModels.Sources.AoipDeviceWrapper wrapper )
				wrapper.PropertyChanged -= onDeviceWrapperPropertyChanged;

			ViewModels.Sources.AoipDeviceWrapper? deviceNameWrapper = args.NewValue as ViewModels.Sources.AoipDeviceWrapper;
			if( deviceNameWrapper != null )
			{
				deviceNameWrapper.PropertyChanged -= onDeviceWrapperPropertyChanged;
				deviceNameWrapper.PropertyChanged += onDeviceWrapperPropertyChanged;
				if( deviceNameWrapper.IsEditing )
				{
					textBox.Focus();
					textBox.CaretIndex = textBox.Text.Length;
					textBox.SelectAll();
				}
			}
		}

		void onTextBoxUnloaded( object o, RoutedEventArgs routedEventArgs )
		{
			textBox.DataContextChanged -= onBinding;
			textBox.Unloaded           -= onTextBoxUnloaded;

			if( textBox.DataContext is not ViewModels.Sources.AoipDeviceWrapper w )
				return;

			w.PropertyChanged -= onDeviceWrapperPropertyChanged;
		}

		void onDeviceWrapperPropertyChanged( object o, PropertyChangedEventArgs args )
		{
			if( args.PropertyName != nameof( ViewModels.Sources.AoipDeviceWrapper.IsEditing ) )
				return;

			if( o is not ViewModels.Sources.AoipDeviceWrapper w )
				return;

			if( w.IsEditing )
			{
				textBox.Focus();
				textBox.CaretIndex = textBox.Text.Length;
				textBox.SelectAll();
			}
		}
	}

	//**********************************************************

	private void TbDeviceName_OnLostFocus( object sender, RoutedEventArgs e )
	{
		if( sender is not TextBox textBox )
			return;

		if( textBox.DataContext is not ViewModels.Sources.AoipDeviceWrapper w ) // Convert sender to view model, as TextBox.TextProperty is null.
			return;

		// Unlike channels, this test uses IsEditing rather than IsEditable, so a box that is not
		// in edit mode ignores lost focus.
		if( !w.IsEditing )
			return;

		// Leading and trailing hyphens are stripped: "-Stage-" becomes "Stage", and "---" becomes
		// empty, which takes the revert branch.
		string currentText = textBox.Text.TrimStart( '-' ).TrimEnd( '-' );
		if( string.IsNullOrEmpty( currentText ) )
		{
			textBox.Text   = w.Name; // Revert to current name.
			e.Handled      = true; // Do not pass event this way
			w.IsEditing = false;
		}
		else if( currentText == w.Name ) // DanteName has been reloaded by the transmitter.
		{
			textBox.Text = w.Name; // Ensure no extra character has been added.

			if( e is KeyboardFocusChangedEventArgs kArgs && DalroVio.Windows.VisualTreeHelper.FindParent<Button>( textBox, x => x == kArgs.NewFocus, -1 ) is not null )
			{
				textBox.Focus(); // Refocus, let the user click elsewhere to defocus.
				return;
			}

			w.IsEditing = false;
		}
		else
		{
			// The result is not checked. The box is always reset to w.Name, so after a success it
			// shows the name the wrapper now holds.
			w.TryRename( currentText );

			textBox.Text = w.Name; // Revert to current name on failure.
		}
	}

	//**********************************************************

	private void TbDeviceName_OnPreviewExecuted( object sender, ExecutedRoutedEventArgs e )
	{
		if( sender is not TextBox textBox )
			return;
		// Unlike the channel validator, the caret index is also passed.
		if( e.Command == ApplicationCommands.Paste && !Validators.DanteNameValidator.Instance.ValidatePastedText( textBox.Text, textBox.CaretIndex ) )
		{
			e.Handled = true;
		}
	}

	//**********************************************************

	private void scrollIntoViewCurrentDante( object sender )
	{
		if( sender is not ListBox lb )
			return;

		object? syncDante;
		// Selects the item type by the collection's runtime type. A null source, or items of any
		// other type, skips scrolling.
		switch( lb.ItemsSource )
		{
			case IEnumerable<ViewModels.Sources.AoipDeviceWrapper> devices:
				// Only the first patched entry is used. If none is patched, the list is left where
				// it is.
				syncDante = devices.FirstOrDefault( x => x.IsPatched );
				break;

			case IEnumerable<ViewModels.Sources.AoipDeviceChannelWrapper> channels:
				syncDante = channels.FirstOrDefault( x => x.IsPatched );
				break;
			default:
				return;
		}

		if( syncDante is not null )
			lb.ScrollIntoView( syncDante );
	}

	/// <summary>
	/// Set once in the constructor and used for every list box in this view.
	/// </summary>
	private readonly DependencyPropertyDescriptor m_itemSourceDescriptor;
}

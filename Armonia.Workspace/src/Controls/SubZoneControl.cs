/*
 * A styled control bound to an ISubZone that can remove that sub-zone from its root entity through
 * the DeleteSubZone command. Removal first switches State to Removing and then waits one second
 * before detaching the sub-zone. The template can show the Removing state during that second.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Windows.Input;

namespace Armonia.Workspace.Controls
{
	public class SubZoneControl : ContentControl
	{
		public static readonly DependencyProperty SubZoneProperty;
		public static readonly DependencyProperty StateProperty;


		public ISubZone SubZone
		{
			get { return (ISubZone) GetValue(SubZoneProperty); }
			set { SetValue(SubZoneProperty, value); }
		}

		public SubZoneControlState State
		{
			get { return (SubZoneControlState) GetValue(StateProperty); }
			set { SetValue(StateProperty, value); }
		}

		public ICommand DeleteSubZone { get; }

		static SubZoneControl()
		{
			SubZoneProperty = DependencyProperty.Register("SubZone", typeof(ISubZone), typeof(SubZoneControl), new PropertyMetadata(null));
			StateProperty = DependencyProperty.Register("State", typeof(SubZoneControlState), typeof(SubZoneControl), new PropertyMetadata(SubZoneControlState.Normal));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SubZoneControl), new FrameworkPropertyMetadata(typeof(SubZoneControl)));
		}

		public SubZoneControl()
		{
			DeleteSubZone = new DelegateCommand( deleteMe);
		}

		/// <summary>
		/// Reads SubZone again after the delay, so a SubZone reassigned during that second is the
		/// one removed. If SubZone or its RootEntity is null, nothing is removed and State stays
		/// Removing.
		/// </summary>
		private async void deleteMe()
		{
			State = SubZoneControlState.Removing;
			await Task.Delay(1000);
			SubZone?.RootEntity?.RemoveSubZone(SubZone);
		}
	}
}

/*
 * Templated control for a "None" entry whose only state is IsSelected; the static constructor
 * makes WPF look up a style keyed to NoneItem rather than Control's.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Controls
{
	/// <summary>
	/// Represents a Control that can be used to make a disable "None" item.  
	/// </summary>
	public class NoneItem : Control
	{
		#region Static Fields and Constants

		/// <summary>
		/// AffectsRender makes each change of IsSelected invalidate rendering so the template
		/// redraws; the default is false.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(NoneItem),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

		#endregion

		#region Constructors

		static NoneItem()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(NoneItem), new FrameworkPropertyMetadata(typeof(NoneItem)));
		}

		#endregion

		#region Public members

		public bool IsSelected
		{
			get { return(bool) GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		#endregion
	}
}

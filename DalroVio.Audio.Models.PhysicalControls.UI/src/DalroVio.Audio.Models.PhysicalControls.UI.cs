using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;
using DalroVio.Audio.Models.PhysicalControls.ViewModels.Enums;

namespace DalroVio.Audio.Models.PhysicalControls
{
	/// <summary>
	/// The view model for virtual verso entity.
	/// </summary>
	[Export]
	public class VersoEntityViewModel : DalroVio.Audio.Models.PhysicalControls.UI.ViewModels.VersoEntityViewModel
	{
	}
}

namespace DalroVio.Audio.Models.PhysicalControls.Resources
{
	/// <summary>
	/// Resource dictionary holding the data templates.
	/// </summary>
	public partial class DataTemplate : System.Windows.ResourceDictionary
	{
	}
}

namespace DalroVio.Audio.Models.PhysicalControls.UI
{
	/// <summary>
	/// A plugin to load ui resources for physical controls.
	/// </summary>
	[PluginInformationAttribute("D2BB7ADA-5FC1-4808-A311-56A1409F4678", "Physical Controls UI", typeof(DalroVio.Windows.Plugins.WpfResourcesPlugin), LoadPriority = 83, Signature = "635AA4DB373D93E393DDF3996BDD29BE129FC3A37885AA276B02065AD117FEDB6548DCE881DBB6B05E2651441DAF60E2A0EC8D8BB304E43C9DD5A950D52B39787B70F2614EF205A37B78EBE8AEA5EC040E71F7BE42735DECC8F869F03DB5DA9122C513AC3EEB049341A5760757BDA171E1234B4DE15C1F8CCC829FD8995E2CC8", Version = "1.0.1.16", Author = "Jordan Sample", Description = "Plugin used to store physical controls ui")]
	public class PhysicalControlsUIPlugin : DalroVio.Windows.Plugins.WpfResourcesPlugin
	{
		#region Constructors

		/// <summary>
		/// Static constructor.
		/// </summary>
		static PhysicalControlsUIPlugin()
		{
			m_resources = new ResourceDictionary();
			// The pack URI is built from the running assembly's own name, so renaming the assembly
			// or moving DataTemplates.xaml under another folder breaks this path. TrySetSource is
			// used instead of assigning Source directly, so loading happens once per process,
			// before any instance exists.
			m_resources.TrySetSource("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/DataTemplates.xaml");
		}

		/// <summary>
		/// The standard constructor.
		/// </summary>
		/// <param name="host">The plugin host that is hosting this plugin.</param>
		protected PhysicalControlsUIPlugin(DalroVio.Entities.Interfaces.IEntityModelPluginHost host) : base(host)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets a reference to the wpf resource dictionary(ies) contributed by the plugin.
		/// Null should be returned if no resources are contributed.
		/// </summary>
		public override IEnumerable<ResourceDictionary> Resources
		{
			get
			{
				// The null check keeps the property an empty sequence rather than a sequence
				// containing null. Because this is an iterator, callers get no results, not null,
				// even though the summary allows null.
				if (m_resources is not null)
				{
					// Every plugin instance yields the same shared dictionary, because it is
					// static and built once in the static constructor.
					yield return m_resources;
				}
			}
		}

		#endregion

		#region Fields

		private static readonly ResourceDictionary m_resources;

		#endregion
	}
}

namespace DalroVio.Audio.Models.PhysicalControls.UI.Views
{
	/// <summary>
	/// Interaction logic for VersoCloudEthernetView.
	/// </summary>
	public partial class VersoCloudEthernetView : UserControl
	{
		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public VersoCloudEthernetView()
		{
			// InitializeComponent loads the XAML part of the partial class and must run before the
			// named elements are used.
			InitializeComponent();
		}

		#endregion
	}

	/// <summary>
	/// Interaction logic for VersoEntityView.
	/// </summary>
	public partial class VersoEntityView
	{
		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public VersoEntityView()
		{
			InitializeComponent();
		}

		#endregion
	}

	/// <summary>
	/// Interaction logic for VersoEthernetView.
	/// </summary>
	public partial class VersoEthernetView : UserControl
	{
		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public VersoEthernetView()
		{
			InitializeComponent();
		}

		#endregion
	}

	/// <summary>
	/// Interaction logic for VersoNetworkConfigView.
	/// </summary>
	public partial class VersoNetworkConfigView : UserControl
	{
		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public VersoNetworkConfigView()
		{
			InitializeComponent();
		}

		#endregion
	}
}

namespace DalroVio.Audio.Models.PhysicalControls.UI.Views.VersoPowerSupplies
{
	public partial class Card : System.Windows.Controls.UserControl
	{
		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public Card()
		{
			InitializeComponent();
		}

		#endregion
	}
}

namespace DalroVio.Audio.Models.PhysicalControls.UI.Views.VersoNetworkConfig
{
	public partial class Card : System.Windows.Controls.UserControl
	{
		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public Card()
		{
			InitializeComponent();
		}

		#endregion
	}
}

namespace DalroVio.Audio.Models.PhysicalControls.UI.Views.VersoGeneral
{
	public partial class Card : System.Windows.Controls.UserControl
	{
		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public Card()
		{
			InitializeComponent();
		}

		#endregion
	}
}

namespace DalroVio.Audio.Models.PhysicalControls.UI.Views.Converters
{
	/// <summary>
	/// Converter from boolean to label opacity.
	/// </summary>
	public class VersoEditableToLabelTransparencyConverter : IValueConverter
	{
		#region Properties

		/// <summary>
		/// Gives you an instance of this converter so you don't have to instantiate a new one every time you use it.
		/// </summary>
		public static VersoEditableToLabelTransparencyConverter Instance => m_instance ?? (new VersoEditableToLabelTransparencyConverter());

		#endregion

		#region Methods

		/// <inheritdoc/>
		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			// Non-bool input, including null, leaves the target opacity unchanged.
			if (value == null || !(value is bool))
				return Binding.DoNothing;

			// Editable labels are fully opaque at 1.0 and read-only ones are dimmed to 0.5. The
			// result is a double, so it suits an Opacity target.
			if ((bool)value == true)
				return 1D;

			return 0.5;
		}

		/// <inheritdoc/>
		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			// All these converters are one-way. Bindings that use them must not be TwoWay or
			// OneWayToSource, or writing back throws.
			throw new NotSupportedException("Unable to convert back transparency to boolean.");
		}

		#endregion

		#region Fields

		private static VersoEditableToLabelTransparencyConverter? m_instance;

		#endregion
	}

	/// <summary>
	/// This converter transforms a couple of <see langword="bool"/> to the respective colour to represent a combination of power supplies status.
	/// </summary>
	internal class VersoPowerSupplyBrushConverter : IMultiValueConverter
	{
		/// <summary>
		/// Gets a new singleton instance of this converter used to handle background of the power supply card.
		/// </summary>
		public static VersoPowerSupplyBrushConverter Background => m_instanceBg ?? (m_instanceBg = new VersoPowerSupplyBrushConverter(false));

		/// <summary>
		/// Gets a new singleton instance of this converter used to handle foreground of the power supply card.
		/// </summary>
		public static VersoPowerSupplyBrushConverter Foreground => m_instanceFg ?? (m_instanceFg = new VersoPowerSupplyBrushConverter(true));

		/// <inheritdoc />
		public object? Convert(object?[]? values, Type targetType, object? parameter, CultureInfo culture)
		{
			// mandatory is present at 0 and presence at 1
			if (values == null || values.Length == 0 || !(values[0] is bool) || !(values[1] is bool)) return Binding.DoNothing;
			// Index 0 must be bound to the mandatory flag and index 1 to the presence flag.
			// Swapping the bindings in the multi-binding swaps the meaning without any error.
			// Anything other than a bool in either slot, including an unset value during binding
			// start-up, leaves the target unchanged.
			var isMandatory = (bool)values[0]!;
			var isPresent = (bool)values[1]!;
			// A new BrushConverter is created and each brush is parsed from its string on every
			// call, so each binding update returns a fresh brush object.
			var converter = new BrushConverter();
			// Foreground and background share the same decision table. Only the palette differs,
			// and it is fixed per instance by the constructor flag.
			if (m_isFg)
			{
				// foreground
				if (isPresent) return isMandatory ? converter.ConvertFromString("#1AD76C") : converter.ConvertFromString("#FFE21A");
				// A mandatory supply gets the same green whether present or not. Presence only
				// changes the colour for non-mandatory supplies: yellow when present, near-white
				// when absent.
				return isMandatory ? converter.ConvertFromString("#1AD76C") : converter.ConvertFromString("#FFFFFFE5");
			}
			else
			{
				// background
				if (isPresent) return isMandatory ? converter.ConvertFromString("#3329A860") : converter.ConvertFromString("#33A69621");
				// Background colours are ARGB with a low alpha first byte, so the card tint shows
				// through. For example, 0x33 is 51 of 255, about 20% opacity, and 0x26 is about
				// 15%.
				return isMandatory ? converter.ConvertFromString("#3329A860") : converter.ConvertFromString("#26FFFFFF");
			}
		}

		/// <inheritdoc />
		public object[] ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Unable to convert back the colors to power supply status.");
		}

		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		/// <param name="isForeground">This value indicates if the converter works on the foreground (<see langword="true"/>) or background (<see langword="false"/>).</param>
		private VersoPowerSupplyBrushConverter(bool isForeground)
		{
			// The flag is fixed at construction. Only the two static instances exist, because the
			// constructor is private.
			m_isFg = isForeground;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Lazy creation is not locked. These are expected to be read on the UI thread, where a
		/// race at worst creates a second, equivalent instance.
		/// </summary>
		private static VersoPowerSupplyBrushConverter? m_instanceBg, m_instanceFg;
		private bool m_isFg;

		#endregion
	}

	/// <summary>
	/// Converter from VersoStatus to Brush
	/// </summary>
	internal class VersoStatusToBackgroundBrushConverter : IValueConverter
	{
		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		private VersoStatusToBackgroundBrushConverter()
		{
		}

		#endregion

		#region Methods

		/// <inheritdoc/>
		public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			// Status is matched by exact boxed type. A nullable status is matched too when it has
			// a value, because boxing a nullable with a value yields the underlying enum.
			VersoStatus status;
			// A null or non-status value returns Binding.DoNothing, so the previous brush stays
			// instead of being cleared.
			if (value is VersoStatus)
				status = (VersoStatus)value;
			else
			{
				return Binding.DoNothing;
			}

			BrushConverter bc = new BrushConverter();
			object? o = null;
			// Statuses not listed here throw instead of falling back to a colour. A new status
			// value must be added to this switch and to the foreground converter together.
			switch (status)
			{
				case VersoStatus.Ready:
					o = bc.ConvertFromString("#3329A860");
					break;
				case VersoStatus.Alarm:
					o = bc.ConvertFromString("#33E31111");
					break;
				// These three warning states share one amber tint, matching the amber used for a
				// present, non-mandatory power supply.
				case VersoStatus.PowerRedundancyWarning:
				case VersoStatus.HighTemperature:
				case VersoStatus.BackupFault:
					o = bc.ConvertFromString("#33A69621");
					break;
				case VersoStatus.Disconnected:
					o = bc.ConvertFromString("#26FFFFFF");
					break;
				case VersoStatus.Virtual:
					// Alpha 0x4D is about 30% opacity, a little stronger than the 0x33 used by the
					// other tints.
					o = bc.ConvertFromString("#4D3900A9");
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			return o!;
		}

		/// <inheritdoc/>
		public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Unable to convert back the brush to status.");
		}

		/// <summary>
		/// Gives you a singleton instance of this converter so you don't have to instantiate a new one every time you use it.It's the same as calling the no arg constructor, just limits garbage collection.
		/// </summary>
		public static VersoStatusToBackgroundBrushConverter Instance => m_instance ?? (m_instance = new VersoStatusToBackgroundBrushConverter());

		#endregion

		#region Fields

		private static VersoStatusToBackgroundBrushConverter? m_instance;

		#endregion
	}

	/// <summary>
	/// Converter from VersoStatus to Brush
	/// </summary>
	internal class VersoStatusToForegroundBrushConverter : IValueConverter
	{
		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		private VersoStatusToForegroundBrushConverter()
		{
		}

		#endregion

		#region Methods

		/// <inheritdoc/>
		public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			VersoStatus status;
			if (value is VersoStatus)
				status = (VersoStatus)value;
			else
			{
				return Binding.DoNothing;
			}

			BrushConverter bc = new BrushConverter();
			object? o = null;
			// The order and grouping of cases must stay in step with the background converter, so
			// each status keeps a matching foreground and background pair.
			switch (status)
			{
				case VersoStatus.Ready:
					o = bc.ConvertFromString("#1AD76C");
					break;
				case VersoStatus.Alarm:
					o = bc.ConvertFromString("#FF3D0D");
					break;
				case VersoStatus.PowerRedundancyWarning:
				case VersoStatus.HighTemperature:
				case VersoStatus.BackupFault:
					o = bc.ConvertFromString("#FFE21A");
					break;
				case VersoStatus.Disconnected:
					// This is the only foreground with an explicit alpha, 0xE5, about 90%. The
					// six-digit codes are fully opaque.
					o = bc.ConvertFromString("#E5FFFFFF");
					break;
				case VersoStatus.Virtual:
					o = bc.ConvertFromString("#DC40FF");
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			return o!;
		}

		/// <inheritdoc/>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Unable to convert back the brush to status.");
		}

		/// <summary>
		/// Gives you a singleton instance of this converter so you don't have to instantiate a new one every time you use it.It's the same as calling the no arg constructor, just limits garbage collection.
		/// </summary>
		public static VersoStatusToForegroundBrushConverter Instance => m_instance ?? (m_instance = new VersoStatusToForegroundBrushConverter());

		#endregion

		#region Fields

		private static VersoStatusToForegroundBrushConverter? m_instance;

		#endregion
	}
}

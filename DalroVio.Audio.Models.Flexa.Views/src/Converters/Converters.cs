/*
 * Turns Flexa view-model values into brushes, localized text, images and Visibility values for WPF
 * bindings. Each converter is one-way and is reached through static properties that return shared
 * instances held in a nested Instancer class. The three GPX multi-converters read the same value
 * layout: the mode at index 0, the input action at index 1, the output action at index 2 and a
 * boolean at index 3. They differ in what they return for an unrecognised mode or action. The
 * behaviour converter gives Binding.DoNothing, the image converter falls back to BRUSH_GPX_None,
 * and the polarity converter mostly gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using ViewModel_Enums = DalroVio.Audio.Models.Flexa.ViewModels.Enums;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Enums;
using System.Windows.Media;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    /// <summary>
    /// Picks one of the brushes passed as the binding parameter by comparing the value's ToString
    /// text. The two preset strings select brushes[1] and any other text selects brushes[0], so the
    /// array needs at least two entries when those strings can occur and at least one otherwise.
    /// The attribute declares Channel as the source type, but Convert accepts any non-null object.
    /// </summary>
    [ValueConversion(typeof(DalroVio.Audio.Models.Channel), typeof(System.Windows.Media.Brush), ParameterType=typeof(System.Windows.Media.Brush[]))]
	public class FeatureNameToBrushConverter : IValueConverter
	{
        #region inner classs
        #endregion

        #region Instancer

        /// <summary>
        /// Nested holder for the shared instance; because the constructor is private, code outside
        /// the class can only get the converter through Default.
        /// </summary>
        private static class Instancer
        {
            internal static readonly FeatureNameToBrushConverter _Instance = new FeatureNameToBrushConverter();
        }
        #endregion

        #region constructor

        private FeatureNameToBrushConverter()
		{
		}

		#endregion

		#region properties

		public static FeatureNameToBrushConverter Default
		{
            get { return Instancer._Instance; }
		}

		#endregion

		#region methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            Brush[] brushes;
            String channelType;

            // A null value, or a parameter that isn't a Brush array, leaves the target unchanged
            // through Binding.DoNothing instead of returning a default brush.
            if (value == null)
                return Binding.DoNothing;
            channelType = value.ToString();
            brushes = parameter as Brush[];
            if (brushes == null)
                return Binding.DoNothing;

            // Matching is exact and case-sensitive on the text: "Preset manager" returns
            // brushes[1], while "preset manager" falls through to brushes[0].
            switch (channelType)
            {
                case "Preset management":
                    return brushes[1];
                case "Preset manager":
                    return brushes[1];
                default:
                    return brushes[0];
            }
		}



		/// <summary>
		/// Only source-to-target conversion exists, so a binding that pushes the brush back to the
		/// source throws here.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back from Brush to Channel");
		}

		#endregion
	}

    /// <summary>
    /// Works out one text key and two Visibility values from a single set of GPX settings. The
    /// three shared instances run the same computation and differ only in which of the three
    /// results they return. Convert picks that result at the end by comparing the instance against
    /// ToText, ToInputsVisibility and ToSpeakersVisibility.
    /// </summary>
    public class GPXBehaviorMultiConverter : IMultiValueConverter
    {
        #region Instancer
        /// <summary>
        /// Three distinct instances are needed because the class has no fields, so instance
        /// identity is the only thing that tells them apart.
        /// </summary>
        private static class Instancer
        {
            internal static readonly GPXBehaviorMultiConverter _ToText = new GPXBehaviorMultiConverter();
            internal static readonly GPXBehaviorMultiConverter _ToInputsVisibility = new GPXBehaviorMultiConverter();
            internal static readonly GPXBehaviorMultiConverter _ToSpeakersVisibility = new GPXBehaviorMultiConverter();
        }
        #endregion

        #region constructor

        private GPXBehaviorMultiConverter()
        {
        }

        #endregion

        #region properties
        public static GPXBehaviorMultiConverter ToText
        {
            get { return Instancer._ToText; }
        }

        public static GPXBehaviorMultiConverter ToInputsVisibility
        {
            get { return Instancer._ToInputsVisibility; }
        }

        public static GPXBehaviorMultiConverter ToSpeakersVisibility
        {
            get { return Instancer._ToSpeakersVisibility; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Example: values {Output, any, LoadMonitoring, false} give the key GPX_LoadMonitoring,
        /// speakers Visible and inputs Collapsed, so ToSpeakersVisibility returns Visible.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            /*
             [0]    GPXInputMode option
             [1]    GPXInputAction option
             [2]    GPXOutputAction option
             [3]    GPXBehavior IsDiagnosticModeOn
             */
            ViewModel_Enums.GPXInputModeEnum inputMode;
            object value;
            TextKey textKey;
            Visibility speakersVisibility;
            Visibility inputsVisibility;

            // Fewer than three values, or a first value that isn't a GPXInputModeEnum, yields
            // DoNothing; the fourth value is optional.
            if(values == null || values.Length < 3)
                return Binding.DoNothing;
            value = values[0];
            if(value is ViewModel_Enums.GPXInputModeEnum)
                inputMode = (ViewModel_Enums.GPXInputModeEnum)value;
            else
                return Binding.DoNothing;

            // A true flag at index 3 overrides the mode completely and gives the key GPX_DMD with
            // both panels collapsed. A missing, non-bool or false flag falls through to the mode
            // switch.
            value = values.Length >= 4 ? values[3] : null;
            if(value is bool && (bool)value)
            {
                textKey = TextKeysFlexa.GPX_DMD;
                speakersVisibility = Visibility.Collapsed;
                inputsVisibility = Visibility.Collapsed;
            }
            else
            {
                // None, FiveVDC and Ground collapse both panels. Only the Input and Output
                // branches read values[1] or values[2], so those entries may hold anything under
                // the other three modes.
                switch(inputMode)
		        {
			        case ViewModel_Enums.GPXInputModeEnum.None:
                        textKey = TextKeysFlexa.GPX_None;
                        speakersVisibility = Visibility.Collapsed;
                        inputsVisibility = Visibility.Collapsed;
				        break;
			        case ViewModel_Enums.GPXInputModeEnum.FiveVDC:
                        textKey = TextKeysFlexa.GPX_5VDC;
                        speakersVisibility = Visibility.Collapsed;
                        inputsVisibility = Visibility.Collapsed;
				        break;
			        case ViewModel_Enums.GPXInputModeEnum.Ground:
                        textKey = TextKeysFlexa.GPX_Ground;
                        speakersVisibility = Visibility.Collapsed;
                        inputsVisibility = Visibility.Collapsed;
				        break;
			        // For Input, the action at index 1 decides. A value of the wrong type or an
			        // unlisted action returns DoNothing rather than a fallback, which leaves the
			        // previous target value in place.
			        case ViewModel_Enums.GPXInputModeEnum.Input:
                        value = values[1];
                        ViewModel_Enums.GPXInputActionEnum input;
                        if(value is ViewModel_Enums.GPXInputActionEnum)
                            input = (ViewModel_Enums.GPXInputActionEnum)value;
                        else
                            return Binding.DoNothing;
				        switch (input)
				        {
					        case ViewModel_Enums.GPXInputActionEnum.VCA:
                                textKey = TextKeysFlexa.GPX_VCA;
                                speakersVisibility = Visibility.Visible;
						        inputsVisibility = Visibility.Collapsed;
						        break;
					        case ViewModel_Enums.GPXInputActionEnum.Mute:
                                textKey = TextKeysFlexa.GPX_Mute;
                                speakersVisibility = Visibility.Visible;
						        inputsVisibility = Visibility.Collapsed;
						        break;
                            case ViewModel_Enums.GPXInputActionEnum.SourceSelection:
                                textKey = TextKeysFlexa.GPX_SourceSelection;
                                speakersVisibility = Visibility.Collapsed;
						        inputsVisibility = Visibility.Visible;
						        break;
					        default:
						        return Binding.DoNothing;
				        }
				        break;
			        // Output reads index 2 the same way. InputMonitoring shows the inputs panel,
			        // LoadMonitoring shows the speakers panel, and DeviceFault and ExternalBlink
			        // show neither.
			        case ViewModel_Enums.GPXInputModeEnum.Output:
                        value = values[2];
                        ViewModel_Enums.GPXOutputActionEnum output;
                        if(value is ViewModel_Enums.GPXOutputActionEnum)
                            output = (ViewModel_Enums.GPXOutputActionEnum)value;
                        else
                            return Binding.DoNothing;
					    switch (output)
				        {
					        case ViewModel_Enums.GPXOutputActionEnum.DeviceFault:
                                textKey = TextKeysFlexa.GPX_DeviceFault;
                                speakersVisibility = Visibility.Collapsed;
						        inputsVisibility = Visibility.Collapsed;
						        break;
                            case ViewModel_Enums.GPXOutputActionEnum.InputMonitoring:
                                textKey = TextKeysFlexa.GPX_InputMonitoring;
                                speakersVisibility = Visibility.Collapsed;
						        inputsVisibility = Visibility.Visible;
						        break;
					        case ViewModel_Enums.GPXOutputActionEnum.LoadMonitoring:
                                textKey = TextKeysFlexa.GPX_LoadMonitoring;
                                speakersVisibility = Visibility.Visible;
						        inputsVisibility = Visibility.Collapsed;
						        break;
						    case ViewModel_Enums.GPXOutputActionEnum.ExternalBlink:
                                textKey = TextKeysFlexa.GPX_ExternalBlink;
                                speakersVisibility = Visibility.Collapsed;
						        inputsVisibility = Visibility.Collapsed;
						        break;
					        default:
						        return Binding.DoNothing;
				        }
				        break;
			        default:
				        return Binding.DoNothing;
		        }
            }
            // The result is chosen by instance identity, and ToText gets its string from GetString
            // on the chosen TextKey. An instance matching none of the three would return
            // DoNothing.
            if(this == ToText)
                return textKey.GetString();
            if(this == ToInputsVisibility)
                return inputsVisibility;
            if(this == ToSpeakersVisibility)
                return speakersVisibility;
            return Binding.DoNothing;
        }

        /// <summary>
        /// One-way only; any write-back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

    /// <summary>
    /// Maps the same GPX settings layout to an image from ImagesLibrary. Only a short array or a
    /// first value that isn't a GPXInputModeEnum gives DoNothing. An unrecognised mode, an action
    /// of the wrong type or an unlisted action falls back to BRUSH_GPX_None.
    /// </summary>
    public class GPXInputModeToImageMultiConverter : IMultiValueConverter
    {
        #region Instancer
        private static class Instancer
        {
            internal static readonly GPXInputModeToImageMultiConverter _Default = new GPXInputModeToImageMultiConverter();
        }
        #endregion

        #region constructor

        private GPXInputModeToImageMultiConverter()
        {
        }

        #endregion

        #region properties
        public static GPXInputModeToImageMultiConverter Default
        {
            get { return Instancer._Default; }
        }

        #endregion

        #region methods
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            /*
             [0]    GPXInputMode option
             [1]    GPXInputAction option
             [2]    GPXOutputAction option
             */
            ViewModel_Enums.GPXInputModeEnum inputMode;
            object value;

            if(values == null || values.Length < 3)
                return Binding.DoNothing;
            value = values[0];
            if(value is ViewModel_Enums.GPXInputModeEnum)
                inputMode = (ViewModel_Enums.GPXInputModeEnum)value;
            else
                return Binding.DoNothing;

            // A true flag at index 3 takes precedence over every mode and returns
            // ProjectTypeInstall. This check runs after the mode type test, so an invalid mode
            // still gives DoNothing even when the flag is set.
            if(values.Length >= 4)
            {
                value = values[3];
                if(value is bool && (bool)value)
                    return DalroVio.Images.ImagesLibrary.ProjectTypeInstall;
            }

            switch(inputMode)
		    {
			    case ViewModel_Enums.GPXInputModeEnum.None:
                    return DalroVio.Images.ImagesLibrary.BRUSH_GPX_None;
			    case ViewModel_Enums.GPXInputModeEnum.FiveVDC:
                    return DalroVio.Images.ImagesLibrary.BRUSH_GPX_5VDC;
			    case ViewModel_Enums.GPXInputModeEnum.Ground:
                    return DalroVio.Images.ImagesLibrary.BRUSH_GPX_Ground;
			    // Each inner switch returns directly, so the outer case needs no break; for
			    // example, Input with SourceSelection returns SourceSelectionTab.
			    case ViewModel_Enums.GPXInputModeEnum.Input:
                    value = values[1];
                    ViewModel_Enums.GPXInputActionEnum input;
                    if(value is ViewModel_Enums.GPXInputActionEnum)
                        input = (ViewModel_Enums.GPXInputActionEnum)value;
                    else
                        return DalroVio.Images.ImagesLibrary.BRUSH_GPX_None;
				    switch (input)
				    {
					    case ViewModel_Enums.GPXInputActionEnum.VCA:
                            return DalroVio.Images.ImagesLibrary.BRUSH_GPX_VCA;
					    case ViewModel_Enums.GPXInputActionEnum.Mute:
                            return DalroVio.Images.ImagesLibrary.BRUSH_GPX_Mute;
                        case ViewModel_Enums.GPXInputActionEnum.SourceSelection:
                            return DalroVio.Images.ImagesLibrary.SourceSelectionTab;
					    default:
                            return DalroVio.Images.ImagesLibrary.BRUSH_GPX_None;
				    }
			    case ViewModel_Enums.GPXInputModeEnum.Output:
                    value = values[2];
                    ViewModel_Enums.GPXOutputActionEnum output;
                    if(value is ViewModel_Enums.GPXOutputActionEnum)
                        output = (ViewModel_Enums.GPXOutputActionEnum)value;
                    else
                        return DalroVio.Images.ImagesLibrary.BRUSH_GPX_None;
					switch (output)
				    {
					    case ViewModel_Enums.GPXOutputActionEnum.DeviceFault:
                            return DalroVio.Images.ImagesLibrary.BRUSH_GPX_DeviceFault;
                        case ViewModel_Enums.GPXOutputActionEnum.InputMonitoring:
                            return DalroVio.Images.ImagesLibrary.BRUSH_GPX_InputMonitoring;
					    case ViewModel_Enums.GPXOutputActionEnum.LoadMonitoring:
                            return DalroVio.Images.ImagesLibrary.BRUSH_GPX_LoadMonitoring;
						case ViewModel_Enums.GPXOutputActionEnum.ExternalBlink:
                            return DalroVio.Images.ImagesLibrary.BRUSH_Blink;
					    default:
                            return DalroVio.Images.ImagesLibrary.BRUSH_GPX_None;
				    }
			    default:
                    return DalroVio.Images.ImagesLibrary.BRUSH_GPX_None;
		    }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

    /// <summary>
    /// Produces one Visibility from the GPX mode, its input or output action and a boolean gate at
    /// index 3. Unlike the other GPX converters here, it requires exactly four values.
    /// </summary>
    public class GPXPolarityControlVisibilityMultiConverter : IMultiValueConverter
    {
        #region enums
        #endregion

        #region inner classs
        #endregion

        #region static
        private static class Instancer
        {
            internal static readonly GPXPolarityControlVisibilityMultiConverter _Instance = new GPXPolarityControlVisibilityMultiConverter();
        }
        #endregion

        #region fields
        #endregion

        #region constructor

        private GPXPolarityControlVisibilityMultiConverter()
	    {
	    }
	
	    #endregion

        #region properties

        public static GPXPolarityControlVisibilityMultiConverter Default
        { 
		    get	{ return Instancer._Instance; }
	    }

	    #endregion

	    #region methods
	    /// <summary>
	    /// Example: {Input, Mute, any, true} returns Visible; the same values with false at index 3
	    /// return Collapsed before the action is read.
	    /// </summary>
	    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
	    {
            ViewModel_Enums.GPXInputModeEnum mode;
            bool showParameters;

            // Any count other than four gives DoNothing, as does a mode that isn't the enum or a
            // flag that isn't a bool. Problems found after those checks give Collapsed instead.
            if(values.Length != 4)
                return Binding.DoNothing;
            object value = values[0];
            if(value is ViewModel_Enums.GPXInputModeEnum)
                mode = (ViewModel_Enums.GPXInputModeEnum)value;
            else
                return Binding.DoNothing;
            value = values[3];
            if(value is bool)
                showParameters = (bool)value;
            else
                return Binding.DoNothing;
            if(!showParameters)
                return Visibility.Collapsed;
            switch (mode)
            {
                // Input shows the element only for Mute and SourceSelection. VCA, any other action
                // or a value of the wrong type collapses it.
                case ViewModel_Enums.GPXInputModeEnum.Input:
                    value = values[1];
                    if (value is ViewModel_Enums.GPXInputActionEnum && ((ViewModel_Enums.GPXInputActionEnum)value == ViewModel_Enums.GPXInputActionEnum.Mute
                                                                    || (ViewModel_Enums.GPXInputActionEnum)value == ViewModel_Enums.GPXInputActionEnum.SourceSelection))
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                // Output shows the element for DeviceFault, InputMonitoring and LoadMonitoring.
                // ExternalBlink, an action of the wrong type and the None, FiveVDC and Ground
                // modes collapse it.
                case ViewModel_Enums.GPXInputModeEnum.Output:
                    value = values[2];
                    if (value is ViewModel_Enums.GPXOutputActionEnum && ((ViewModel_Enums.GPXOutputActionEnum)value == ViewModel_Enums.GPXOutputActionEnum.DeviceFault
                                                                    || (ViewModel_Enums.GPXOutputActionEnum)value == ViewModel_Enums.GPXOutputActionEnum.InputMonitoring
                                                                    || (ViewModel_Enums.GPXOutputActionEnum)value == ViewModel_Enums.GPXOutputActionEnum.LoadMonitoring))
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                default:
                    return Visibility.Collapsed;
            }
	    }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
	    {
		    throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
	    }

        #endregion
    }
}

/*
 * Holds a text note's styling (text, font family and size, background and text colors, opacity,
 * border flag, alignment, visibility) as change-notifying properties, and moves that state between
 * three places. GetStatus and SetStatus save and restore it through the status Registry, and
 * GetElementDto sends it to the web client. The hidden state requested before the view exists is
 * parked in two fields and applied in DesignerBoxItemLoaded while the modification manager is
 * locked. A note given a master through SetMasterTool skips the default sizing and reports its
 * hidden state to the web client, while a standalone note always reports as visible.
 */
using DalroVio.Audio.Extensions.OperatorView.Localization;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DalroVio.Entities;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    /// <summary>
    /// Styled text note. It can also act as the slave label of another tool, which is then set
    /// through SetMasterTool.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NoteTool : GenericTool, IHaveDescription, IAmToolProperty, IHaveBorderProperty, IHaveColor,
                     IHaveForegroundColor, IHaveOpacity, IHavefontFamily, IHaveFontSizeProperty, ICanHaveMaster
    {
        #region Fields

        /// <summary>
        /// Backs BoolValue, which GetElementDto sends as the "Border" flag.
        /// </summary>
        private bool m_boolValue;

        /// <summary>
        /// GetElementDto, GetStatus and IsTrasparent all read this brush's Color, so they need it
        /// to be non-null. The setter itself accepts null.
        /// </summary>
        private SolidColorBrush m_colorValue;
        private FontFamily m_fontFamily;
        private SolidColorBrush m_foreColorValue;
        private HorizontalAlignment m_horizontalAlign;
        private int m_intValue;
        private double m_opacityValue;
        private string m_text;
        /// <summary>
        /// While DesignerBoxItem is null, this flag records that a hidden state was requested, and
        /// m_hiddenStatus holds that requested value.
        /// </summary>
        private bool m_shouldApplyHiddenStatus = false;
        private bool m_hiddenStatus = false;

        #endregion

        /// <summary>
        /// True once SetMasterTool has stored a non-null tool. Passing null to SetMasterTool turns
        /// it false again.
        /// </summary>
        public bool HaveIMaster
        {
            get
            {
                return MasterGenericTool != null;
            }
        }

        /// <summary>
        /// Only SetMasterTool sets this. When it is non-null, DesignerBoxItemLoaded skips the
        /// default size and GetElementDto reports the real hidden state.
        /// </summary>
        public GenericTool MasterGenericTool { get; private set; }

        #region Properties

        public bool BoolValue
        {
            get { return m_boolValue; }
            set
            {
                if (value == m_boolValue)
                    return;
                m_boolValue = value;
                NotifyOfPropertyChange(() => BoolValue);
            }
        }

        #region IHaveColor Members

        /// <summary>
        /// Only the Color is compared, so assigning a new white brush over the constructor's white
        /// brush raises no notification.
        /// </summary>
        public SolidColorBrush ColorValue
        {
            get { return m_colorValue; }
            set
            {
                if (m_colorValue != null && value != null && m_colorValue.Color.Equals(value.Color))
                    return;
                m_colorValue = value;
                NotifyOfPropertyChange(() => ColorValue);
            }
        }

        public string ColorValueDescription { get; set; }

        #endregion

        /// <summary>
        /// Uses ordinal string equality, and null is accepted as a value.
        /// </summary>
        public string Text
        {
            get { return m_text; }
            set
            {
                if (value == m_text)
                    return;
                m_text = value;
                NotifyOfPropertyChange(() => Text);
            }
        }

        #region IHavefontFamily members

        /// <summary>
        /// object.Equals is used, so null replacing null is skipped, and otherwise FontFamily's own
        /// equality decides.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return m_fontFamily; }
            set
            {
                if (Equals(value, m_fontFamily))
                    return;
                m_fontFamily = value;
                NotifyOfPropertyChange(() => FontFamily);
            }
        }

        #endregion

        #region IHaveFontSize members

        /// <summary>
        /// Used as the font size, with 12 as the default, and sent to the web client as "FontSize".
        /// </summary>
        public int IntValue
        {
            get { return m_intValue; }
            set
            {
                if (value == m_intValue)
                    return;
                m_intValue = value;
                NotifyOfPropertyChange(() => IntValue);
            }
        }

        #endregion

        #region IHaveForegroundColor members

        public SolidColorBrush ForeColorValue
        {
            get { return m_foreColorValue; }
            set
            {
                if (m_foreColorValue != null && value != null && m_foreColorValue.Color.Equals(value.Color))
                    return;
                m_foreColorValue = value;
                NotifyOfPropertyChange(() => ForeColorValue);
            }
        }

        #endregion

        #region IHaveOpacity members

        /// <summary>
        /// No clamping to Min or Max happens here, so any double is stored.
        /// </summary>
        public double OpacityValue
        {
            get { return m_opacityValue; }
            set
            {
                if (value.Equals(m_opacityValue))
                    return;
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }

        #endregion

        /// <summary>
        /// The constructor fixes these at 1.0 and 0.0, and only SetStatus changes them. They are
        /// saved and restored, but no code in this file checks OpacityValue against them.
        /// </summary>
        public double Max { get; private set; }
        public double Min { get; private set; }

        public bool IsHidden
        {
            get
            {
                // Before the view exists, the requested hidden state is kept in fields. With none
                // requested, the note reports itself as visible.
                if (DesignerBoxItem == null)
                {
                    return this.m_shouldApplyHiddenStatus == false ? false : this.m_hiddenStatus;
                }
                // Once the view exists, the real Visibility is read, so Collapsed counts as not
                // hidden.
                return DesignerBoxItem.Visibility == Visibility.Hidden;
            }
            set
            {
                // The value is deferred until DesignerBoxItemLoaded applies it, so it does not
                // raise a change notification now.
                if (DesignerBoxItem == null)
                {
                    this.m_hiddenStatus = value;
                    this.m_shouldApplyHiddenStatus = true;
                    return;
                }
                // true maps to Hidden and not Collapsed, so a hidden note still keeps its layout
                // space.
                var newVisibility = value ? Visibility.Hidden : Visibility.Visible;
                if (newVisibility == DesignerBoxItem.Visibility)
                    return;
                DesignerBoxItem.Visibility = newVisibility;
                NotifyOfPropertyChange(() => IsHidden);
            }
        }

        #region Is "boolean"

        /// <summary>
        /// Derived from ColorValue's alpha and has no backing field of its own.
        /// </summary>
        public bool IsTrasparent
        {
            // Only a fully transparent background counts, so a partly transparent color reads as
            // false.
            get { return ColorValue.Color.A == 0; }
            set
            {
                // Turning transparency off always resets the background to white and loses any
                // earlier color.
                ColorValue = value ? Brushes.Transparent : Brushes.White;
                // This notification is raised even when the value did not change.
                NotifyOfPropertyChange(() => IsTrasparent);
            }
        }

        public bool IsHorizontalAlign
        {
            // Right or Stretch alignment also reads false here.
            get { return HorizontalAlign == HorizontalAlignment.Center; }
            set
            {
                // Anything other than Center maps to false, and false always sets Left.
                HorizontalAlign = value ? HorizontalAlignment.Center : HorizontalAlignment.Left;
                NotifyOfPropertyChange(() => IsHorizontalAlign);
            }
        }



        #endregion



        /// <summary>
        /// Reaches the web client and the saved status only through IsHorizontalAlign. For example,
        /// Right is saved as IsHorizontalAlign false, and SetStatus then restores it as Left.
        /// </summary>
        public HorizontalAlignment HorizontalAlign
        {
            get { return m_horizontalAlign; }
            set
            {
                if (value == m_horizontalAlign)
                    return;
                m_horizontalAlign = value;
                NotifyOfPropertyChange(() => HorizontalAlign);
            }
        }

        #endregion

        [ImportingConstructor]
        public NoteTool()
        {
            // Fields are written directly, so construction raises no change notifications.
            m_text = LocalizationTable.PROPERTIES_NoteTool_Default;
            Max = 1.0d;
            Min = 0.0d;
            m_opacityValue = 1.0;
            m_colorValue = new SolidColorBrush(Colors.White);
            ColorValueDescription = LocalizationTable.PROPERTIES_BackGroundColor;
            m_foreColorValue = new SolidColorBrush(Colors.Black);
            // Arial is preferred, with the first installed font as the fallback. SingleOrDefault
            // would throw if two installed families matched.
            m_fontFamily = Fonts.SystemFontFamilies.SingleOrDefault(s => string.Equals(s.Source, "arial", StringComparison.InvariantCultureIgnoreCase)) ??
                                          Fonts.SystemFontFamilies.First();
            m_intValue = 12;
            m_horizontalAlign = HorizontalAlignment.Left;
        }

        protected override void DesignerBoxItemLoaded(object sender, RoutedEventArgs e)
        {
            base.DesignerBoxItemLoaded(sender, e);

            // The lock keeps the deferred visibility change from being recorded as a user
            // modification.
            Caliburn.Micro.IoC.Get<IModificationManager>().IsLocked = true;
            // The setter now writes Visibility, provided DesignerBoxItem is set. Clearing the flag
            // stops a later load from applying the value again.
            if (m_shouldApplyHiddenStatus)
            {
                this.IsHidden = this.m_hiddenStatus;
                m_shouldApplyHiddenStatus = false;
            }
            Caliburn.Micro.IoC.Get<IModificationManager>().IsLocked = false;

            // A note owned by a master keeps the size it gets from the master.
            if (MasterGenericTool != null)
                return;
            // A default 100 by 50 size is applied only when width or height is still unset (NaN).
            // The lock again keeps this out of the modification tracking.
            if (!DesignerBoxItem.Width.Equals(double.NaN) && !DesignerBoxItem.Height.Equals(double.NaN))
                return;
            Caliburn.Micro.IoC.Get<IModificationManager>().IsLocked = true;
            DesignerBoxItem.Width = 100;
            DesignerBoxItem.Height = 50;
            Caliburn.Micro.IoC.Get<IModificationManager>().IsLocked = false;
        }

        /// <summary>
        /// Only stores the reference and does nothing else with the master. It must be called
        /// before the view loads for the default sizing to be skipped.
        /// </summary>
        public void SetMasterTool(GenericTool genericTool)
        {
            MasterGenericTool = genericTool;
        }

        /// <summary>
        /// IsTrasparent and IsHorizontalAlign are not listed, but their setters change ColorValue
        /// and HorizontalAlign, which are listed.
        /// </summary>
        protected override bool HandleSystemModification(string propertyName)
        {
            return (base.HandleSystemModification(propertyName) ||
                    propertyName.Equals("AssignedGroup") ||
                    propertyName.Equals("HorizontalAlign") ||
                    propertyName.Equals("ColorValue") ||
                    propertyName.Equals("IsHidden") ||
                    propertyName.Equals("OpacityValue") ||
                    propertyName.Equals("ForeColorValue") ||
                    propertyName.Equals("IntValue") ||
                    propertyName.Equals("FontFamily") ||
                    propertyName.Equals("Text") ||
                    propertyName.Equals("BoolValue"));
        }

        public override OwElementDto GetElementDto()
        {
            var elementDto = base.GetElementDto();
            //Static data
            elementDto.Properties.Add("Text", Text);
            elementDto.Properties.Add("FontSize", IntValue);
            elementDto.Properties.Add("FontFamily", FontFamily.ToString());
            // Sends the font family's line spacing, which lets the web client match the line
            // height.
            elementDto.Properties.Add("LineSpacing", FontFamily.LineSpacing);
            // Same alpha stripping as Background, so opaque black goes out as #000000.
            elementDto.Properties.Add("FontColor", ForeColorValue.Color.ToString().Replace("#FF", "#"));
            elementDto.Properties.Add("Background", ColorValue.Color.ToString().Replace("#FF", "#"));
            // A transparent note always sends opacity 0, whatever OpacityValue is.
            elementDto.Properties.Add("Opacity", IsTrasparent ? 0 : OpacityValue);
            elementDto.Properties.Add("Border", BoolValue);
            // Sends only whether the text is centered, because other alignments collapse to false.
            elementDto.Properties.Add("AlignCenter", IsHorizontalAlign);
            // A standalone note always reports as visible. Only a slave note reports its hidden
            // state.
            elementDto.Properties.Add("IsVisible", MasterGenericTool == null || !IsHidden);

            return elementDto;
        }

        /// <summary>
        /// Colors are saved as #AARRGGBB strings and the font family by its ToString name. Numbers
        /// and flags are boxed as double, int or bool, and SetStatus unboxes them with exactly
        /// those types.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation = default(StatusOperation))
        {
            var baseStatus = base.GetStatus(operation);
            baseStatus.Registry["Text"] = Text;
            baseStatus.Registry["Max"] = Max;
            baseStatus.Registry["Min"] = Min;
            baseStatus.Registry["OpacityValue"] = OpacityValue;
            baseStatus.Registry["IntValue"] = IntValue;
            baseStatus.Registry["ColorValue"] = ColorValue.Color.ToString();
            baseStatus.Registry["ForeColorValue"] = ForeColorValue.Color.ToString();
            baseStatus.Registry["FontFamily"] = FontFamily.ToString();
            baseStatus.Registry["BoolValue"] = BoolValue;
            // If the view is not loaded yet, this saves the deferred requested value, or false
            // when none was requested.
            baseStatus.Registry["IsHidden"] = IsHidden;
            baseStatus.Registry["IsHorizontalAlign"] = IsHorizontalAlign;
            return baseStatus;
        }

        /// <summary>
        /// Every key is optional, and a missing key leaves the current value as it is. Keys are
        /// applied in order, but the two colors are assigned later on the UI thread.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = default(StatusOperation))
        {
            base.SetStatus(status, operation);
            var converter = new BrushConverter();
            if (status.Registry.ContainsKey("Text"))
            {
                // ToString is called on the stored object, so a null stored under "Text" throws
                // here.
                Text = status.Registry["Text"].ToString();
            }
            if (status.Registry.ContainsKey("Max"))
            {
                // The unboxing casts need the exact stored type, double here and int or bool
                // below. A different numeric type throws.
                Max = (double)status.Registry["Max"];
            }
            if (status.Registry.ContainsKey("Min"))
            {
                Min = (double)status.Registry["Min"];
            }
            if (status.Registry.ContainsKey("OpacityValue"))
            {
                OpacityValue = (double)status.Registry["OpacityValue"];
            }
            if (status.Registry.ContainsKey("ColorValue"))
            {
                var colorString = status.Registry["ColorValue"].ToString();
                Caliburn.Micro.Execute.OnUIThread(() =>
                {
                    ColorValue = (SolidColorBrush)converter.ConvertFromString(colorString);
                });
            }
            if (status.Registry.ContainsKey("BoolValue"))
            {
                BoolValue = (bool)status.Registry["BoolValue"];
            }
            if (status.Registry.ContainsKey("ForeColorValue"))
            {
                var forColor = status.Registry["ForeColorValue"].ToString();
                // As with the background, this brush is built and assigned on the UI thread.
                // GetElementDto called right after SetStatus may therefore still see the previous
                // color.
                Caliburn.Micro.Execute.OnUIThread(() =>
                {
                    ForeColorValue = (SolidColorBrush)converter.ConvertFromString(forColor);
                });
            }
            if (status.Registry.ContainsKey("FontFamily"))
            {
                var fontString = status.Registry["FontFamily"].ToString();

                // Fonts are matched by exact, case-sensitive name. A font missing on this machine
                // falls back to the first installed family.
                var font = Fonts.SystemFontFamilies.SingleOrDefault(
                    s => s.ToString().Equals(fontString));

                // A saved name that is not installed here, for example after moving to another
                // machine, silently becomes the first system font.
                FontFamily = font ?? Fonts.SystemFontFamilies.First();
            }
            if (status.Registry.ContainsKey("IntValue"))
            {
                IntValue = (int)status.Registry["IntValue"];
            }
            if (status.Registry.ContainsKey("IsHidden"))
            {
                // If the view is not loaded yet, this is deferred until DesignerBoxItemLoaded.
                IsHidden = (bool)status.Registry["IsHidden"];
            }
            if (status.Registry.ContainsKey("IsHorizontalAlign"))
            {
                // Goes through IsHorizontalAlign, so only Center or Left can be restored.
                IsHorizontalAlign = (bool)status.Registry["IsHorizontalAlign"];
            }
        }
        public override bool SetValueFromWeb(object value)
        {
            // A note has no value that the web client can set.
            return false;
        }
    }
}

/*
 * Property-panel view models, each exported through MEF, that edit one shared attribute of the
 * tools in `SelectedTools`: text, font family, font size, foreground brush, image, or maximum
 * value. `Setup` reads the attribute from every selected tool. When the values agree, it shows the
 * panel at full opacity and loads the common value; otherwise it shows the panel at 0.3 opacity as
 * a mixed-value hint. The property setters store the value, copy it to each selected tool whose
 * value differs, and raise change notification. The maximum editor also subscribes to the tools'
 * `PropertyChanged`, so edits made on a tool flow back into the panel and on to the other selected
 * tools.
 */
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using System.Windows.Media;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{
    [Export]
    public class HaveDescriptionToolProperties : GenericToolProperties,
        DalroVio.Audio.Extensions.OperatorView.Views.Marker.IConfigure<DalroVio.Audio.Extensions.OperatorView.Views.Marker.IHaveDescription>
    {
        #region Fields

        private string m_description;

        private double m_opacityValue;

        #endregion

        #region Properties

        public System.Collections.Generic.IEnumerable<DalroVio.Audio.Extensions.OperatorView.Views.Marker.IHaveDescription> Tools
        {
            get
            {
                // The projection is lazy and is rebuilt on every access, so it always follows the
                // current `SelectedTools`. A selected tool that does not implement
                // `IHaveDescription` throws `InvalidCastException` only when the sequence is
                // enumerated.
                return SelectedTools.Select(s => (IHaveDescription)s);
            }
        }

        public string Text {
            get { return m_description; }
            set
            {
                m_description = value;
                // Tools that already hold the value are skipped, which avoids raising their own
                // change notifications for no change.
                Tools.ForEach(f =>
                {
                    if (f.Text != value)
                    {
                        f.Text = value;
                    }
                });

                // Any explicit value makes the selection uniform again, so the mixed-value dimming
                // is lifted.
                this.OpacityValue = 1.0;
                
                NotifyOfPropertyChange(() => Text);
            }
        }

        public double OpacityValue
        {
            get { return m_opacityValue; }
            set
            {
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }

        #endregion

        #region Methods
        public override void Setup()
        {
            // For example, texts "A", "A", "B" do not agree, so the panel dims to 0.3 and its
            // `Text` keeps whatever it held before.
            var isOpacitySelected = Tools.Select(s => s.Text).AllTheSame();
            OpacityValue = isOpacitySelected ? 1.0 : 0.3;
            
            // `First` needs at least one selected tool. Assigning through the setter also writes
            // back to the tools, but each tool already equals the value and is skipped.
            if(isOpacitySelected)
                Text = Tools.First().Text;
        }
        #endregion

    }

    [Export]
    public class HaveFontFamilyToolProperties : GenericToolProperties,
       DalroVio.Audio.Extensions.OperatorView.Views.Marker.IConfigure<IHavefontFamily>
    {
        #region Fields

        private FontFamily m_fontFamily;

        private double m_opacityValue;
       
        #endregion

        #region Properties

        public System.Collections.Generic.IEnumerable<IHavefontFamily> Tools
        {
            get
            {
                return SelectedTools.Select(s => (IHavefontFamily)s);
            }
        }

        public FontFamily FontFamily
        {
            get { return m_fontFamily; }
            set
            {
                m_fontFamily = value;
                Tools.ForEach(f =>
                {
                    // `object.Equals` handles a null on either side without throwing before it
                    // compares the font families.
                    if (!object.Equals(value, f.FontFamily))
                    {
                        f.FontFamily = value;
                    }
                });

                OpacityValue = 1.0;

                NotifyOfPropertyChange(() => FontFamily);
            }
        }

        public double OpacityValue
        {
            get { return m_opacityValue; }
            set
            {
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }

        #endregion

        #region Methods
        public override void Setup()
        {
            var isOpacitySelected = Tools.Select(s => s.FontFamily).AllTheSame();
            OpacityValue = isOpacitySelected ? 1.0 : 0.3;

            if (isOpacitySelected)
                FontFamily = Tools.First().FontFamily;
        }
        #endregion
    }

    [Export]
    public class HaveFontSizeToolProperties : GenericToolProperties,
        DalroVio.Audio.Extensions.OperatorView.Views.Marker.IConfigure<IHaveFontSizeProperty>
    {
        #region Fields

        private int m_intValue;

        /// <summary>
        /// Label text for the editor, filled in `Setup` from the localization table rather than
        /// derived from the font size.
        /// </summary>
        private string m_intValueText;

        private double m_opacityValue;

        #endregion

        #region Properties

        public System.Collections.Generic.IEnumerable<IHaveFontSizeProperty> Tools
        {
            get
            {
                return SelectedTools.Select(s => (IHaveFontSizeProperty)s);
            }
        }

        public int IntValue {
            get { return m_intValue; }
            set
            {
                m_intValue = value;
                Tools.ForEach(f =>
                {
                    if (f.IntValue != value)
                    {
                        f.IntValue = value;
                    }
                });

                this.OpacityValue = 1.0;

                NotifyOfPropertyChange(() => IntValue);
            }
        }

        public string IntValueText {
            get { return m_intValueText; }
            set
            {
                // Returning early on an unchanged string keeps repeated `Setup` calls from raising
                // redundant notifications.
                if (value == m_intValueText) return;
                m_intValueText = value;
                NotifyOfPropertyChange(() => IntValueText);
            }
        }

        public double OpacityValue
        {
            get { return m_opacityValue; }
            set
            {
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }

        #endregion

        #region Methods
        public override void Setup()
        {
            var isOpacitySelected = Tools.Select(s => s.IntValue).AllTheSame();
            OpacityValue = isOpacitySelected ? 1.0 : 0.3;

            if (isOpacitySelected)
                IntValue = Tools.First().IntValue;

            // This runs whether or not the sizes agree, so the label is set even when the
            // selection is mixed.
            IntValueText = Localization.LocalizationTable.PROPERTIES_FontSize;
        }
        #endregion
    }

    [Export]
    public class HaveForeGroundColorToolProperties : GenericToolProperties,
       DalroVio.Audio.Extensions.OperatorView.Views.Marker.IConfigure<IHaveForegroundColor>
    {
        #region Fields

        private SolidColorBrush m_colorValue;

        private double m_opacityValue;

        #endregion

        #region Properties

        public System.Collections.Generic.IEnumerable<IHaveForegroundColor> Tools
        {
            get
            {
                return SelectedTools.Select(s => (IHaveForegroundColor)s);
            }
        }

        public SolidColorBrush ColorValue
        {
            get { return m_colorValue; }
            set
            {
                m_colorValue = value;
                Tools.ForEach(f =>
                {
                    // Brushes are compared with `object.Equals` here, whereas `Setup` compares
                    // their string forms.
                    if (!object.Equals(value, f.ForeColorValue))
                    {
                        f.ForeColorValue = value;
                    }
                });

                NotifyOfPropertyChange(() => ColorValue);
            }
        }

        public double OpacityValue
        {
            get { return m_opacityValue; }
            set
            {
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }

        #endregion

        #region Methods
        public override void Setup()
        {
            // Comparing the `ToString` output lets two distinct brush instances that print the
            // same colour count as agreeing.
            var isOpacitySelected = Tools.Select(s => s.ForeColorValue.ToString()).AllTheSame();
            OpacityValue = isOpacitySelected ? 1.0 : 0.3;

            if (isOpacitySelected)
                ColorValue = Tools.First().ForeColorValue;
        }
        #endregion
    }

    [Export]
    public class HaveListDefaultImagesToolProperties : GenericToolProperties,
        DalroVio.Audio.Extensions.OperatorView.Views.Marker.IConfigure<DalroVio.Audio.Extensions.OperatorView.Views.Marker.IHaveListOfDefaultImages>
    {
        #region Fields

        /// <summary>
        /// Holds the predefined images offered for selection. `Setup` replaces it with a fresh
        /// `BindableCollection` each time it runs.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<DefaultImageItem> _defaultUri;

        private string m_imageUri;

        private double m_opacityValue;

        /// <summary>
        /// The chosen predefined image. It is null when the tools show a custom file path or when
        /// nothing is chosen.
        /// </summary>
        private DefaultImageItem m_selectedItem;

        #endregion

        #region Properties

        public System.Collections.Generic.IEnumerable<DalroVio.Audio.Extensions.OperatorView.Views.Marker.IHaveListOfDefaultImages> AssegnableTools
        {
            get
            {
                return SelectedTools.Select(s => (IHaveListOfDefaultImages)s);
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<DefaultImageItem> DefaultUris {
            get { return _defaultUri; }
            set
            {
                _defaultUri = value;
                NotifyOfPropertyChange(() => DefaultUris);
            }
        }

        public DefaultImageItem SelectedItem {
            get { return m_selectedItem; }
            set
            {
                // The early return stops the push to the tools and the `ImageUri` clearing from
                // rerunning when the same item is reassigned.
                if (SelectedItem == value) return;
                m_selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);

                AssegnableTools.ForEach(f =>
                {
                    if (f.SelectedDefaultImage != value)
                    {
                        f.SelectedDefaultImage = value;
                    }
                });

                // Choosing a predefined image blanks the custom path box. Because the `ImageUri`
                // setter ignores empty strings, this does not clear the tools' own `ImageUri`.
                if (value != null)
                {
                    ImageUri = "";
                }
            }
        }

        public string ImageUri {
            get { return m_imageUri; }
            set
            {
                m_imageUri = value;
                AssegnableTools.ForEach(f =>
                {
                    // Only a non-empty path reaches the tools, and only tools with no URI or with
                    // a different absolute URI are rewritten. `new Uri` throws
                    // `UriFormatException` for a string that is not an absolute URI or rooted
                    // path.
                    if (!string.IsNullOrEmpty(value) &&
                        (f.ImageUri == null || !string.Equals(f.ImageUri.AbsoluteUri, value)))
                    {
                        f.ImageUri = new Uri(value);
                    }
                });


                NotifyOfPropertyChange(() => ImageUri);
            }
        }

        public double OpacityValue
        {
            get { return m_opacityValue; }
            set
            {
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }

        #endregion

        #region Methods

        public void AddImage()
        {
            var fileDialog = Caliburn.Micro.IoC.Get<DalroVio.MVVM.ShowSelectPathDialog>()
                .Invoke(new DalroVio.MVVM.SelectPathDialog.SelectPathDialogOptions(DalroVio.MVVM.SelectPathDialog.SelectPathDialogMode.OpenFile)
                {
                    Filter = "JPG Files (*.jpg)|*.jpg|PNG Files (*.png)|*.png|Images Files|*.jpg;*.png"
                });

            //If user didn't cancel update it
            if (fileDialog.WasCanceled == false)
            {
                // The path is pushed first, then the predefined choice is cleared. Setting
                // `SelectedItem` to null writes null to each tool's `SelectedDefaultImage` but
                // leaves `ImageUri` as set, because only a non-null item clears it.
                ImageUri = fileDialog.SelectedPath;
                SelectedItem = null;
            }
        }

        public override void Setup()
        {
            // Agreement is checked on the tools' `Uri` objects, while the later matching against
            // predefined images uses `AbsoluteUri` strings.
            var isOpacitySelected = AssegnableTools.Select(s => s.ImageUri).AllTheSame();
            OpacityValue = isOpacitySelected ? 1.0 : 0.3;

            //bitmap
            DefaultUris = new Caliburn.Micro.BindableCollection<DefaultImageItem>(Caliburn.Micro.IoC.Get<DefaultImagesHandler>().ImageItems);

               // A tool with no URI yields an empty string, so the path box shows blank rather
               // than null.
               if(isOpacitySelected)
                    ImageUri = AssegnableTools.First().ImageUri?.AbsoluteUri ?? string.Empty;

            // When the images differ, `ImageUri` keeps the value it held before, and that value is
            // what gets matched here.
            bool containsPredefinedImage =
                DefaultUris.Select(s => s.FileUri.AbsoluteUri).Contains(ImageUri);


            // `Single` throws if two predefined images share the same absolute URI. After the
            // match, the path box is cleared so only the list selection shows the image.
            if (containsPredefinedImage)
            {
                //select the element
                SelectedItem = DefaultUris.Single(s => s.FileUri.AbsoluteUri == ImageUri);
                ImageUri = string.Empty;
            }
            else
            {
                // The field is written directly instead of through the setter, so the tools'
                // `SelectedDefaultImage` values are not overwritten with null; only the view is
                // told to refresh.
                m_selectedItem = null;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }
        #endregion
    }


    /// <summary>
    /// A predefined image entry. `FileUri.AbsoluteUri` is the key the image editor uses to match a
    /// tool's image to an entry, and `Image` is the loaded bitmap for display.
    /// </summary>
    public class DefaultImageItem
    {
        public System.Windows.Media.Imaging.BitmapImage Image { get; set; }
        /// <summary>
        /// Just the file name
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The complete file location
        /// </summary>
        public Uri FileUri { get; set; }
    }


    [Export]
    public class HaveMaximumToolProperties : GenericToolProperties,
        DalroVio.Audio.Extensions.OperatorView.Views.Marker.IConfigure<DalroVio.Audio.Extensions.OperatorView.Views.Marker.IHaveMaximumProperty>
    {
        #region Fields

        private double m_maximum;

        private double m_maxLimit;

        private double m_minLimit;

        private double m_opacityValue;

        /// <summary>
        /// The exact tool objects whose `PropertyChanged` this instance subscribed to. They are
        /// kept as a materialized list so that the next `Setup` can unsubscribe the same objects
        /// after the selection has changed.
        /// </summary>
        private IEnumerable<System.ComponentModel.INotifyPropertyChanged> m_tool;
        #endregion

        #region Properties

        public System.Collections.Generic.IEnumerable<DalroVio.Audio.Extensions.OperatorView.Views.Marker.IHaveMaximumProperty> Tool
        {
            get
            {
                return SelectedTools.Select(s => (IHaveMaximumProperty)s);
            }
        }

        /// <summary>
        /// Clamps to the tightest range shared by all selected widgets. The lower bound takes the
        /// largest value and the upper bound the smallest, so with ranges 0..100 and 10..50 the
        /// result lies between 10 and 50. Min and Max throw on an empty selection.
        /// </summary>
        public double Maximum
        {
            get { return m_maximum; }
            set
            {
                //Outside limits
                if (value < Tool.Max(m => m.AllowedMaxRange.LowerBound))
                {
                    value = Tool.Max(m => m.AllowedMaxRange.LowerBound);
                }
                if (value > Tool.Min(m => m.AllowedMaxRange.UpperBound))
                {
                    value = Tool.Min(m => m.AllowedMaxRange.UpperBound);
                }

                // For example, a value of 80 with shared ranges of 0..100 and 10..50 is lowered to
                // 50 before it is stored and pushed.
                m_maximum = value;
                Tool.ForEach(f =>
                {
                    // The 0.001 tolerance avoids a write-back loop. Writing `f.Maximum` can raise
                    // the tool's `PropertyChanged`, which reenters this setter through
                    // `OnPropertyChanged`; once every tool is within tolerance, nothing is written
                    // and the loop ends.
                    if (Math.Abs(f.Maximum - value) > 0.001)
                    {
                        f.Maximum = value;
                    }
                });

                OpacityValue = 1.0;

                NotifyOfPropertyChange(() => Maximum);
            }
        }

        public double MaxLimit
        {
            get { return m_maxLimit; }
            set
            {
                // `double.Equals` treats NaN as equal to NaN, so repeated NaN assignments do not
                // renotify either.
                if (value.Equals(m_maxLimit)) return;
                m_maxLimit = value;
                NotifyOfPropertyChange(() => MaxLimit);
            }
        }

        public double MinLimit
        {
            get { return m_minLimit; }
            set
            {
                if (value.Equals(m_minLimit)) return;
                m_minLimit = value;
                NotifyOfPropertyChange(() => MinLimit);
            }
        }

        public double OpacityValue
        {
            get { return m_opacityValue; }
            set
            {
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }

      

        #endregion

        #region Methods

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A maximum changed on one tool is routed through the clamping setter, which copies it
            // to every other selected tool and resets opacity to 1.0.
            if (e.PropertyName == "Maximum")
            {
                Maximum = ((IHaveMaximumProperty)sender).Maximum;
            }
           
            // The displayed limits follow only the tool that raised the event. They are not
            // recomputed across the whole selection the way the setter's clamping is.
            if (e.PropertyName == "AllowedMaxRange")
            {
                MaxLimit = ((IHaveMaximumProperty)sender).AllowedMaxRange.UpperBound; ;
                MinLimit = ((IHaveMaximumProperty)sender).AllowedMaxRange.LowerBound; ;
            }
        }

        public override void Setup()
        {
            // Handlers from the previous selection are detached first, so a tool that is still
            // selected does not receive a second subscription and tools that are no longer
            // selected stop feeding this panel.
            if (m_tool != null)
            {
                m_tool.ForEach(f =>
                {
                    f.PropertyChanged -= OnPropertyChanged;
                });
            }

            // `ToList` freezes the current selection. Without it, the stored lazy sequence would
            // reevaluate `SelectedTools` later and unsubscribe a different set of objects.
            m_tool = Tool.Select(s => (System.ComponentModel.INotifyPropertyChanged)s).ToList();
            m_tool.ForEach(f =>
            {
                f.PropertyChanged += OnPropertyChanged;
            });

            var isOpacitySelected = Tool.Select(s => s.Maximum).AllTheSame();
            OpacityValue = isOpacitySelected ? 1.0 : 0.3;

            // The limits are taken from the first tool only, and only when all maxima agree; with
            // a mixed selection, `MaxLimit` and `MinLimit` keep their earlier values.
            if (isOpacitySelected)
            {
                // Assigning through the setter clamps the first tool's maximum to the shared range
                // of all selected tools before it is written back.
                Maximum = Tool.First().Maximum;
                MaxLimit = Tool.First().AllowedMaxRange.UpperBound;
                MinLimit = Tool.First().AllowedMaxRange.LowerBound;
            }
        }

        #endregion

    }
   
}

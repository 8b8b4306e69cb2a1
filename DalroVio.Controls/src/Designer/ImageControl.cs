/*
 * Defines a designer image control that lets the user pick an image file, copies it to a unique
 * temp path and shows it through the Source property. Choosing a file through the Load command
 * runs a path dialog, resizes the parent DesignerBoxItem to suit the image, then assigns Source.
 * Changing Source later repeats the resize, but only when HideControls is true and the file
 * exists. On the first arrange that finds a DesignerBoxItem ancestor, the template's options grid
 * gets its Visibility bound to mouse-over, the item's lock state and HideControls. LayoutId
 * identifies each instance and starts as a fresh Guid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DalroVio.Controls.Layout;
using System.IO;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Windows;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.MVVM;
using SelectPathDialog = DalroVio.MVVM.SelectPathDialog;
using File = System.IO.File;
using Path = System.IO.Path;

namespace DalroVio.Controls.Designer
{
    public class ImageControl : Control, IHaveLayoutId
    {
        public const string DEFAULT_SOURCE = "cannot be empty or null";

        /// <summary>
        /// Shared by all instances: the first Load that finds this directory opens the dialog
        /// there, and the field is then nulled, so later dialogs from any instance get no initial
        /// directory.
        /// </summary>
        private static string m_DefaultDirectory = Path.Combine("SampleData", "Images");

        /// <summary>
        /// Routed command bound in the constructor to LoadImage_Executed, which opens the file
        /// picker.
        /// </summary>
        public static readonly RoutedCommand Load;

        public static readonly DependencyProperty SourceProperty;
        public static readonly DependencyProperty ImageOpacityProperty;
        public static readonly DependencyProperty MaxSizeSelfManagedProperty;
        public static readonly DependencyProperty HideControlsProperty;

        /// <summary>
        /// Set only once the options-grid visibility binding exists, so ArrangeOverride builds it
        /// at most once per instance.
        /// </summary>
        private bool m_visibilityBindingSet = false;

        static ImageControl()
        {
            Load = new RoutedCommand("Load", typeof(ImageControl));

            // A change of Source calls OnSourceChanged, which may resize the enclosing
            // DesignerBoxItem.
            SourceProperty = DependencyProperty.Register("Source", typeof(string), typeof(ImageControl), new FrameworkPropertyMetadata(DEFAULT_SOURCE, OnSourceChanged));
            ImageOpacityProperty = DependencyProperty.Register("ImageOpacity", typeof(double), typeof(ImageControl), new FrameworkPropertyMetadata(1.0));
            // When true, the box takes the image's own size; when false, the box's current size is
            // used as a bound for the image.
            MaxSizeSelfManagedProperty = DependencyProperty.Register("MaxSizeSelfManaged", typeof(bool), typeof(ImageControl), new FrameworkPropertyMetadata(true));
            HideControlsProperty = DependencyProperty.Register("HideControls", typeof(bool), typeof(ImageControl), new FrameworkPropertyMetadata(false));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageControl), new FrameworkPropertyMetadata(typeof(ImageControl)));
        }
        


        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            String sourcePath = e.NewValue as String;
            if (String.IsNullOrWhiteSpace(sourcePath))
            {
                // abort. Can't do anything on null path
                return;
            }

            ImageControl self = d as ImageControl;
            // The resize runs only when controls are hidden and the path points to an existing
            // file; otherwise the box keeps its size.
            if (self == null || ! self.HideControls || ! File.Exists(sourcePath))
            {
                // abort
                return;
            }

            self.fixImageSize(sourcePath);
        }

        public String Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public double ImageOpacity
        {
            get => (double)GetValue(ImageOpacityProperty);
            set => SetValue(ImageOpacityProperty, value);
        }

        public bool MaxSizeSelfManaged
        {
            get => (bool)GetValue(MaxSizeSelfManagedProperty);
            set => SetValue(MaxSizeSelfManagedProperty, value);
        }

        public bool HideControls
        {
            get => (bool)GetValue(HideControlsProperty);
            set => SetValue(HideControlsProperty, value);
        }


        public ImageControl()
        {
            CommandBindings.Add(new CommandBinding(Load, LoadImage_Executed, LoadImage_Enabled));
            LayoutId = Guid.NewGuid();
        }

        /// <summary>
        /// Runs the base arrange first and returns its size unchanged; the extra work only wires a
        /// binding.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            Size size = base.ArrangeOverride(arrangeBounds);

            if (m_visibilityBindingSet)
                return size;

            Grid root;
            // The template must contain a Grid named PART_ImageOptions, or every arrange before
            // the binding is set throws.
            if (!(this.Template.FindName("PART_ImageOptions", this) is Grid))
                throw new Exception("Cannot find PART_ImageOptions.");
            else
                root = (this.Template.FindName("PART_ImageOptions", this) as Grid);


            DesignerBoxItem designerBoxItem = Windows.VisualTreeHelper.FindParent<DesignerBoxItem>(this);
            // Without a DesignerBoxItem ancestor the flag stays false, so the next arrange tries
            // again, for example after the control is placed in a box.
            if (designerBoxItem == null)
            {
                return size;
            }

            // Removes the control's current Visibility property and sets a binding with its parent DesignerBoxItem.
            root.ClearValue(VisibilityProperty);

            MultiBinding visibilityMultiBinding = new MultiBinding()
            {
                Mode = BindingMode.OneWay,
                Converter = ImageVisibilityMultiConverter.Default
            };

            visibilityMultiBinding.Bindings.Add(new Binding { Path = new PropertyPath("(0)", IsMouseOverProperty), Source = this, Mode = BindingMode.OneWay });
            visibilityMultiBinding.Bindings.Add(new Binding { Path = new PropertyPath("(0)", DesignerBoxItem.IsLockedProperty), Source = designerBoxItem, Mode = BindingMode.OneWay });
            visibilityMultiBinding.Bindings.Add(new Binding { Path = new PropertyPath("(0)", HideControlsProperty), Source = this, Mode = BindingMode.OneWay });

            // The converter makes the grid visible only while the pointer is over the control, the
            // item is unlocked and HideControls is false.
            root.SetBinding(VisibilityProperty, visibilityMultiBinding);

            m_visibilityBindingSet = true;
            return size;
        }

        /// <summary>
        /// Loads the bitmap to read its size and applies it to the parent DesignerBoxItem; a load
        /// failure is logged as a warning and the box is left unchanged.
        /// </summary>
        private void fixImageSize(String path)
        {
            BitmapImage image;
            try
            {
                image = new BitmapImage(new Uri(path));
            }
            catch (Exception e)
            {
                e.LogAsWarning("Error while loading image from path '" + path + "'");
                return;
            }

            DesignerBoxItem designerBoxItem = Windows.VisualTreeHelper.FindParent<DesignerBoxItem>(this);
            if (designerBoxItem == null)
            {
                return;
            }

            if (MaxSizeSelfManaged)
            {
                // BitmapImage Width and Height are in device-independent units, so a high-DPI file
                // can give a box smaller than its pixel count.
                designerBoxItem.Width = image.Width;
                designerBoxItem.Height = image.Height;
            }
            else
            {
                double height = designerBoxItem.Height;
                double width = designerBoxItem.Width;

                // Scales the image to the box width first, then, if still too tall, shrinks to the
                // box height. Example: image 400x800 in a 200x200 box gives ratio 2 and height
                // 400; 400 > 200 gives ratio 2, width 100 and height 200, so the box becomes
                // 100x200.
                if (image.Width > width)
                {
                    double ratio = image.Width / width;
                    height = image.Height / ratio;
                }
                if (height > designerBoxItem.Height)
                {
                    double ratio = height / designerBoxItem.Height;
                    width = width / ratio;
                    height = designerBoxItem.Height;
                }



                designerBoxItem.Width = width;
                designerBoxItem.Height = height;
            }
        }

        private void LoadImage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            String initialDirectory = null;
            // The directory check is relative to the process's current directory.
            if (!String.IsNullOrEmpty(m_DefaultDirectory) && System.IO.Directory.Exists(m_DefaultDirectory))
            {
                initialDirectory = m_DefaultDirectory;

                m_DefaultDirectory = null;
            }

            SelectPathDialog.SelectedPathDialogResult result = Caliburn.Micro.IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialog.SelectPathDialogOptions(SelectPathDialog.SelectPathDialogMode.OpenFile) { InitialDirectory = initialDirectory, Filter = "Images (*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG|All files (*.*)|*.*", Title = "Select an Image" });

            if (!result.WasCanceled)
            {
                // The chosen file is copied so Source points at a temp copy the control owns; a
                // copy failure is outside the try and leaves the handler with an exception.
                string pathToPersist = TempManager.GetUniqueTempFileName(".tmp");

                File.Copy(result.SelectedPath, pathToPersist, overwrite: true);

                try
                {
                    // Any exception from resizing is swallowed so Source is still set in finally.
                    // Setting Source then calls OnSourceChanged, which resizes again when
                    // HideControls is true.
                    this.fixImageSize(pathToPersist);
                }
                catch (Exception)
                {
                    // nothing to do in this case. Image will be resized to its default size
                }
                finally
                {
                    this.Source = pathToPersist;
                }
            }

            // Marked handled even when the dialog is canceled, so the command does not route
            // further.
            e.Handled = true;
        }

        private void LoadImage_Enabled(object sender, CanExecuteRoutedEventArgs e)
        {
            // Load is always available; no state disables it.
            e.CanExecute = true;
        }

        #region IHaveLayoutId members

        /// <inheritdoc />
        public Guid LayoutId { get; private set; }

        /// <inheritdoc />
        public void SetLayoutId(Guid layoutId)
        {
            LayoutId = layoutId;
        }

        #endregion

        #region IValueConverter

        /// <summary>
        /// Combines three booleans, in order mouse-over, locked and hidden, into a Visibility for
        /// the options grid. The nested Instancer class holds the single shared instance returned
        /// by Default.
        /// </summary>
        private class ImageVisibilityMultiConverter : IMultiValueConverter
        {
            public static ImageVisibilityMultiConverter Default => Instancer._Instance;

            private static class Instancer
            {
                internal static readonly ImageVisibilityMultiConverter _Instance = new ImageVisibilityMultiConverter();
            }

            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // A null or empty array yields UnsetValue, so the binding falls back to the
                // property's other value sources.
                if (values == null || values.Length == 0)
                    return DependencyProperty.UnsetValue;

                bool isMouseOver = (bool)values[0];
                bool isItemLocked = (bool)values[1];
                bool isControlHidden = (bool)values[2];

                return isMouseOver == true && (isItemLocked == false && isControlHidden == false) ? Visibility.Visible : Visibility.Collapsed;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                // The binding is OneWay, so conversion back is never requested.
                throw new NotSupportedException();
            }
        }

#endregion
    }
}

/*
 * Maps a WPF MessageBoxImage value to one of nine shared, static ImageSource icons for use in XAML
 * bindings. The static constructor fills those icons once per process by one of three paths.
 * Running under XPF, it converts system icons through DalroVio helpers. On Windows, it uses native
 * icon handles. When neither path produces icons, it draws white vector glyphs on coloured shapes.
 * Convert then picks a field by enum value, ConvertBack always throws, and Default exposes one
 * shared instance.
 */
using DalroVio.Windows.Converters;
using DalroVio.Windows.Extensions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Armonia.UI.Views.MessageBox.Converters
{
    /// <summary>
    /// Tells WPF tooling that this converter turns MessageBoxImage into ImageSource; the attribute
    /// itself changes no conversion.
    /// </summary>
    [ValueConversion(typeof(System.Windows.MessageBoxImage), typeof(System.Windows.Media.ImageSource))]
    public class MessageBoxImageToImageSourceConverter : System.Windows.Data.IValueConverter
    {
        #region Public Static Fields

        /// <summary>
        /// Assigned only in the static constructor; every path there gives all nine a value, and
        /// Convert hands these same shared objects to each caller.
        /// </summary>
        public static readonly System.Windows.Media.ImageSource Asterisk;
        public static readonly System.Windows.Media.ImageSource Error;
        public static readonly System.Windows.Media.ImageSource Hand;
        public static readonly System.Windows.Media.ImageSource Stop;
        public static readonly System.Windows.Media.ImageSource Exclamation;
        public static readonly System.Windows.Media.ImageSource Information;
        public static readonly System.Windows.Media.ImageSource Question;
        public static readonly System.Windows.Media.ImageSource Warning;
        public static readonly System.Windows.Media.ImageSource Application;

        #endregion Public Static Fields

        #region Other

        /// <summary>
        /// Shared instance for XAML or code, held by the nested Instancer class; reading it runs
        /// the outer static constructor first, so the icons already exist.
        /// </summary>
        public static MessageBoxImageToImageSourceConverter Default => Instancer._Instance;

        #endregion Other

        #region Constructors

        /// <summary>
        /// Runs once before first use of the type. isIconsCreated records whether a bitmap path
        /// succeeded. When it stays false, the vector branch assigns every field, which also
        /// replaces any fields left half-assigned by a failed XPF attempt.
        /// </summary>
        static MessageBoxImageToImageSourceConverter()
        {
            // Parses a hex colour string into a frozen brush; if ConvertFromString yields null,
            // the brush falls back to Transparent, and freezing lets one brush be reused across
            // threads.
            System.Windows.Media.SolidColorBrush Brush(string hex)
            {
                var x = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color?)System.Windows.Media.ColorConverter.ConvertFromString(hex) ?? System.Windows.Media.Colors.Transparent);
                if (x.CanFreeze)
                {
                    x.Freeze();
                }
                return x;
            }

            var isIconsCreated = false;
            // Under XPF, the icons come from System.Drawing icons rendered to bitmaps; any
            // exception abandons this path and leaves isIconsCreated false, so the vector fallback
            // runs.
            if (DalroVio.Windows.XpfRuntime.IsRunningUnderXpf)
            {
                //Questa parte di codice verrà eseguita sempre e comunque in ambiente XPF.
                //In ogni caso se qualche estensione va problema viene catturata l'eccezione
                //e si provvede nella sezione successiva.
                try
                {
                    Asterisk = fromSystemIcon(System.Drawing.SystemIcons.Asterisk);
                    Error = fromSystemIcon(System.Drawing.SystemIcons.Error);
                    Hand = fromSystemIcon(System.Drawing.SystemIcons.Hand);
                    // Stop is built from the Error system icon here, as in the Windows branch.
                    Stop = fromSystemIcon(System.Drawing.SystemIcons.Error);
                    Exclamation = fromSystemIcon(System.Drawing.SystemIcons.Exclamation);
                    Information = fromSystemIcon(System.Drawing.SystemIcons.Information);
                    Question = fromSystemIcon(System.Drawing.SystemIcons.Question);
                    Warning = fromSystemIcon(System.Drawing.SystemIcons.Warning);
                    Application = fromSystemIcon(System.Drawing.SystemIcons.Application);
                    isIconsCreated = true;
                }
                catch (Exception)
                {
                }
            }
            else
            {
                //Windows only
                if (OperatingSystem.IsWindows())
                {
                    // Int32Rect.Empty takes the whole icon, and empty size options keep its native
                    // pixel size.
                    Asterisk = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Asterisk.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    Error = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Error.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    Hand = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Hand.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    Stop = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Error.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    Exclamation = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Exclamation.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    Information = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Information.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    Question = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Question.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    Warning = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Warning.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    Application = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Application.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    isIconsCreated = true;
                }
            }

            // HighQuality scaling smooths the bitmap icons when a layout resizes them; it is set
            // only on the bitmap results, never on the vector drawings.
            if (isIconsCreated)
            {
                RenderOptions.SetBitmapScalingMode(Asterisk, System.Windows.Media.BitmapScalingMode.HighQuality);
                RenderOptions.SetBitmapScalingMode(Error, System.Windows.Media.BitmapScalingMode.HighQuality);
                RenderOptions.SetBitmapScalingMode(Hand, System.Windows.Media.BitmapScalingMode.HighQuality);
                RenderOptions.SetBitmapScalingMode(Stop, System.Windows.Media.BitmapScalingMode.HighQuality);
                RenderOptions.SetBitmapScalingMode(Exclamation, System.Windows.Media.BitmapScalingMode.HighQuality);
                RenderOptions.SetBitmapScalingMode(Information, System.Windows.Media.BitmapScalingMode.HighQuality);
                RenderOptions.SetBitmapScalingMode(Question, System.Windows.Media.BitmapScalingMode.HighQuality);
                RenderOptions.SetBitmapScalingMode(Warning, System.Windows.Media.BitmapScalingMode.HighQuality);
                RenderOptions.SetBitmapScalingMode(Application, System.Windows.Media.BitmapScalingMode.HighQuality);
            }
            else
            {
                // Glyph and shape paths share a 32 by 32 coordinate space. The circle is centred
                // at (16,16) with radius 15, and the triangle spans from (16,2) down to y=29, so
                // each white glyph sits inside its background.
                var CROSS = System.Windows.Media.Geometry.Parse("M11.5,9 L16,13.5 L20.5,9 L23,11.5 L18.5,16 L23,20.5 L20.5,23 L16,18.5 L11.5,23 L9,20.5 L13.5,16 L9,11.5 Z");
                var EXCLAMATION = System.Windows.Media.Geometry.Parse("M14.3,11 L17.7,11 L17.1,21.5 L14.9,21.5 Z M14,25.5 A2,2 0 1 0 18,25.5 A2,2 0 1 0 14,25.5 Z");
                var INFO = System.Windows.Media.Geometry.Parse("M14,8 A2,2 0 1 0 18,8 A2,2 0 1 0 14,8 Z M14.4,12.5 L17.6,12.5 L17.6,24 L14.4,24 Z");
                var QUESTION = System.Windows.Media.Geometry.Parse("M10.5,12.5 C10.5,7 21.5,7 21.5,12.5 C21.5,17 16.7,16.8 16.7,20.5 L13.5,20.5 C13.5,14.8 18.3,15.3 18.3,12.5 C18.3,9.3 13.7,9.3 13.7,12.5 Z M14,24.5 A2,2 0 1 0 18,24.5 A2,2 0 1 0 14,24.5 Z");
                var CIRCLE = new System.Windows.Media.EllipseGeometry(new System.Windows.Point(16, 16), 15, 15);
                var TRIANGLE = System.Windows.Media.Geometry.Parse("M16,2 L30.5,29 L1.5,29 Z");
                var RED = Brush("#E81123");
                var ORANGE = Brush("#F9A825");
                var BLUE = Brush("#0078D7");

                // Only four distinct drawings are built; Hand, Stop, Warning, Information and
                // Application alias them, so those fields are reference-equal to their source
                // icons.
                Error = createVectorIcon(CIRCLE, RED, CROSS);
                Hand = Error;
                Stop = Error;
                Exclamation = createVectorIcon(TRIANGLE, ORANGE, EXCLAMATION);
                Asterisk = createVectorIcon(CIRCLE, BLUE, INFO);
                Question = createVectorIcon(CIRCLE, BLUE, QUESTION);
                Warning = Exclamation;
                Information = Asterisk;
                Application = Asterisk;
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// value must be a boxed MessageBoxImage; null or another type makes the unboxing cast
        /// throw. The enum gives Asterisk and Information the value 64, Error, Hand and Stop the
        /// value 16, and Exclamation and Warning the value 48, so the first matching branch wins.
        /// Information returns the Asterisk field, Hand and Stop return Error, and Warning returns
        /// Exclamation. For example, Stop (16) fails the Asterisk test and matches Error.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var type = (System.Windows.MessageBoxImage)value;
            if (type == System.Windows.MessageBoxImage.Asterisk)
            {
                return Asterisk;
            }
            else if (type == System.Windows.MessageBoxImage.Error)
            {
                return Error;
            }
            else if (type == System.Windows.MessageBoxImage.Hand)
            {
                return Hand;
            }
            else if (type == System.Windows.MessageBoxImage.Stop)
            {
                return Error;
            }
            else if (type == System.Windows.MessageBoxImage.Exclamation)
            {
                return Exclamation;
            }
            else if (type == System.Windows.MessageBoxImage.Information)
            {
                return Information;
            }
            else if (type == System.Windows.MessageBoxImage.Question)
            {
                return Question;
            }
            else if (type == System.Windows.MessageBoxImage.None)
            {
                return null;
            }
            else if (type == System.Windows.MessageBoxImage.Warning)
            {
                return Warning;
            }
            else
            {
                return Application;
            }
        }

        /// <summary>
        /// One-way converter: every call throws NotSupportedException naming the incoming runtime
        /// type, or "null" when value is null.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException(string.Format("Cannot convert back from {0} to {1}", value?.GetType().ToString() ?? "null", typeof(System.Windows.Media.ImageSource)));
        }

        #endregion Public Methods

        #region Private Static Methods

        /// <summary>
        /// Layers a white glyph over a filled background shape, neither with an outline pen, and
        /// freezes the resulting DrawingImage so one instance can be shared by every binding.
        /// </summary>
        private static System.Windows.Media.ImageSource createVectorIcon(System.Windows.Media.Geometry background, System.Windows.Media.Brush backgroundBrush, System.Windows.Media.Geometry glyph)
        {
            var image = new System.Windows.Media.DrawingGroup();
            image.Children.Add(new System.Windows.Media.GeometryDrawing(backgroundBrush, null, background));
            image.Children.Add(new System.Windows.Media.GeometryDrawing(System.Windows.Media.Brushes.White, null, glyph));

            var source = new System.Windows.Media.DrawingImage(image);
            if (source.CanFreeze)
            {
                source.Freeze();
            }
            return source;
        }

        /// <summary>
        /// Converts through a System.Drawing bitmap using DalroVio's ToBitmapSource extension; the
        /// using block disposes that intermediate bitmap once conversion returns.
        /// </summary>
        private static System.Windows.Media.ImageSource fromSystemIcon(System.Drawing.Icon icon)
        {
            using (var bmp = icon.ToBitmap())
            {
                return bmp.ToBitmapSource();
            }
        }

        #endregion Private Static Methods

        #region Nested Types

        /// <summary>
        /// Holds the singleton in its own nested class, created by the static field initializer
        /// there.
        /// </summary>
        private static class Instancer
        {
            #region Other

            internal static readonly MessageBoxImageToImageSourceConverter _Instance = new MessageBoxImageToImageSourceConverter();

            #endregion Other
        }

        #endregion Nested Types
    }
}

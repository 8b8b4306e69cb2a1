using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Media.Imaging;

using DalroVio.Globalization;
using DalroVio.Windows.Extensions;

namespace DalroVio.Windows.Markup.Localization;

/// <summary>
/// A <c cref="LocalizationInfo"/> to <c cref="BitmapSource"/> value converter.
/// The <c cref="BitmapSource"/> if loaded from <c cref="System.Resources.ResourceManager"/> <c cref="Bitmap"/>
/// and converted through <c cref="BitmapExtensions.ToBitmapSource(Bitmap?)"/>.
/// Used by the WML language converter to load bitmap/icons.
/// </summary>
public class KeyToLocalizedImageConverter : KeyToLocalizedResourceConverter<BitmapSource>
{
    // for thread safety and lazy instantiation
    static class Instancer
    {
        internal readonly static KeyToLocalizedImageConverter _Instance = new ();
    }
    public static KeyToLocalizedImageConverter Default => Instancer._Instance;

    protected override bool TryGetResource(string? assemblyName, string? tableName, string key, CultureInfo? localizationCulture,
        [MaybeNullWhen(false)] out BitmapSource resource)
    {
        // Looks up a Bitmap for the key in the given culture, falling back as
        // LocalizedResourceManager decides.
        if (LocalizedResourceManager.TryGetResource<Bitmap>(assemblyName, tableName, key, localizationCulture,
            out var bmp))
        {
            resource = bmp.ToBitmapSource();
            // Freezing makes the image read-only so it can be shared across threads and bindings
            // without copying.
            resource.Freeze();
            return true;
        }
        // Null is allowed on failure, matching MaybeNullWhen(false).
        resource = null;
        return false;
    }
}

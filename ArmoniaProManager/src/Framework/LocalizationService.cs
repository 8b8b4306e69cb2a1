/*
 * Exposes the localization manager's resource lookup through the exported `ILocalizationService`
 * contract, and uses the calling thread's current culture whenever a caller passes no culture.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using DalroVio.MVVM;
using DalroVio.Globalization;
using DalroVio.MVVM.Interfaces;
using DalroVio.Windows.Globalization;
using LocalizationManager = DalroVio.Windows.Globalization.LocalizationManager;
using System.Threading;

namespace ArmoniaProManager.Framework
{
    [Export(typeof(ILocalizationService))]
    public class LocalizationService : ILocalizationService
    {
        public T GetResource<T>(LocalizationSource source, string key, CultureInfo culture = null)
        {
            // Example: on a thread whose `CurrentCulture` is fr-FR, `GetResource<string>(source,
            // key)` looks the key up for fr-FR. An explicit culture argument always wins.
            return LocalizationManager.GetResource<T>(source, key, culture ?? Thread.CurrentThread.CurrentCulture);
        }

        public T GetResource<T>(TextKey key, CultureInfo culture = null)
        {
            // Same rule as above: a null culture means the calling thread's current culture.
            return LocalizationManager.GetResource<T>(key, culture ?? Thread.CurrentThread.CurrentCulture);
        }
    }
}

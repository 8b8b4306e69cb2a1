using System.ComponentModel.Composition;
using System.Globalization;
using DalroVio.MVVM;
using DalroVio.Windows.Globalization;
using System.Threading;

namespace ArmoniaProManager.Framework
{
    [Export(typeof(ILocalizationService))]
    public class LocalizationService : ILocalizationService
    {
        public T GetResource<T>(LocalizationSource source, string key, CultureInfo culture = null)
        {
            // A null culture means the calling thread's current culture, so results can differ
            // between threads with different cultures.
            return LocalizationManager.GetResource<T>(source, key, culture ?? Thread.CurrentThread.CurrentCulture);
        }
    }
}

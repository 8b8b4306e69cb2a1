namespace Armonia.Framework
{
    using System.ComponentModel.Composition;
    using System.Globalization;
    using Armonia.UI;
    using Caliburn.Micro;
    using DalroVio.MVVM;
    using DalroVio.Globalization;
    using DalroVio.MVVM.Interfaces;

    /// <summary>
    /// Allow to get the localized resource according with the current culture.
    /// </summary>
    [Export(typeof(ILocalizationService))]
    public class LocalizationService : ILocalizationService
    {
        /// <summary>
        /// Get the localized representation of the specified key identified inside the specified <see cref="LocalizationSource"/>. 
        /// </summary>
        /// <typeparam name="T">The requested type of localized resource to get.</typeparam>
        /// <param name="source">The localized resource source.</param>
        /// <param name="key">The target localization key on which perform the search.</param>
        /// <param name="culture">
        /// The specific culture for which localized resource is loaded or <c>null</c> to use the culture of the current <see cref="ICultureHost"/>.
        /// </param>
        /// <returns>A localized representation of the specified resource.</returns>
        public T GetResource<T>(LocalizationSource source, string key, CultureInfo culture = null)
        {
            // The culture host is resolved on every call, so a culture change made at runtime is
            // picked up by the next lookup.
            var cultureHost = IoC.Get<ICultureHost>();
            var hostCulture = cultureHost.Culture;
            // An explicit culture argument wins; the host culture is only the fallback when it is
            // null.
            return LocalizationManager.GetResource<T>(source, key, culture ?? hostCulture);
        }

        /// <summary>
        /// Get the localized representation of the specified <see cref="TextKey"/> using the culture of the current <see cref="ICultureHost"/>. 
        /// </summary>
        /// <typeparam name="T">The requested type of localized resource to get.</typeparam>
        /// <param name="k">The target text key on which retrieve the localized resource.</param>
        /// <param name="culture">The specific culture, or <c>null</c> to use the culture of the current <see cref="ICultureHost"/>.</param>
        public T GetResource<T>(TextKey k, CultureInfo culture = null)
        {
            var cultureHost = IoC.Get<ICultureHost>();
            return LocalizationManager.GetResource<T>(k.LocalizationSource, k.Key, culture ?? cultureHost.Culture);
        }
    }
}

/*
 * Derives from LocalizedText, adding nothing but a public parameterless constructor.
 */
namespace DalroVio.Windows.Markup.Localization
{
    using System.Windows;
    using System.Windows.Markup;

    public class LocalizedText2 : LocalizedText
    {
        /// <summary>
        /// Implicitly runs LocalizedText's parameterless constructor, then does nothing more.
        /// </summary>
        public LocalizedText2()
        {
        }
    }
}

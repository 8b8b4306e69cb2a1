using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common.Equalizers.Interfaces;

namespace DalroVio.Audio.Common.Windows.TemplateSelectors
{
    /// <summary>
    /// Represents a template selector for different <see cref="IFilter"/> parameters.
    /// </summary>
    public class FilterParametersTemplateSelector : DataTemplateSelector
    {
        // Static members.
        #region .: Static members :.

        private static FilterParametersTemplateSelector m_default, m_notFlipped;
        /// <summary>
        /// Gets the singleton instance of the <see cref="FilterParametersTemplateSelector"/> that handles vertical filp.
        /// </summary>
        public static FilterParametersTemplateSelector Default => m_default ?? (m_default = new FilterParametersTemplateSelector(true));

        /// <summary>
        /// Gets the singleton instance of the <see cref="FilterParametersTemplateSelector"/> that is not aware of vertical flipp.
        /// </summary>
        public static FilterParametersTemplateSelector NotFlipped => m_notFlipped ?? (m_notFlipped = new FilterParametersTemplateSelector(false));

        #endregion

        /// <summary>
        /// Chooses between the "_parameters" and "_notflipvertically_parameters" key families.
        /// </summary>
        private readonly bool m_isFlippedVertically;

        // Construction.
        #region .: Construction :.

        private FilterParametersTemplateSelector(bool isFlippedVertically) : base()
        {
            m_isFlippedVertically = isFlippedVertically;
        }


        #endregion

        /// <inheritdoc />
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
                return base.SelectTemplate(item, container);

            var filterType = typeof(IFilter);
            DataTemplate result = null;
            var type = item.GetType();
            var suffix = m_isFlippedVertically ? "_parameters" : "_notflipvertically_parameters";

            // The read-only prefix goes before the flip part, e.g.
            // "_readonly_notflipvertically_parameters".
            if (item is IReadOnlyFilter)
                suffix = $"_readonly{suffix}";

            // The type checks come first so that no lookup is made once the type is null or
            // outside IFilter.
            while (type != null && filterType.IsAssignableFrom(type) && (result = Application.Current?.TryFindResource($"DATA_{type}{suffix}") as DataTemplate) == null)
                type = type.BaseType;

            if (result != null)
                return result;

            return base.SelectTemplate(item, container);
        }
    }
}

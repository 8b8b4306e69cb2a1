using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalroVio.Controls.Layout
{
    /// <summary>
    /// An <see cref="ItemsControl" /> that exposes Grid-based view of its DataTemplate layout.
    /// </summary>
    public class GridAwareItemsControl : ItemsControl
    {
        static GridAwareItemsControl()
        {
            // Initalize the cache
            // --------------------------------------
            m_staticFrameworkElementsCache = new Dictionary<DataTemplate, FrameworkElement>();
        }

        #region Constructor

        /// <summary>
        /// Initializes a <see cref="GridAwareItemsControl" />.
        /// </summary>
        public GridAwareItemsControl()
        {
            // Initalize the cache
            // --------------------------------------
            m_personalCache = new Dictionary<DataTemplate, FrameworkElement>();
            Unloaded += GridAwareItemsControl_Unloaded;
        }

        private void GridAwareItemsControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // This drops the shared entry for every template this instance used, so the next
            // container made for any of those templates, by any instance, loads the template
            // content again.
            removeMyCachedElements();
        }

        #endregion

        #region Cache

        /// <summary>
        /// Shared by all instances and holding one element per template. The element is created by
        /// LoadContent and is only read for its bindings here; it is never shown.
        /// </summary>
        private static readonly Dictionary<DataTemplate, FrameworkElement> m_staticFrameworkElementsCache;
        /// <summary>
        /// Records the templates this instance has looked up; its keys decide which shared entries
        /// are removed on unload.
        /// </summary>
        private readonly Dictionary<DataTemplate, FrameworkElement> m_personalCache;
        #endregion

        #region Private method(s)

        /// <summary>
        /// Gets a <see cref="FrameworkElement" /> from an <see cref="ItemsControl.ItemTemplate" />.
        /// </summary>
        /// <param name="itemTemplate">The <see cref="ItemsControl.ItemTemplate" /> to get the <see cref="FrameworkElement" /> from.</param>
        private FrameworkElement getFrameworkElementFromDataTemplate(DataTemplate itemTemplate)
        {
            if (!m_personalCache.ContainsKey(itemTemplate))
            {
                if (!m_staticFrameworkElementsCache.ContainsKey(itemTemplate))
                    // The cache doesn't contain the DataTemplate as a key so it inserts it
                    m_staticFrameworkElementsCache.Add(itemTemplate, (FrameworkElement)itemTemplate.LoadContent());

                // The cache contains the DataTemplate as a key so it returns the cached Framework Element
                m_personalCache.Add(itemTemplate, m_staticFrameworkElementsCache[itemTemplate]);
            }

            return m_personalCache[itemTemplate];
        }

        /// <summary>
        /// Removes the <see cref="FrameworkElement" /> from the cache for
        /// the current Data Template for this instance of the User Control.
        /// </summary>
        private void removeMyCachedElements()
        {
            // Shared entries are removed during the loop, but the personal cache is cleared only
            // after it, because changing a Dictionary while enumerating it throws.
            foreach (var myTemplate in m_personalCache.Keys)
            {
                m_staticFrameworkElementsCache.Remove(myTemplate);
            }

            m_personalCache.Clear();
        }
        #endregion

        #region Protected method(s)

        /// <summary>
        /// Creates a new <see cref="ContentPresenter" /> element to use for an item.
        /// </summary>
        /// <returns>A new <see cref="ContentPresenter" />.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Create the container that will be used to present the
            // ContentPresenter
            var container = (ContentPresenter)base.GetContainerForItemOverride();

            // With no item template there is nothing to copy, so the container keeps Grid's
            // default placement: row 0, column 0, both spans 1.
            if (ItemTemplate == null)
            {
                // If there is NO ItemTemplate (this should never happen in this
                // instance but just in case) continue as normal
                return container;
            }

            // Get a framework element from the cache
            var frameworkElement = getFrameworkElementFromDataTemplate(ItemTemplate);

            // Now bind all the properties that we want
            // ----------------------------------------------

            // Grid.Row
            var expression = frameworkElement.GetBindingExpression(Grid.RowProperty);
            if (expression != null)
            {
                // Grid reads Row, Column and the spans only from its direct children, which here
                // are the containers, so a binding left on the template root would not place the
                // item. The template's own Binding object is reused and is evaluated against the
                // container rather than the cached element.
                container.SetBinding(Grid.RowProperty, expression.ParentBinding);
            }
            else
            {
                // GetBindingExpression finds only a single Binding, so a MultiBinding on the
                // template root is picked up only by this second lookup. A property set to a plain
                // value, or bound any other way, is not copied and stays at its default on the
                // container.
                var memExpression = BindingOperations.GetMultiBindingExpression(frameworkElement, Grid.RowProperty);
                if (memExpression != null)
                {
                    container.SetBinding(Grid.RowProperty, memExpression.ParentMultiBinding);
                }
            }

            // Grid.RowSpan
            expression = frameworkElement.GetBindingExpression(Grid.RowSpanProperty);
            if (expression != null)
            {
                container.SetBinding(Grid.RowSpanProperty, expression.ParentBinding);
            }
            else
            {
                var memExpression = BindingOperations.GetMultiBindingExpression(frameworkElement, Grid.RowSpanProperty);
                if (memExpression != null)
                {
                    container.SetBinding(Grid.RowSpanProperty, memExpression.ParentMultiBinding);
                }
            }

            // Grid.Column
            expression = frameworkElement.GetBindingExpression(Grid.ColumnProperty);
            if (expression != null)
            {
                container.SetBinding(Grid.ColumnProperty, expression.ParentBinding);
            }
            else
            {
                var memExpression = BindingOperations.GetMultiBindingExpression(frameworkElement, Grid.ColumnProperty);
                if (memExpression != null)
                {
                    container.SetBinding(Grid.ColumnProperty, memExpression.ParentMultiBinding);
                }
            }

            // Grid.ColumnSpan
            expression = frameworkElement.GetBindingExpression(Grid.ColumnSpanProperty);
            if (expression != null)
            {
                container.SetBinding(Grid.ColumnSpanProperty, expression.ParentBinding);
            }
            else
            {
                var memExpression = BindingOperations.GetMultiBindingExpression(frameworkElement, Grid.ColumnSpanProperty);
                if (memExpression != null)
                {
                    container.SetBinding(Grid.ColumnSpanProperty, memExpression.ParentMultiBinding);
                }
            }

            return container;
        }
        #endregion
    }
}

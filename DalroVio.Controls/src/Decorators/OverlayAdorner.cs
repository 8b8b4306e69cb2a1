using DalroVio.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace DalroVio.Controls.Decorators
{
    /// <summary>
    /// Rappresenta un <see cref="Adorner"/> che viene utilizzato dall'<see cref="Overlay"/> per mostrare un <see cref="UIElement"/> sopra l'adornedElement
    /// </summary>
    public class OverlayAdorner : Adorner
    {
        /// <summary>
        /// E' l'elemento che ha richiesto la visualizzazione di questo <see cref="OverlayAdorner"/>
        /// </summary>
        public UIElement SourceElement { get; set; }

        /// <summary>
        /// E' il Visual element che ha generato il source element
        /// </summary>
        public UIElement OriginalSourceElement { get; set; }

        private readonly VisualCollection m_VisualChildren;

        #region Methods

        /// <summary>
        /// Implmenta il metodo <see cref="Visual.VisualChildrenCount"/>
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return m_VisualChildren.Count;
            }
        }

        #endregion Methods

        #region Properties
        public UIElement Content { get; set; }

        internal string Key { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Both arguments must be non-null; the content becomes the single visual child.
        /// </summary>
        internal OverlayAdorner(UIElement adornedElement, UIElement content)
            : base(adornedElement)
        {
            Argument.NotNull(adornedElement, nameof(adornedElement));
            Argument.NotNull(content, nameof(content));

            Content = content;

            m_VisualChildren = new VisualCollection(this);

            // Adding the content as a visual child is what makes it render and take input inside
            // the adorner layer.
            m_VisualChildren.Add(Content);

            base.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // On load, focus is moved into the overlay so that keyboard input goes to it and not
            // to the dimmed content.
            Content.Focus();
            Keyboard.Focus(Content);
            // Then focus moves to the first focusable element inside, so a non-focusable content
            // root still passes focus to its children.
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Restituisce l'elemento figlio visual del <see cref="VisualCollection"/>
        /// </summary>
        /// <param name="index">L'indice dell'elemento da prendere</param>
        protected override Visual GetVisualChild(int index)
        {
            return m_VisualChildren[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var arrangeSize = new Rect(finalSize);

            var itemsEnumerator = m_VisualChildren.GetEnumerator();

            while (itemsEnumerator.MoveNext())
            {
                var child = (UIElement)itemsEnumerator.Current;
                // Every child gets the full adorner size, so the content covers the whole Overlay.
                child.Arrange(arrangeSize);
            }

            return finalSize;
        }

        #endregion Overrides
    }
}

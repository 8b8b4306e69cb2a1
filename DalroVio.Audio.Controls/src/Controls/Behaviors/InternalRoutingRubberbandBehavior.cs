/*
 * Keeps one InternalRoutingRubberBandAdorner on the associated ListBox's adorner layer while the
 * list is loaded. Loaded adds it, and Unloaded or detaching removes it. Both fields are set and
 * cleared together, so removal knows which layer holds the adorner.
 */
using System.Windows;
using System.Windows.Documents;
using Microsoft.Xaml.Behaviors;
using System.Windows.Controls;

namespace DalroVio.Audio.Controls.Behaviors;

public class InternalRoutingRubberbandBehavior : Behavior<ListBox>
{
    #region Fields

    private InternalRoutingRubberBandAdorner? m_adorner;
    private AdornerLayer? m_adornerLayer;

    #endregion Fields

    #region Methods

    protected override void OnAttached()
    {
        AssociatedObject.Loaded += OnAssociatedObjectLoaded;
        AssociatedObject.Unloaded += OnAssociatedObjectUnloaded;
        
        base.OnAttached();
    }

    private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
    {
        // Clears any adorner left from an earlier Loaded, so a list that loads again does not get
        // a second one.
        removeAdorner();

        // With no adorner layer above the list, nothing is added and both fields stay null.
        if (AdornerLayer.GetAdornerLayer(AssociatedObject) is not { } adornerLayer)
            return;

        m_adorner = new(AssociatedObject);
        m_adornerLayer = adornerLayer;

        adornerLayer.Add(m_adorner);
    }

    private void OnAssociatedObjectUnloaded(object sender, RoutedEventArgs e)
    {
        removeAdorner();
    }

    protected override void OnDetaching()
    {
        AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
        AssociatedObject.Unloaded -= OnAssociatedObjectUnloaded;

        removeAdorner();

        base.OnDetaching();
    }

    private void removeAdorner()
    {
        // Without an adorner nothing is attached, so calls from both Unloaded and OnDetaching
        // simply return.
        if (m_adorner is null)
            return;

        m_adorner.Detach();
        m_adornerLayer?.Remove(m_adorner);

        m_adorner = null;
        m_adornerLayer = null;
    }

    #endregion Methods
}

using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Workspace.Views
{
    /// <summary>
    /// The workspace panels' button drawn by the "…-HighlighterButton" styles (Armonia.Workspace's Dante source-channel settings
    /// use it for "search transmitter"); it clicks as a button and takes its look from the style it is given.
    /// </summary>
    public class HighlighterButton : Button
    {
        static HighlighterButton()
        {
            // Without a style of its own it looks like a plain button.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HighlighterButton), new FrameworkPropertyMetadata(typeof(Button)));
        }
    }
}

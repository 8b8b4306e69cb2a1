/*
 * Reveals passwords while the left mouse button is held on this control by swapping the style of
 * each listed PasswordBox to PasswordBoxEyedStyle.EyedPasswordBoxStyle. Original styles are cached
 * per box in m_cacheStyle on press and restored on button-up or when mouse capture is lost.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace DalroVio.Controls;

public class PasswordBoxEye : Control
{
    private readonly Dictionary<PasswordBox, Style> m_cacheStyle = new();

    static PasswordBoxEye()
        => DefaultStyleKeyProperty.OverrideMetadata(typeof(PasswordBoxEye),
             new FrameworkPropertyMetadata(typeof(PasswordBoxEye)));

    public static readonly DependencyProperty PasswordBoxesProperty =
        DependencyProperty.Register("PasswordBoxes", typeof(IEnumerable<PasswordBox>), typeof(PasswordBoxEye),
            new FrameworkPropertyMetadata(null));

    public IEnumerable<PasswordBox> PasswordBoxes
    {
        get => (IEnumerable<PasswordBox>)GetValue(PasswordBoxesProperty);
        set => SetValue(PasswordBoxesProperty, value);
    }


    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
        if (PasswordBoxes == null)
            return;

        // Capturing the mouse makes the button-up reach this control even if the pointer has moved
        // off it, and lets OnLostMouseCapture restore styles if capture is taken away.
        Mouse.Capture(this);

        foreach (PasswordBox pb in PasswordBoxes)
        {
            m_cacheStyle[pb] = pb.Style;
            pb.Style = PasswordBoxEyedStyle.EyedPasswordBoxStyle;
        }

        base.OnMouseLeftButtonDown(e);
    }

    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
        if (PasswordBoxes == null)
            return;

        // Only boxes cached on press are restored; a box added to PasswordBoxes since then keeps
        // its current style.
        foreach (PasswordBox pb in PasswordBoxes)
            if (m_cacheStyle.ContainsKey(pb))
                pb.Style = m_cacheStyle[pb];

        // Cleared before capture is released, because Mouse.Capture(null) raises
        // OnLostMouseCapture, which then finds nothing left to restore.
        m_cacheStyle.Clear();

        Mouse.Capture(null);

        base.OnMouseLeftButtonUp(e);
    }

    protected override void OnLostMouseCapture(MouseEventArgs e)
    {
        foreach (KeyValuePair<PasswordBox, Style> entry in m_cacheStyle)
            entry.Key.Style = entry.Value;

        m_cacheStyle.Clear();

        base.OnLostMouseCapture(e);
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;

namespace DalroVio.Controls;

/// <summary>
/// Text box that offers a list of suggestions while the user types. Derived boxes fill
/// <see cref="Suggestions"/>; Up and Down move through them, Enter takes the highlighted one and Escape
/// closes the list.
/// </summary>
public class BaseTextBoxSuggested : TextBox
{
    public static readonly DependencyProperty IsSuggestionsOpenProperty = DependencyProperty.Register(
        nameof(IsSuggestionsOpen), typeof(bool), typeof(BaseTextBoxSuggested), new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty SelectedSuggestionIndexProperty = DependencyProperty.Register(
        nameof(SelectedSuggestionIndex), typeof(int), typeof(BaseTextBoxSuggested), new FrameworkPropertyMetadata(-1));

    private bool m_isAccepting;

    public BaseTextBoxSuggested()
    {
        Suggestions = new BindableCollection<object>();
        Suggestions.CollectionChanged += (sender, e) => updateIsSuggestionsOpen();
    }

    /// <summary>
    /// The suggestions shown under the box.
    /// </summary>
    public BindableCollection<object> Suggestions { get; }

    public bool IsSuggestionsOpen
    {
        get => (bool)GetValue(IsSuggestionsOpenProperty);
        set => SetValue(IsSuggestionsOpenProperty, value);
    }

    /// <summary>
    /// Index of the highlighted suggestion; -1 when none is.
    /// </summary>
    public int SelectedSuggestionIndex
    {
        get => (int)GetValue(SelectedSuggestionIndexProperty);
        set => SetValue(SelectedSuggestionIndexProperty, value);
    }

    /// <summary>
    /// The text a suggestion puts in the box.
    /// </summary>
    protected virtual string GetSuggestionText(object suggestion) => suggestion?.ToString() ?? string.Empty;

    /// <summary>
    /// Puts the suggestion's text in the box and closes the list.
    /// </summary>
    public virtual void AcceptSuggestion(object suggestion)
    {
        if (suggestion == null)
        {
            return;
        }

        m_isAccepting = true;
        try
        {
            Text = GetSuggestionText(suggestion);
            CaretIndex = Text.Length;
        }
        finally
        {
            m_isAccepting = false;
        }

        SelectedSuggestionIndex = -1;
        IsSuggestionsOpen = false;
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);

        if (!m_isAccepting)
        {
            SelectedSuggestionIndex = -1;
            updateIsSuggestionsOpen();
        }
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (IsSuggestionsOpen && Suggestions.Count > 0)
        {
            switch (e.Key)
            {
                case Key.Down:
                    SelectedSuggestionIndex = (SelectedSuggestionIndex + 1) % Suggestions.Count;
                    e.Handled = true;
                    break;
                case Key.Up:
                    SelectedSuggestionIndex = SelectedSuggestionIndex <= 0 ? Suggestions.Count - 1 : SelectedSuggestionIndex - 1;
                    e.Handled = true;
                    break;
                case Key.Enter:
                    if (SelectedSuggestionIndex >= 0 && SelectedSuggestionIndex < Suggestions.Count)
                    {
                        AcceptSuggestion(Suggestions[SelectedSuggestionIndex]);
                        e.Handled = true;
                    }
                    break;
                case Key.Escape:
                    IsSuggestionsOpen = false;
                    e.Handled = true;
                    break;
            }
        }

        base.OnPreviewKeyDown(e);
    }

    protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnLostKeyboardFocus(e);
        IsSuggestionsOpen = false;
    }

    private void updateIsSuggestionsOpen()
    {
        IsSuggestionsOpen = IsKeyboardFocusWithin && Suggestions.Count > 0 && !string.IsNullOrEmpty(Text);
    }
}

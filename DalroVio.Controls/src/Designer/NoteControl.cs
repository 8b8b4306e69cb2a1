/*
 * Provides an editable note whose template must contain a TextBox named PART_Text and a Rectangle
 * named PART_Moveable; OnApplyTemplate throws if either is missing. Double-clicking the note hides
 * the rectangle and focuses the text box, and losing focus shows the rectangle again. With
 * UsePlaceholder on, a localized default text fills an empty note when the control loads and when
 * an emptied text box loses focus. The Open command reads a text file chosen in a dialog into Text
 * and remembers its path. The Save command writes Text back to that path, and it does nothing
 * until a file has been opened.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Caliburn.Micro;
using DalroVio.Controls.Localization;
using DalroVio.Controls.Layout;
using DalroVio.Diagnostics;
using DalroVio.Globalization;
using DalroVio.MVVM;
using SelectPathDialog = DalroVio.MVVM.SelectPathDialog;

// ReSharper disable once CheckNamespace
namespace DalroVio.Controls.Designer;

/// <summary>
/// A simple note control
/// </summary>
[TemplatePart(Name = "PART_Text", Type = typeof(TextBox))]
[TemplatePart(Name = "PART_Moveable", Type = typeof(Rectangle))]
public class NoteControl : Control, IHaveLayoutId
{
    /// <summary>
    /// Defaults to an empty string, which NoteControl_Loaded treats as an empty note and replaces
    /// with the placeholder when UsePlaceholder is true.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text),
        typeof(string), 
        typeof(NoteControl),
        new FrameworkPropertyMetadata(string.Empty));

    /// <summary>
    /// Null by default, meaning no decorations are set.
    /// </summary>
    public static readonly DependencyProperty TextDecorationsProperty = DependencyProperty.Register(
        nameof(TextDecorations), typeof(TextDecorationCollection), typeof(NoteControl),
        new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty BorderProperty = DependencyProperty.Register(nameof(Border),
        typeof(bool),
        typeof(NoteControl),
        new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty BackgroundOpacityProperty = DependencyProperty.Register(
        nameof(BackgroundOpacity), typeof(double), typeof(NoteControl), new FrameworkPropertyMetadata(1.0));

    public static readonly DependencyProperty TextVerticalAlignmentProperty =
        DependencyProperty.Register(nameof(TextVerticalAlignment), typeof(VerticalAlignment), typeof(NoteControl),
            new FrameworkPropertyMetadata(VerticalAlignment.Top));

    public static readonly DependencyProperty TextHorizontalAlignmentProperty =
        DependencyProperty.Register(nameof(TextHorizontalAlignment), typeof(HorizontalAlignment), typeof(NoteControl),
            new FrameworkPropertyMetadata(HorizontalAlignment.Left));

    public static readonly DependencyProperty TextRotateAngleProperty = DependencyProperty.Register(
        nameof(TextRotateAngle), typeof(double), typeof(NoteControl), new PropertyMetadata(0.0));

    public double TextRotateAngle
    {
        get => (double)GetValue(TextRotateAngleProperty);
        set => SetValue(TextRotateAngleProperty, value);
    }
    
    /// <summary>
    /// Defaults to true, so placeholder handling is on unless a user of the control turns it off.
    /// </summary>
    public static readonly DependencyProperty UsePlaceholderProperty = DependencyProperty.Register(
        nameof(UsePlaceholder), typeof(bool), typeof(NoteControl), new PropertyMetadata(true));

    public bool UsePlaceholder
    {
        get => (bool)GetValue(UsePlaceholderProperty);
        set => SetValue(UsePlaceholderProperty, value);
    }

    /// <summary>
    /// Both template parts are null until OnApplyTemplate runs. OnMouseDoubleClick and the focus
    /// handlers dereference them with the null-forgiving operator, so they rely on the template
    /// having been applied first.
    /// </summary>
    private Rectangle? m_MoveRectangle;
    private TextBox? m_Text;
    static NoteControl()
    {
        // Points the default style key at this type, so the control takes its look from a style
        // keyed by its type.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(NoteControl), 
            new FrameworkPropertyMetadata(typeof(NoteControl)));
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public TextDecorationCollection TextDecorations
    {
        get => (TextDecorationCollection)GetValue(TextDecorationsProperty);
        set => SetValue(TextDecorationsProperty, value);
    }

    public bool Border
    {
        get => (bool)GetValue(BorderProperty);
        set => SetValue(BorderProperty, value);
    }

    public double BackgroundOpacity
    {
        get => (double)GetValue(BackgroundOpacityProperty);
        set => SetValue(BackgroundOpacityProperty, value);
    }

    public VerticalAlignment TextVerticalAlignment
    {
        get => (VerticalAlignment)GetValue(TextVerticalAlignmentProperty);
        set => SetValue(TextVerticalAlignmentProperty, value);
    }

    public HorizontalAlignment TextHorizontalAlignment
    {
        get => (HorizontalAlignment)GetValue(TextHorizontalAlignmentProperty);
        set => SetValue(TextHorizontalAlignmentProperty, value);
    }

    /// <summary>
    /// Path of the last file opened through the Open command. An empty value makes
    /// SaveNote_Executed do nothing.
    /// </summary>
    private string m_fileName = string.Empty;
    public NoteControl()
    {
        // Both commands share Note_Enabled, so they can always execute. Because they are bound on
        // the control, they are handled when the command is routed from this control or from
        // inside it.
        CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, LoadNote_Executed, Note_Enabled));
        CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, SaveNote_Executed, Note_Enabled));
        // Each instance starts with a fresh GUID, and SetLayoutId can replace it later.
        LayoutId = Guid.NewGuid();
        // The placeholder is read once, at construction. A resource change after that is not
        // picked up by this instance.
        m_defaultText = LocalizationManager.GetResource<string>(TextKeys.DEFAULT_TEXT_NOTE);
        Loaded += NoteControl_Loaded;
    }

    /// <summary>
    /// Runs on every Loaded, not just the first one; with UsePlaceholder true an empty Text is
    /// replaced by the placeholder.
    /// </summary>
    private void NoteControl_Loaded(object sender, RoutedEventArgs e)
    {
        if (UsePlaceholder && string.IsNullOrEmpty(Text))
        {
            Text = m_defaultText;
        }
    }

    /// <summary>
    /// Chains to the parameterless constructor, so the command bindings, the layout GUID, the
    /// placeholder and the Loaded handler are still set up.
    /// </summary>
    public NoteControl(Brush foregroundcolor) : this()
    {
        Foreground = foregroundcolor;
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        m_Text = Template.FindName("PART_Text", this) as TextBox;
        if (m_Text == null)
            throw new Exception("Cannot find PART_Text.");
        // These handlers clear the placeholder when editing starts and restore it when editing
        // ends. OnTemplateChanged detaches them again.
        m_Text.GotKeyboardFocus += OnTextGotKeyboardFocus;
        m_Text.LostKeyboardFocus += OnTextLostKeyboardFocus;


        m_MoveRectangle = Template.FindName("PART_Moveable", this) as Rectangle;
        if (m_MoveRectangle == null)
            throw new Exception("Cannot find PART_Moveable.");
    }

    /// <summary>
    /// Unhooks the handlers from the old text box before a new template is applied, so the old box
    /// no longer drives this control.
    /// </summary>
    protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate)
    {
        if (m_Text != null)
        {
            m_Text.GotKeyboardFocus -= OnTextGotKeyboardFocus;
            m_Text.LostKeyboardFocus -= OnTextLostKeyboardFocus;
        }
    }

    private void LoadNote_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The dialog is a delegate resolved from the Caliburn.Micro IoC container rather than
        // created here.
        var showSelectPathDialog = IoC.Get<ShowSelectPathDialog>();
        var selectedPathDialogResult = showSelectPathDialog(new SelectPathDialog.SelectPathDialogOptions(SelectPathDialog.SelectPathDialogMode.OpenFile)
        {
            Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*",
            InitialDirectory = EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.Desktop)
        });
        // If the dialog is cancelled, both the remembered path and Text stay unchanged.
        if (!selectedPathDialogResult.WasCanceled)
        {
            // Startup path and filename
            m_fileName = selectedPathDialogResult.SelectedPath;

            // Open document
            using TextReader textReader = new StreamReader(selectedPathDialogResult.SelectedPath);
            // The whole file replaces Text. The using declaration disposes the reader when the if
            // block ends.
            Text = textReader.ReadToEnd();
        }
    }

    private void SaveNote_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Save only writes to a file that was opened earlier. It never asks for a new path.
        if (m_fileName != string.Empty)
        {
            // This StreamWriter constructor overwrites an existing file instead of appending to
            // it.
            StreamWriter outfile = new StreamWriter(m_fileName);
            outfile.Write(Text);
            outfile.Close();
        }
    }

    private void Note_Enabled(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = true;
    }

    protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
    {
        // This enters edit mode. Focusing the text box raises OnTextGotKeyboardFocus, which clears
        // the placeholder and selects the text.
        m_MoveRectangle!.Visibility = Visibility.Hidden;
        m_Text!.Focus();
    }

    private string? m_defaultText;
    private void OnTextGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        m_Text!.ScrollToHome();
        if (UsePlaceholder && m_Text != null)
        {
            if (m_Text.IsKeyboardFocusWithin)
            {
                if (m_Text.Text == TextProperty.DefaultMetadata.DefaultValue!.ToString())
                {
                    m_Text.Text = string.Empty;
                }
            }
        }
        // Selecting all the text means the first keystroke replaces the whole content.
        m_Text.SelectAll();
        m_Text.Cursor = Cursors.IBeam;
    }

    private void OnTextLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        if(UsePlaceholder)
            if (m_Text!.Text == string.Empty)
            {
                // When an edit leaves the box empty, the localized placeholder is put back.
                m_Text.Text = m_defaultText;
            }
        m_Text!.ScrollToHome();
        // This ends the edit mode that OnMouseDoubleClick started.
        m_MoveRectangle!.Visibility = Visibility.Visible;
    }

    /// <inheritdoc />
    public Guid LayoutId { get; private set; }

    /// <inheritdoc />
    public void SetLayoutId(Guid layoutId)
    {
        // LayoutId has a private setter, so after construction this method is the only way to
        // change it.
        LayoutId = layoutId;
    }
}

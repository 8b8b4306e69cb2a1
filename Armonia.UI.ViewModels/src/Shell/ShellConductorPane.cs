/*
 * Makes a conductor with one active child act as a pane inside a shell. Only an IShell or null is
 * accepted as parent. On each parent change the pane moves its PropertyChanged subscription from
 * the old shell to the new one. When the shell reports a new SelectedPane, the pane raises
 * IsSelected so bindings re-read it. Show asks the shell to select this pane. Image, alarm and
 * priority setters notify only when the value differs, and a culture change also re-raises
 * Culture.
 */
namespace Armonia.UI.ViewModels.Shell
{
 using Armonia.UI.Shell;
 using Caliburn.Micro;
 using DalroVio.Globalization.Interfaces;
 using DalroVio.MVVM.Windows;
 using DalroVio.MVVM.Windows.Extensions;
 using DalroVio.MVVM.Windows.Interfaces;
 using System;
 using System.Globalization;
 using System.ComponentModel;
 using System.Linq.Expressions;

 public class ShellConductorPane<T> : LocalizableConductor<T>.Collection.OneActive, IShellPane
 {
  private Uri m_imageUri;
  private IComparable m_priority;
  private bool m_isInAlarm;

  /// <summary>
  /// The setter goes through SetParent, so a parent that is not a shell throws. The getter casts
  /// the base parent, so it yields null when none is set.
  /// </summary>
  public IShell Parent { get { return (IShell)base.Parent; } set { SetParent(value); } }

  public Uri ImageUri
  {
   get { return m_imageUri; }
   set
   {
    if (m_imageUri != value)
    {
     m_imageUri = value;
     base.NotifyOfPropertyChange(() => ImageUri);
    }
   }
  }
  public bool IsPersistent { get; private set; }
  /// <summary>
  /// This is computed from the parent on each read rather than stored. It needs a parent, because
  /// reading it with none set throws.
  /// </summary>
  public virtual bool IsSelected => Parent.SelectedPane == this;

  public bool IsInAlarm
  {
   get
   {
    return m_isInAlarm;
   }
   set
   {
    if (m_isInAlarm == value) return;
    m_isInAlarm = value;
    NotifyOfPropertyChange(nameof(IsInAlarm));
   }
  }

  bool ISurvivable.CanSurviveDeactivation => IsPersistent;
  public Guid Guid { get; private set; }
  public IComparable Priority
  {
   get { return m_priority; }
   set
   {
    if (m_priority == value) return;
    m_priority = value;
    base.NotifyOfPropertyChange(() => Priority);
   }
  }
  /// <summary>
  /// The culture host is resolved through IoC on every read.
  /// </summary>
  public CultureInfo Culture => IoC.Get<ICultureHost>().Culture;

  public ShellConductorPane(Guid? guid = null, bool isPersistent = false)
  {
   // A null argument gives the pane a freshly generated identifier.
   Guid = guid ?? Guid.NewGuid();
   IsPersistent = isPersistent;

   m_priority = 0;
  }

  protected virtual void parentShell_PropertyChanged(object sender, PropertyChangedEventArgs e)
  {
   // Other shell property changes are ignored.
   if (e.PropertyName == nameof(IShell.SelectedPane)) onShellSelectedItemChanged();
  }

  protected virtual void onShellSelectedItemChanged()
  {
   base.NotifyOfPropertyChange(() => IsSelected);
  }

  public virtual bool Show()
  {
   // The change reaches IsSelected only through the shell's PropertyChanged event and the
   // subscription made in OnParentChanged.
   Parent.SelectedPane = this;
   return true;
  }
  protected virtual void Dispose(bool disposing) { }
  #region ILocalizationAware

  protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
  {
   base.OnCultureChanged(oldCulture, newCulture);

   NotifyOfPropertyChange(() => Culture);
  }

  #endregion

  protected override void OnParentChanged(object oldValue, object newValue)
  {
   // The pane unsubscribes from the old shell before subscribing to the new one, so a pane moved
   // between shells listens to only one of them.
   if (oldValue is IShell oldShell) oldShell.PropertyChanged -= parentShell_PropertyChanged;
   if (newValue is IShell shell) shell.PropertyChanged += parentShell_PropertyChanged;

   base.OnParentChanged(oldValue, newValue);
  }

  protected override bool SetParent(object value)
  {
   // A null value is allowed, which detaches the pane.
   if ((value != null) &&
    !(value is IShell))
    throw new InvalidOperationException($"The parent of a {GetType()} can only be a {typeof(IShell)}");

   return base.SetParent(value);
  }

  #region IDisposable

  public void Dispose()
  {
   // Dispose(true) runs first and then finalization is suppressed. The finalizer calls
   // Dispose(false) instead.
   Dispose(true);

   GC.SuppressFinalize(this);
  }

  ~ShellConductorPane() { Dispose(false); }

  #endregion
 }
}

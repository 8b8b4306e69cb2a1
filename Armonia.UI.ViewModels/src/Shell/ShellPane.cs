/*
 * Gives a single screen the same shell-pane behavior as the conductor variant. The parent may only
 * be an IShell, the pane subscribes to the shell's PropertyChanged, and it raises IsSelected when
 * SelectedPane changes. This class differs in three ways. It reads its culture through the
 * GetCurrentCulture extension, it routes the selection notification through the overridable
 * notifyIsSelectedChanged, and Dispose(true) detaches from the current shell's event. UpdateGuid
 * lets subclasses replace the identifier after construction.
 */
namespace Armonia.UI.ViewModels.Shell
{
 using Armonia.UI.Shell;
 using Caliburn.Micro;
 using DalroVio.MVVM.Interfaces;
 using DalroVio.MVVM.Windows;
 using DalroVio.MVVM.Windows.Extensions;
 using DalroVio.MVVM.Windows.Interfaces;
 using System;
 using System.ComponentModel;
 using System.Globalization;
 using System.Linq.Expressions;

 public class ShellPane : LocalizableScreen, IShellPane, ILocalized, IDisposable
 {
  private Uri m_imageUri;
  private IComparable m_priority;
  private bool m_isInAlarm;

  /// <summary>
  /// Assigning a value that is not a shell throws from SetParent. Reading with no parent yields
  /// null.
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
     this.NotifyOfPropertyChange(() => ImageUri);
    }
   }
  }
  public CultureInfo Culture => this.GetCurrentCulture();
  public bool IsPersistent { get; private set; }
  /// <summary>
  /// This reads Parent.SelectedPane, so it throws when no parent is set.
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
    this.NotifyOfPropertyChange(nameof(IsInAlarm));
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
    this.NotifyOfPropertyChange(() => Priority);
   }
  }

  public ShellPane(Guid? guid = null, bool isPersistent = false)
  {
   // A null argument generates a new identifier.
   Guid = guid ?? Guid.NewGuid();
   IsPersistent = isPersistent;

   m_priority = 0;
  }


  protected virtual void parentShell_PropertyChanged(object sender, PropertyChangedEventArgs e)
  {
   // Only SelectedPane changes lead to a notification.
   if (e.PropertyName == nameof(IShell.SelectedPane)) onShellSelectedItemChanged();
  }
  protected virtual void onShellSelectedItemChanged()
  {
   notifyIsSelectedChanged();
  }

  /// <summary>
  /// Subclasses can override this to add or suppress the IsSelected notification.
  /// </summary>
  protected virtual void notifyIsSelectedChanged()
  {
   this.NotifyOfPropertyChange(() => IsSelected);
  }

  #region IDisposable Implementation

  public void Dispose()
  {
   Dispose(true);

   GC.SuppressFinalize(this);
  }
  public virtual bool Show()
  {
   // Setting SelectedPane reaches this pane's IsSelected only if the shell raises PropertyChanged
   // for it.
   Parent.SelectedPane = this;
   return true;
  }
  protected virtual void Dispose(bool disposing)
  {
   // The managed event unsubscription happens only on explicit disposal. Dispose(false) from the
   // finalizer does nothing.
   if (disposing)
   {
    IShell parent = Parent;
    if (parent != null) parent.PropertyChanged -= this.parentShell_PropertyChanged;
   }
  }
  #endregion
  #region ILocalizationAware

  protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
  {
   base.OnCultureChanged(oldCulture, newCulture);

   this.NotifyOfPropertyChange(() => Culture);
  }

  #endregion

  protected override void OnParentChanged(object oldValue, object newValue)
  {
   // The old shell is released before the new one is attached, so at most one shell's events reach
   // this pane.
   if (oldValue is IShell oldShell) oldShell.PropertyChanged -= parentShell_PropertyChanged;
   if (newValue is IShell shell) shell.PropertyChanged += parentShell_PropertyChanged;

   base.OnParentChanged(oldValue, newValue);
  }

  protected override bool SetParent(object value)
  {
   // Null passes the check so the pane can be detached.
   if ((value != null) &&
    !(value is IShell))
    throw new InvalidOperationException($"The parent of a {GetType()} can only be a {typeof(IShell)}");

   return base.SetParent(value);
  }

  protected void UpdateGuid(Guid newGuid)
  {
   // The private setter is reached only here and in the constructor.
   Guid = newGuid;
  }

  ~ShellPane() { Dispose(false); }
 }
}

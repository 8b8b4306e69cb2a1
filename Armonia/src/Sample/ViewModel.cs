/*
 * A sample dockable pane's view model that shows the shell's extension points. It supplies a
 * private context menu and shared context menu items, and its public methods add or remove ribbon
 * sections, application menu items and status bar entries, or open message boxes and dialogs
 * through services resolved from IoC. The first instance to be initialized seeds the ribbon, menu
 * and status bar once per process, guarded by a static flag and using fixed GUIDs. The
 * parameterless Add methods build the same structures again with fresh GUIDs. One static Random,
 * shared by all instances, supplies labels, removal indices and the dialog mode, and most methods
 * reach their host through Parent or FindParents, so the pane must be attached first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Armonia.UI;
using Armonia.UI.ContextMenu;
using Armonia.UI.Menu;
using Armonia.UI.ViewModels.ContextMenu;
using Armonia.UI.ViewModels.Menu;
using Armonia.UI.ViewModels.Ribbon;
using Armonia.UI.ViewModels.Shell;
using Armonia.UI.ViewModels.StatusBar;
using Armonia.UI.StatusBar;
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Windows.MessageBoxes;

namespace Armonia.Sample
{
  /// <summary>
  /// Each instance owns a child sample view model; the ribbon, menu and status bar it edits belong
  /// to its host and are shared with every other pane.
  /// </summary>
  public class ViewModel : DockableShellPane, IHaveContextMenu, IHaveSharedContextMenuItems
  {
    /// <summary>
    /// Static, so it is shared by all instances; set once in OnInitialize and never cleared, so
    /// later panes skip the one-time seeding.
    /// </summary>
    private static bool m_IsGloballyInitialized;
    private readonly Armonia.ContextMenuSample1.ViewModel m_Child;
    /// <summary>
    /// Seeded from the millisecond part of the clock, so only 1000 seeds (0 to 999) are possible
    /// and runs can repeat the same sequence.
    /// </summary>
    private static readonly Random m_Random = new Random(DateTime.Now.Millisecond);

    public string Message
    {
      get { return "The message of the sample dockable window"; }
    }

    public bool BreaksContextMenuItemsSharing
    {
      get { return true; }
    }

    public ContextMenuSample1.ViewModel Child
    {
      get { return m_Child; }
    }

    /// <summary>
    /// The default rules combine Floating with the base class defaults. DisplayName reads Guid
    /// after the base constructor has run, giving e.g. "Volatile " followed by that Guid, or
    /// "Persistent " when isPersistent is true.
    /// </summary>
    public ViewModel(Guid? guid = null, DockingRules rules = DockingRules.Floating | DockableShellPane.DefaultDockingRules, DockSide side = DockSide.None, bool isPersistent = false)
      : base(guid, rules, side, isPersistent)
    {
      m_Child = new ContextMenuSample1.ViewModel();
      DisplayName = string.Format("{0} {1}", isPersistent ? "Persistent" : "Volatile", Guid);
      ImageUri = new Uri("pack://application:,,,/Resources/Images/Armonia.png");
    }

    /// <summary>
    /// Builds a new menu on every call and ignores context; the two items are ordered by Priority,
    /// 20 and 0.
    /// </summary>
    public IContextMenu CreateContextMenu(object context = null)
    {
      Armonia.UI.ViewModels.ContextMenu.ContextMenu result = new Armonia.UI.ViewModels.ContextMenu.ContextMenu(true);
      result.Items.Add(new Armonia.UI.ViewModels.Menu.ActionMenuItem(() => { IoC.Get<IWindowManagerEx>().ShowMessageBox(this, "Hello, I am a not shared context menu item..."); }) { DisplayName = "Action item", Priority = 20 });
      result.Items.Add(new CheckableMenuItem() { DisplayName = "Checkable item", Priority = 0 });

      return result;
    }

    /// <summary>
    /// An iterator, so the items are created lazily and each enumeration yields two new instances;
    /// context is ignored and the action captures this pane.
    /// </summary>
    public IEnumerable<IMenuItem> CreateSharedContextMenuItems(object context = null)
    {
      #region IEnumerable<IMenuItem> Members
      yield return new Armonia.UI.ViewModels.Menu.ActionMenuItem(() => { IoC.Get<IWindowManagerEx>().ShowMessageBox(this, "Hello, I am a shared context menu item..."); }) { DisplayName = "Action item (*)" };
      yield return new CheckableMenuItem() { DisplayName = "Checkable item (*)" };
      #endregion
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();

      // The flag is set before seeding, so if no IShell ancestor is found, AddNewStatusBarItem
      // adds nothing and seeding is still not retried.
      if (!m_IsGloballyInitialized)
      {
        m_IsGloballyInitialized = true;
        // false selects the fixed GUID literals, so the seeded items get the same identities on
        // every run.
        AddMenuItems(false);
        AddRibbonTab(false);
        AddNewStatusBarItem();
      }
    }

    public void ShowMessageBox()
    {
      // Three boxes are requested in this order, with default results Yes, No and OK, all sharing
      // the same close handler and the "Contextual" tag.
      IoC.Get<IContextualDialogManager>().ShowMessageBox(this, "This is the first message box, are you happy now?", "Are you happy now?", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.Yes, OnMessageBoxClosed, "Contextual");
      IoC.Get<IContextualDialogManager>().ShowMessageBox(this, "This is the second message box, which is far more bigger than the first for testing purpose... are you happy this time?", "What about now?", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No, OnMessageBoxClosed, "Contextual");
      IoC.Get<IContextualDialogManager>().ShowMessageBox(this, "Ok, this is the last... try to be happier!", "Don't worry, be happy!", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.OK, OnMessageBoxClosed, "Contextual");
    }

    private void OnMessageBoxClosed(IMessageBox messageBox)
    {
    }

    public void GCCollect()
    {
      // WaitForPendingFinalizers blocks until the finalizers queued by this collection have run.
      GC.Collect();
      GC.WaitForPendingFinalizers();
    }

    public void ShowOptions()
    {
      // FirstOrDefault takes the first IShell that FindParents yields, or null when there is none,
      // in which case nothing is activated.
      IShell shell = this.FindParents<IShell>().FirstOrDefault();

      if (shell != null)
      {
        shell.ActivateItem(shell.OptionsPane);
      }
    }

    public void ShowAllPanes()
    {
      // Only panes of this same type are activated, this one included; Apply runs the activation
      // on each pane in turn.
      Parent.Panes
        .OfType<ViewModel>()
        .Apply(p => Parent.ActivateItem(p, false));
    }

    public void AddNewStatusBarItemGroup()
    {
      IShell shell = this.FindParents<IShell>().FirstOrDefault();

      if (shell != null)
      {
        // The label carries a random number, e.g. "Group 123456", so successive groups are usually
        // distinguishable.
        shell.StatusBar.Groups.Add(new StatusBarItemGroup() { DisplayName = "Group " + m_Random.Next() });
      }
    }
    
    public void AddNewStatusBarItem()
    {
      IShell shell = this.FindParents<IShell>().FirstOrDefault();

      if (shell != null)
      {
        // LastOrDefault picks the most recently added group despite the variable name, so after
        // AddNewStatusBarItemGroup the message lands in the new group; with no groups nothing is
        // added.
        IStatusBarItemGroup firstGroup = shell.StatusBar.Groups.LastOrDefault();

        if (firstGroup != null)
        {
          firstGroup.Items.Add(new MessageStatusBarItem() { Message = "Hello world (" + m_Random.Next() + ")!", DockSide = DockSide.Left });
        }
      }
    }

    /// <summary>
    /// Builds one section holding one group: item 1 directly, then a container with items 2 to 6.
    /// With generateGuids false the fixed GUIDs repeat on every run; item 3 never receives a GUID
    /// argument either way. One random number labels both name and description, e.g. a = 42 gives
    /// "Test 42" and "This is the test tab 42".
    /// </summary>
    private void AddRibbonTab(bool generateGuids)
    {
      int a = m_Random.Next();
      RibbonSection newSection = new RibbonSection()
      {
        DisplayName = "Test " + a,
        Description = "This is the test tab " + a,
      };

      RibbonGroup newGroup = new RibbonGroup()
      {
        DisplayName = "Ribbon Item Group 1",
        Description = "Ribbon Item Group 1...",
      };

      newGroup.Items.Add(new ActionRibbonItem(() => { IoC.Get<IWindowManagerEx>().ShowMessageBox(this, "Ribbon Item 1!"); }, null, generateGuids ? Guid.NewGuid() : new Guid("1599EDC3-450F-4AAC-A9C5-572A2E116BD6")) { DisplayName = "Ribbon Item 1", Description = "Ribbon Item 1...", ImageUri = new Uri("pack://application:,,,/Resources/Images/Armonia.png"), ImageSizeHint = SizeHint.Large, IsQuickItem = true });

      RibbonItemContainer container = new RibbonItemContainer();
      container.Items.Add(new ActionRibbonItem(() => { IoC.Get<IWindowManagerEx>().ShowMessageBox(this, "Ribbon Item 2"); }, null, generateGuids ? Guid.NewGuid() : new Guid("E6B1EC9A-B521-4090-9DA4-ABF9A1D01A3B")) { DisplayName = "Ribbon Item 2", Description = "Ribbon Item 2...", ImageUri = new Uri("pack://application:,,,/Resources/Images/Armonia.png"), ImageSizeHint = SizeHint.Large, IsDefaultQuickItem = true, IsQuickItem = true });
      container.Items.Add(new ActionRibbonItem(() => { IoC.Get<IWindowManagerEx>().ShowMessageBox(this, "Ribbon Item 3"); }, null) { DisplayName = "Ribbon Item 3", Description = "Ribbon Item 3...", ImageUri = new Uri("pack://application:,,,/Resources/Images/Armonia.png"), ImageSizeHint = SizeHint.Large, });
      container.Items.Add(new ActionRibbonItem(() => { IoC.Get<IWindowManagerEx>().ShowMessageBox(this, "Ribbon Item 4"); }, null, generateGuids ? Guid.NewGuid() : new Guid("5C2C2A93-C1D0-45C5-894A-92A6BAE18C61")) { DisplayName = "Ribbon Item 4", Description = "Ribbon Item 4...", ImageUri = new Uri("pack://application:,,,/Resources/Images/Armonia.png"), ImageSizeHint = SizeHint.Large, });
      container.Items.Add(new ActionRibbonItem(() => { IoC.Get<IWindowManagerEx>().ShowMessageBox(this, "Ribbon Item 5"); }, null, generateGuids ? Guid.NewGuid() : new Guid("BC1273C1-59E0-4254-89BB-C9774668AF42")) { DisplayName = "Ribbon Item 5", Description = "Ribbon Item 5...", ImageUri = new Uri("pack://application:,,,/Resources/Images/Armonia.png"), ImageSizeHint = SizeHint.Large, });
      container.Items.Add(new CheckableRibbonItem(generateGuids ? Guid.NewGuid() : new Guid("56BBDA23-C5FE-4A36-A379-8A9304310436")) { DisplayName = "Ribbon Item 6", Description = "Ribbon Item 6...", ImageUri = new Uri("pack://application:,,,/Resources/Images/Armonia.png"), ImageSizeHint = SizeHint.Small, IsQuickItem = true });

      newGroup.Items.Add(container);
      newSection.Groups.Add(newGroup);

      // The section is attached only after its groups and items are filled in.
      Parent.Ribbon.Sections.Add(newSection);
    }

    public void AddRibbonTab()
    {
      // Passes true so repeated calls never reuse the fixed GUIDs taken by the seeded section.
      AddRibbonTab(true);
    }

    public void RemoveRibbonTab()
    {
      var col = Parent.Ribbon.Sections;

      // Next(0, 0) returns 0 and RemoveAt(0) on an empty collection throws, hence the count check.
      if (col.Count > 0)
      {
        // The upper bound is exclusive: with 3 sections the index is 0, 1 or 2.
        col.RemoveAt(m_Random.Next(0, col.Count));
      }
    }

    /// <summary>
    /// Adds three top-level items, a separator and Group 1. Group 1 holds items 1.1 to 1.5 followed
    /// by the nested Group 1.1, because item11 is added after the five items. generateGuids chooses
    /// between fresh GUIDs and fixed literals, as in AddRibbonTab.
    /// </summary>
    public void AddMenuItems(bool generateGuids)
    {
      IMenu menu = Parent.Ribbon.Menu;
      menu.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.CheckableMenuItem(generateGuids ? Guid.NewGuid() : new Guid("C7ECC40B-A844-4E26-B20B-DE065E85595A")) { DisplayName = "Menu Item 1", Description = "Menu Item 1...", IsDefaultQuickItem = true });
      menu.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.CheckableMenuItem(generateGuids ? Guid.NewGuid() : new Guid("606AC379-81A0-4938-A73D-112B21BBE3BC")) { DisplayName = "Menu Item 2", Description = "Menu Item 2...", IsDefaultQuickItem = true, IsQuickItem = true });
      menu.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.ActionMenuItem(() => { IoC.Get<IWindowManagerEx>().ShowMessageBox(this, "Menu Item 3!"); }, null, generateGuids ? Guid.NewGuid() : new Guid("0C74B815-E4E9-45CC-97A7-81C99E47F5B1")) { DisplayName = "Menu Item 3", Description = "Menu Item 3...", IsDefaultQuickItem = true, IsQuickItem = true });

      Armonia.UI.ViewModels.Menu.Ribbon.MenuItem item1 = new Armonia.UI.ViewModels.Menu.Ribbon.MenuItem(generateGuids ? Guid.NewGuid() : new Guid("282C2AC4-D82B-42A7-90A0-43876CF1B709")) { DisplayName = "Group 1", Description = "Group 1..." };
      item1.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.CheckableMenuItem(generateGuids ? Guid.NewGuid() : new Guid("AFF398A1-45A0-46D3-B3F6-6C59500C051F")) { DisplayName = "Menu Item 1.1", Description = "Menu Item 1.1..." });
      item1.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.CheckableMenuItem(generateGuids ? Guid.NewGuid() : new Guid("DBDBD364-3843-467B-83CA-7553E80FB392")) { DisplayName = "Menu Item 1.2", Description = "Menu Item 1.2..." });
      item1.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.CheckableMenuItem(generateGuids ? Guid.NewGuid() : new Guid("8EADDE7D-9159-47A8-8D15-BDBFDE342D4E")) { DisplayName = "Menu Item 1.3", Description = "Menu Item 1.3..." });
      item1.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.CheckableMenuItem(generateGuids ? Guid.NewGuid() : new Guid("4B89BF37-D40E-481F-8CA4-912546A79BB5")) { DisplayName = "Menu Item 1.4", Description = "Menu Item 1.4..." });
      // QuickItemPriority is given the largest DateTime value.
      item1.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.ActionMenuItem(() => { IoC.Get<IWindowManagerEx>().ShowMessageBox(this, "Menu Item 1.5!"); }, null, generateGuids ? Guid.NewGuid() : new Guid("390CBEFE-E74E-4676-8342-BE3F8AC64D6E")) { DisplayName = "Menu Item 1.5", Description = "Menu Item 1.5...", IsDefaultQuickItem = true, IsQuickItem = true, QuickItemPriority = DateTime.MaxValue });

      Armonia.UI.ViewModels.Menu.Ribbon.MenuItem item11 = new Armonia.UI.ViewModels.Menu.Ribbon.MenuItem(generateGuids ? Guid.NewGuid() : new Guid("74E5BD95-F630-4C60-A797-003010C28CD8")) { DisplayName = "Group 1.1", Description = "Group 1.1..." };
      item11.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.ActionMenuItem(() => { IoC.Get<IWindowManagerEx>().ShowMessageBox(this, "Menu Item 1.1.1!"); }, null, generateGuids ? Guid.NewGuid() : new Guid("383F23B0-D7C1-4C30-9583-7A28209430A4")) { DisplayName = "Menu Item 1.1.1", Description = "Menu Item 1.1.1...", IsDefaultQuickItem = true, IsQuickItem = true });
      item11.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.CheckableMenuItem(generateGuids ? Guid.NewGuid() : new Guid("DF577C76-07E8-4EBB-AC3B-ED4B16D1B8F1")) { DisplayName = "Menu Item 1.1.2", Description = "Menu Item 1.1.2..." });
      item11.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.CheckableMenuItem(generateGuids ? Guid.NewGuid() : new Guid("3EC6C31C-E0F2-4039-B6C4-F120B992874F")) { DisplayName = "Menu Item 1.1.3!", Description = "Menu Item 1.1.3..." });
      item11.Items.Add(new Armonia.UI.ViewModels.Menu.Ribbon.CheckableMenuItem(generateGuids ? Guid.NewGuid() : new Guid("43660786-EEE2-4DDB-A4E4-53EC3B2FA83B")) { DisplayName = "Menu Item 1.1.4", Description = "Menu Item 1.1.4...", IsDefaultQuickItem = true, IsQuickItem = true });
      item1.Items.Add(item11);

      // Added before item1, so the separator sits between the three top-level items and Group 1.
      menu.Items.Add(new Separator());
      menu.Items.Add(item1);
    }

    public void AddMenuItems()
    {
      // Passes true, so each call adds a complete new set of items with fresh GUIDs.
      AddMenuItems(true);
    }

    public void RemoveMenuItems()
    {
      var col = Parent.Ribbon.Menu.Items;

      if (col.Count > 0)
      {
        // Any top-level entry can be removed, including the separator or the whole Group 1 with
        // its nested items.
        col.RemoveAt(m_Random.Next(0, col.Count));
      }
    }

    public void OpenSelectPathDialog()
    {
      IoC.Get<ShowSelectPathDialog>()
        .Invoke((SelectPathDialogMode)m_Random.Next(0, 4), "My select path dialog...", "MyFilter|*.my|All files|*.*");
    }

    public void OpenContextualDialog()
    {
      // A new Sample1 is created for each call and shown under the same "Contextual" tag as the
      // message boxes.
      IoC.Get<IContextualDialogManager>().ShowDialog(this, new Sample1(), null, "Contextual");
    }
  }
}

/*
 * Bottom workspace pane that keeps a live list of the audio system's zone groups and lets the user
 * add, remove and rename them. The constructor fills the list from existing entities, then
 * subscribes to the system's entity events so the list follows later changes. Add and Remove
 * delegate to the shell; the list itself changes only in the event handlers. Name text boxes
 * become editable on double-click and read-only again when focus leaves.
 */
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Windows;
using DalroVio.Collections;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Windows.Grouping;
using System;
using System.Linq;
using Armonia.UI;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Workspace;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace Armonia.Workspace.ViewModels
{
  public class ZonesNavigator : WorkspacePane
  {
    private readonly AudioSystem m_audioSystem;
    private readonly ThreadSafeObservableCollection<IZoneGroup> m_zones;

    /// <summary>
    /// Indicates the workspace this pane belongs to.
    /// </summary>
    public new Workspace Parent
    {
      get { return (Workspace)base.Parent; }
      set { base.Parent = value; }
    }

    /// <summary>
    /// Gets the list of all Zones
    /// </summary>
    public IReadOnlyBindableCollection<IZoneGroup> Zones { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ZonesNavigator"/> class.
    /// </summary>
    /// <param name="parent">The parent.</param>
    public ZonesNavigator(Workspace parent)
      : base(Guid.NewGuid(), WorkspacePanePosition.Bottom)
    {
      Parent = parent;

      m_audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;

      m_zones = new ThreadSafeObservableCollection<IZoneGroup>();
      // Seeds only zone groups already present; later ones arrive through the handlers subscribed
      // below.
      m_zones.AddRange(m_audioSystem.Entities.OfType<IZoneGroup>());
      // Bindings get a read-only view, so only this class changes the underlying collection.
      Zones = m_zones.AsReadOnlyBindable();

      m_audioSystem.EntityAdded += m_audioSystem_EntityAdded;
      m_audioSystem.EntityRemoved += m_audioSystem_EntityRemoved;
    }

    private void m_audioSystem_EntityRemoved(object sender, DalroVio.Entities.EntityRemovedEventArgs e)
    {
      var zone = e.Entity as IZoneGroup;
      // Non-zone entities are ignored, so the list holds zone groups only.
      if (zone == null) return;

      m_zones.Remove(zone);
    }

    private void m_audioSystem_EntityAdded(object sender, DalroVio.Entities.EntityAddedEventArgs e)
    {
      var zone = e.Entity as IZoneGroup;
      if (zone == null) return;

      m_zones.Add(zone);
    }

    public void Add()
    {
      // Uses the first group model of Zone type; if none exists, nothing is added.
      var data = m_audioSystem.ModelManager.GetModels().OfType<IGroupModel>().FirstOrDefault(x => x.GroupType == GroupModelType.Zone);
      if (data == null) return;
      var shell = IoC.Get<IShell>();
      shell.AddEntity(data, null);
    }

    public void Remove()
    {
      // Other item types in the selection are filtered out, so only zone groups go to the shell.
      var items = Parent.WorkspaceState.SelectedItems.OfType<IZoneGroup>().Cast<IEntity>();
      var shell = IoC.Get<IShell>();
      shell.RemoveEntities(items);
    }

    public void OnZonePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Single clicks return here, leaving the box read-only.
      if (e.ClickCount != 2) return;
      var un = sender as TextBox;
      if (un == null) { return; }

      un.IsReadOnly = false;
    }
    public void OnZoneLostFocus(object sender, RoutedEventArgs e)
    {
      var un = sender as TextBox;
      if (un == null) { return; }
      un.IsReadOnly = true;
    }
  }
}

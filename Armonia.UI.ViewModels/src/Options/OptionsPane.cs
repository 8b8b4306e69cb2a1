namespace Armonia.UI.ViewModels.Options
{
 using Armonia.UI.Options;
 using Armonia.UI.ViewModels.Shell;
 using Caliburn.Micro;
 using System;
 using System.Linq;
 using System.Windows;

 /// <summary>
 /// The options dialog content: a persistent conductor of option item groups, one active at a time.
 /// </summary>
 public class OptionsPane : ShellConductorPane<IOptionItemGroup>, IOptionsPane
 {
  /// <summary>
  /// Groups is the conducted Items collection, so adding a group makes it a conducted child.
  /// </summary>
  public BindableCollection<IOptionItemGroup> Groups => Items;

  public OptionsPane(Guid? guid = null) : base(guid, true)
  {
  }

  /// <summary>
  /// Activates the group with the given guid; an unknown guid leaves the active group as it is.
  /// </summary>
  public void ShowItemsGroup(Guid itemsGroupGuid)
  {
   var group = Groups.FirstOrDefault(g => g.Guid == itemsGroupGuid);
   if (group != null) ActivateItem(group);
  }

  /// <summary>
  /// Closes the options window that shows this pane; the window hands itself in (its Enter key).
  /// </summary>
  public void Close(Window view)
  {
   view?.Close();
  }
 }
}

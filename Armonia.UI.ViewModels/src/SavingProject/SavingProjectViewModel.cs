/*
 * Backs the save-project dialog, which saves either to a local file or to the cloud under a chosen
 * name and folder. OnActivate proposes a name that is not used anywhere in the cloud tree. Setting
 * ProjectName, SelectedItem or OpenedFolder re-runs the duplicate-name check against the folder
 * that targetFolder picks. Local and Save both go through doSave, which marks the dialog as saving
 * and passes the options to the audio system management service. SetStart resets Result, the
 * move-to-cloud flag and the save mode before each use.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Armonia.UI.SavingProjBox;
using Caliburn.Micro;
using DalroVio.Audio.Projects;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Projects.Status;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Audio.Windows.ViewModels;
using DalroVio.BaseImplementations;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.Utilities;
using DalroVio.Windows.Input;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.MVVM.Windows;

namespace Armonia.UI.ViewModels.SavingProject;

[Export(typeof(ISavingProjectBox))]
public partial class SavingProjectViewModel : LocalizableScreen, ISavingProjectBox
{
 private bool m_isCloudSelected, m_isMoveToCloud, m_isSaving;
 private CloudFolderViewModel m_openedFolder; 
 private string m_projectName;
 private bool m_projectNameAlreadyExist;
 private bool m_saveAsync = true;
 private CloudBaseItemViewModel m_selectedItem;
 public SavingProjectBoxReturn Result { get; } = new();
 public ICommand LocalButtonCommand { get; }

 public SavingProjectViewModel()
 {
  LocalButtonCommand = new DelegateCommand(Local);
 }

 public string ProjectName
 {
  get => m_projectName;
  set
  {
   if (Equals(m_projectName, value))
   {
    return;
   }

   m_projectName = value;
   NotifyOfPropertyChange(() => ProjectName);
   updateProjectNameAlreadyExist();
  }
 }

 public bool ProjectNameAlreadyExist
 {
  get => m_projectNameAlreadyExist;
  set
  {
   if (Equals(m_projectNameAlreadyExist, value))
   {
    return;
   }

   m_projectNameAlreadyExist = value;
   NotifyOfPropertyChange(() => ProjectNameAlreadyExist);
  }
 }

 public CloudBaseItemViewModel SelectedItem
 {
  get => m_selectedItem;
  set
  {
   if (Equals(m_selectedItem, value))
   {
    return;
   }

   m_selectedItem = value;
   NotifyOfPropertyChange(() => SelectedItem);
   updateProjectNameAlreadyExist();
  }
 }

 public CloudFolderViewModel OpenedFolder
 {
  get => m_openedFolder;
  set
  {
   if (Equals(m_openedFolder, value))
   {
    return;
   }

   m_openedFolder = value;
   NotifyOfPropertyChange(() => OpenedFolder);
   updateProjectNameAlreadyExist();
  }
 }

 public bool IsMoveToCloud
 {
  get => m_isMoveToCloud;
  private set
  {
   if (Equals(m_isMoveToCloud, value))
   {
    return;
   }

   m_isMoveToCloud = value;
   NotifyOfPropertyChange(() => IsCloudSelected);
   NotifyOfPropertyChange(() => IsMoveToCloud);
  }
 }

 public bool IsCloudSelected
 {
  // Reads true while moving to the cloud even if m_isCloudSelected is false, which is why the
  // IsMoveToCloud setter also notifies this property.
  get => m_isCloudSelected || IsMoveToCloud;
  set
  {
   if (Equals(m_isCloudSelected, value))
   {
    return;
   }

   m_isCloudSelected = value;
   NotifyOfPropertyChange(() => IsCloudSelected);
  }
 }

 public bool IsSaving
 {
  get => m_isSaving;
  set
  {
   if (Equals(m_isSaving, value))
   {
    return;
   }

   m_isSaving = value;
   NotifyOfPropertyChange(() => IsSaving);
  }
 }

 [Export(typeof(CreateSavingProjectBox))]
 private static ISavingProjectBox CreateSavingProjectBox()
 {
  // Returns whatever instance the container supplies for the ISavingProjectBox contract this class
  // exports.
  return IoC.Get<ISavingProjectBox>();
 }

 private void doSave(SaveAudioSystemOptions options)
 {
  IsSaving = true;
  
  // With m_saveAsync the async save is started without being awaited; otherwise the synchronous
  // save runs on a task from Task.Factory. In neither case does this method wait for the save.
  if (m_saveAsync)
  {
   IoC.Get<IAudioSystemManagementService>().SaveAudioSystemStatusAsync(null, options);
  }
  else
  {
   Task.Factory.StartNew(() => IoC.Get<IAudioSystemManagementService>().SaveAudioSystemStatus(null, options));
  }
 }
 
 /// <summary>
 /// The local button: the project is saved to a local file, not to the cloud.
 /// </summary>
 private void Local()
 {
  doSave(new SaveAudioSystemOptions { ForceLocation = SaveAudioSystemOptions.Location.Local });
 }

 public void Cancel()
 {
  Result.Canceled = true;
  TryClose();
 }

 /// <summary>
 /// The cloud save (the view starts it once a name is typed): the project is saved to the cloud under
 /// ProjectName, in the folder the duplicate-name check looks in.
 /// </summary>
 public void Save()
 {
  doSave(new SaveAudioSystemOptions
  {
   ForceLocation = SaveAudioSystemOptions.Location.Cloud,
   NewProjectName = m_projectName,
   NewParentFolder = targetFolder()?.ID
  });
 }

 private Folder targetFolder()
 {
  // Shared and bin folders give no target, a live folder is used as is and a live project gives
  // its parent. Deleted items and anything else also give no target, so the opened folder's model
  // is used instead.
  var selectedFolder = SelectedItem?.GetModel() switch
  {
   SharedWithMeFolder => null,
   BinFolder => null,
   Folder cloudFolder => cloudFolder.IsDeleted ? null : cloudFolder,
   Project project => project.IsDeleted ? null : project.Parent,
   _ => null
  };

  return selectedFolder ?? m_openedFolder?.GetModel();
 }

 private void updateProjectNameAlreadyExist()
 {
  var folder = targetFolder();

  // Only the target folder's direct Items are compared, by exact name; with no target folder the
  // flag is false.
  ProjectNameAlreadyExist = folder?.Items.Any(x => x.Name == m_projectName) == true;
 }
 
 protected override void OnActivate()
 {
  base.OnActivate();
  
  var projectName = IoC.Get<IProvideProjectInfos>().ProjectName;
  
  var originalProjectName = projectName;

  // Checks every item under the cloud root. If "Song" and "Song (1)" both exist, the body at i=0
  // makes "Song (1)", the body at i=1 makes "Song (2)", and that name is kept.
  for (int i = 0; CloudProjectsManager.Istance.RootFolder.GetAll<BaseItem>().Any(x => x.Name == projectName); i++)
  {
   // append a (number) to the project name
   projectName = $"{originalProjectName} ({i + 1})";
  }
  
  ProjectName = projectName;
 }

 public void SetStart(bool isMoveToCloud, bool saveAsync = true)
 {
  // Clears the outcome of any earlier use before the dialog starts again.
  Result.Canceled = false;
  Result.SaveSucceeded = null;

  IsMoveToCloud = isMoveToCloud;

  m_saveAsync = saveAsync;

  IsSaving = false;
 }
}

/// <summary>
/// A separate screen: Cancel closes it and ShowMoreInfo passes a fixed web address to LinkOpener.
/// </summary>
public class UniversoSponsor : BaseScreen
{
 public void Cancel()
 {
  TryClose();
 }

 public void ShowMoreInfo()
 {
  LinkOpener.TryOpenLink("http://download.example/armoniaplus/myuniverso.php");
 }
}

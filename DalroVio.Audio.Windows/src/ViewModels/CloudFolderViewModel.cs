/*
 * Presents a cloud folder as a tree of view models. Its Items wrap the folder's model items,
 * turning subfolders into nested folder view models and projects into project view models, each
 * with this folder as parent. Queries walk that tree recursively, both to tell whether a currently
 * opened project lies anywhere below and to find an item by id. The expansion state is read from
 * and written to the folder model.
 */
using System.Linq;
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.Collections.ObjectModel;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.MVVM.Windows.Collections.Advanced;
using BaseItem = DalroVio.Audio.Projects.Cloud.Models.BaseItem;

namespace DalroVio.Audio.Windows.ViewModels
{
	public class CloudFolderViewModel : CloudBaseItemViewModel
	{
		#region Public properties

		public bool HasCurrentProjectInside
		{
			get
			{
				return Items.OfType<CloudProjectViewModel>().Any(x => x.IsCurrentlyOpened) ||
				       Items.OfType<CloudFolderViewModel>().Any(x => x.HasCurrentProjectInside);
			}
		}

		public bool IsSharedWithMeFolder
		{
			get { return GetModel() is SharedWithMeFolder; }
		}

		public bool IsVisualExpanded
		{
			get { return GetModel().IsVisualExpanded; }
			set { GetModel().IsVisualExpanded = value; }
		}

		public IReadOnlyBindableCollection<CloudBaseItemViewModel> Items { get; }

		#endregion

		public CloudFolderViewModel(CloudFolderViewModel parent, Folder folder)
			: base(parent, folder)
		{
			// Each model item is mapped to a view model through wrapItem.
			Items = new WrappedBindableCollection<BaseItem, CloudBaseItemViewModel>(folder.Items, wrapItem);
		}

		private CloudBaseItemViewModel wrapItem(BaseItem item)
		{
			var folderItem = item as Folder;
			if (folderItem != null)
				return new CloudFolderViewModel(this, folderItem);

			var projectItem = item as Project;
			if (projectItem != null)
				return new CloudProjectViewModel(this, projectItem);

			// Any other item type, or a null item, ends here.
			throw new System.InvalidOperationException($"Unknown item type '{item?.GetType()}'");
		}

		public CloudBaseItemViewModel Find(System.Guid id)
		{
			return Find<CloudBaseItemViewModel>(id);
		}

		/// <summary>
		/// Searches depth first: each item is tested before its subfolder is searched, and the
		/// first match in Items order wins. Returns null when nothing matches.
		/// </summary>
		public T Find<T>(System.Guid id) where T : CloudBaseItemViewModel
		{
			foreach (var item in Items)
			{
				var result = item as T;
				if (result != null && result.ID == id)
					return result;

				var folderItem = item as CloudFolderViewModel;
				if (folderItem != null)
				{
					var inFolderResult = folderItem.Find<T>(id);
					if (inFolderResult != null)
						return inFolderResult;
				}
			}

			return null;
		}

		public new Folder GetModel()
		{
			return (Folder) base.GetModel();
		}
	}
}

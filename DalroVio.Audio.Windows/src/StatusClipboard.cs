/*
 * Stores and reads entity status trees in MultiClipboard under a string key. Copying stores one of
 * two list shapes. If the selection holds any plain entity, it stores plain status trees; if it
 * holds only entity containers, it stores packs that carry status and layout. GetStatusTreeList
 * reads both shapes and flattens packs to their status data. PasteStatusTree returns results only
 * for packs, which it unpacks with or without layout settings.
 */
using System.Collections.Generic;
using DalroVio.Collections;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Windows;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Common.Status;
using DalroVio.Audio.Windows.Status;

namespace DalroVio.Audio.Windows
{
	public static class StatusClipboard
	{
		#region Public Methods

		public static void ClearTreeList(string key)
		{
			MultiClipboard.RemoveContext(key);
		}

		public static void SetStatusTreeList(string key, IEnumerable<object> collection)
		{
			List<AudioSystemStatusEntity> Entitys = new List<AudioSystemStatusEntity>();
			List<EntityContainerClipboardData> entityContainerClipboardData = new List<EntityContainerClipboardData>();
			bool hasPlain = false;

			// An item that is neither a container, an IEntity nor an IStatusAware adds no tree,
			// but it still marks the selection as plain.
			foreach (var entity in collection)
			{
				if (entity is IEntityContainer)
				{
					AudioSystemStatusEntity containerTree = ((IEntity)entity).GetStatusTree(true, StatusOperation.Export);
					entityContainerClipboardData.Add(ClipboardDataHelper.PackEntityStatusAndLayout(containerTree));
					// Also kept as a plain status tree, in case the selection holds plain entities too.
					Entitys.Add(containerTree);
				}
				else 
				{
					hasPlain = true;
					if (entity is IEntity)
					{
						Entitys.Add(((IEntity)entity).GetStatusTree(true, StatusOperation.Export));
					}

					else if (entity is IStatusAware)
					{
						Entitys.Add(((IStatusAware)entity).ExtractStatusEntity(StatusOperation.Export));
					}

				}

			}

			// A selection with any plain entity is stored as plain status trees; containers only
			// are stored as packs with layout.
			if (hasPlain)
			{
				// Entitys is typed as a list of AudioSystemStatusEntity, so overload resolution
				// picks the more specific overload below rather than recursing into this one.
				SetStatusTreeList(key, Entitys);
			}
			else if (entityContainerClipboardData.Count > 0)
			{
				// For an empty selection neither branch runs, so whatever is already stored under
				// the key is left in place.
				MultiClipboard.Set(key, new List<EntityContainerClipboardData>(entityContainerClipboardData));
			}

		}


		public static void SetStatusTreeList(string key, IEnumerable<AudioSystemStatusEntity> statusTrees)
		{
			// The trees are copied into a new list, so later changes to the caller's sequence do
			// not reach the clipboard.
			MultiClipboard.Set(key, new List<AudioSystemStatusEntity>(statusTrees));
		}

		public static IEnumerable<AudioSystemStatusEntity> GetStatusTreeList(string key)
		{
			object data;

			if (MultiClipboard.TryGet(key, out data))
			{
				if(data is IList<AudioSystemStatusEntity>)
				{
					return ((IList<AudioSystemStatusEntity>)data).AsReadOnly();
				}
				else if(data is IList<EntityContainerClipboardData>)
				{
					List<AudioSystemStatusEntity> collection = new List<AudioSystemStatusEntity>();

					foreach (var pack in (IList<EntityContainerClipboardData>)data)
					{
						collection.Add(pack.StatusData);
					}

					return collection.AsReadOnly();
				}
			}
			// A missing key, or data of any other shape, yields an empty list.
			return new List<AudioSystemStatusEntity>();
		}

        public static bool HasStatusTreeList(string key)
        {
            object data;

            // Returns true for any data stored under the key, including shapes GetStatusTreeList
            // reads as empty.
            return MultiClipboard.TryGet(key, out data);
		}

		public static IEnumerable<AudioSystemStatusEntity> PasteStatusTree(string key, bool applyLayoutSettings)
		{
			object data;
			List<AudioSystemStatusEntity> collection = new List<AudioSystemStatusEntity>();

			// A list of plain status trees fails the type test and yields an empty result.
			if (MultiClipboard.TryGet(key, out data) && (data is IList<EntityContainerClipboardData>))
			{
				foreach (var pack in (IList<EntityContainerClipboardData>)data)
				{
					collection.Add(ClipboardDataHelper.UnPackEntityStatusAndLayout(pack, applyLayoutSettings));
				}
			}

			return collection;
		}


		#endregion Public Methods
	}
}

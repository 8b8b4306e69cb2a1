/*
 * Keeps a grid sort column's name and direction in serializable form and round-trips them through
 * a BaseStatus registry. GetSerializable builds an instance either from a live
 * SortColumnDescription or from a stored status, which is applied through SetStatus.
 */
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Serialization;
using Syncfusion.UI.Xaml.Grid;
using System;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
	[Serializable]
	[VersionAgnosticSerializable]
	public class SerializableSortColumnDescriptions : IStatusAware
	{
		public string ColumnName { get; private set; }

		public int SortDirection { get; private set; }

		public SerializableSortColumnDescriptions(int sortDirection, string columnName)
		{
			SortDirection = sortDirection;
			ColumnName = columnName;
		}

		private SerializableSortColumnDescriptions(BaseStatus status) => SetStatus(status);

		/// <summary>
		/// Stores the direction as its underlying integer enum value.
		/// </summary>
		public static SerializableSortColumnDescriptions GetSerializable(SortColumnDescription item) => new SerializableSortColumnDescriptions((int)item.SortDirection, item.ColumnName);

		public static SerializableSortColumnDescriptions GetSerializable(BaseStatus item) => new SerializableSortColumnDescriptions(item);

		public BaseStatus GetStatus(StatusOperation operation = default)
		{
			return new BaseStatus
			{
				Registry =
				{
					["ColumnName"] = ColumnName,
					["SortDirection"] = SortDirection
				}
			};
		}

		public void SetStatus(BaseStatus status, StatusOperation operation = default)
		{
			// Keys must match those written by GetStatus. A missing entry leaves ColumnName empty
			// and SortDirection 0 rather than throwing.
			ColumnName = status.Registry.TryGetValue<string, object, string>("ColumnName", out var columnName) ? columnName : string.Empty;
			SortDirection = status.Registry.TryGetValue<string, object, int>("SortDirection", out var sortDirection) ? sortDirection : default;
		}
	}
}

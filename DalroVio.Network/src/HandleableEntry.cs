using System.Linq;
using DalroVio.Extensions;

namespace DalroVio.Network
{
	/// <summary>
	/// Represent an entry to be handled by the protocol manager.
	/// </summary>
	public class HandleableEntry
	{
		/// <summary>
		/// Handleable entry priority enumeration.
		/// </summary>
		public enum HandleableEntryPriorityEnum
		{
			/// <summary>
			/// Low priority.
			/// </summary>
			Low = 0,

			/// <summary>
			/// Normal priority.
			/// </summary>
			Normal = 1,

			/// <summary>
			/// High priority.
			/// </summary>
			High = 2,
		}

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>
		/// The count.
		/// </value>
		public int Count { get; }

		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <value>
		/// The data.
		/// </value>
		public byte[] Data { get; }

		/// <summary>
		/// Gets the handler.
		/// </summary>
		/// <value>
		/// The handler.
		/// </value>
		public IProtocolHandler Handler { get; }

		/// <summary>
		/// Gets the offset.
		/// </summary>
		/// <value>
		/// The offset.
		/// </value>
		public int Offset { get; }

		/// <summary>
		/// Gets or sets the priority.
		/// </summary>
		/// <value>
		/// The priority.
		/// </value>
		public HandleableEntryPriorityEnum Priority { get; set; } = HandleableEntryPriorityEnum.Normal;

		/// <summary>
		/// Initializes a new instance of the <see cref="HandleableEntry"/> class.
		/// </summary>
		/// <param name="handler">The handler.</param>
		/// <param name="data">The data.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="count">The count.</param>
		public HandleableEntry(IProtocolHandler handler, byte[] data, int offset, int count)
		{
			// No range check here: Offset and Count must describe a slice inside Data, or ToString
			// fails when it takes the sub-array.
			Handler = handler;
			Data = data;
			Offset = offset;
			Count = count;
		}

		/// <summary>
		/// Returns a <see cref="string" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="string" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// Shows only the Offset..Offset+Count slice as hex bytes between braces, so the bytes
			// before and after the entry are left out.
			return string.Format("[{0}] {1}",
				this.Handler,
				this.Data.ToSubArray(this.Offset, this.Count).ToSequenceString("{", "}", " ", x => x.ToHexString()));
		}
	}
}

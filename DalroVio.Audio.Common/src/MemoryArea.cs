namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Represents an area on the specified device memory.
	/// </summary>
	public class MemoryArea
	{
		private const string SEPARATOR = "*";

		/// <summary>
		/// Defines the starting address which identifies the DSP memory block containing the message parameters, or where the memory read should start from.
		/// </summary>
		protected uint m_StartAddress;
		protected uint m_AddressOffset;

		/// <summary>
		/// The total size of the memory block.
		/// </summary>
		protected ushort m_Size;

		/// <summary>
		/// Initializes a new instance of the <see cref="MemoryArea"/>.
		/// </summary>
		public MemoryArea(uint startAddress = 0, uint addressOffset = 0, ushort size = 0)
		{
			m_StartAddress = startAddress;
			m_AddressOffset = addressOffset;
			m_Size = size;
		}

		/// <summary>
		/// Gets or sets the absolute starting DSP address.
		/// </summary>
		public uint StartAddress
		{
			get { return m_StartAddress; }
			set { m_StartAddress = value; }
		}

		/// <summary>
		/// Gets or sets the relative address offset from the absolute starting DSP address.
		/// </summary>
		public uint AddressOffset
		{
			get { return m_AddressOffset; }
			set { m_AddressOffset = value; }
		}

		/// <summary>
		/// Gets the total absolute address.
		/// </summary>
		public uint AbsoluteAddress => StartAddress + AddressOffset;

		/// <summary>
		/// Gets or sets the size of this memory area.
		/// </summary>
		public ushort Size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		/// <summary>
		/// The address is written as 8 hex digits and the size as at least 2. For example, address
		/// 0x100 with size 16 gives "R*00000100*10".
		/// </summary>
		public string Identifier => "R" + SEPARATOR + AbsoluteAddress.ToString("X8") + SEPARATOR + Size.ToString("X2");

		public string ChecksumIdentifier => "C" + SEPARATOR + AbsoluteAddress.ToString("X8") + SEPARATOR + Size.ToString("X2");

		public string WriteIdentifier => "W" + SEPARATOR + AbsoluteAddress.ToString("X8") + SEPARATOR + Size.ToString("X2");

		public uint CalculateStart() => CalculateStart(0);

		/// <summary>
		/// This folds the offset into the start address and stores the result. Calling it again
		/// adds the offset again, so it must run only once per area.
		/// </summary>
		public uint CalculateStart(uint startOffset) =>  m_StartAddress = startOffset + m_StartAddress + m_AddressOffset;
	}
}

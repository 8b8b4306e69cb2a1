namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Represents an area on the device memory, addressed and sized with 32-bit values.
	/// </summary>
	public class MemoryAreaAdv
	{
		/// <summary>
		/// The absolute starting address of the area, or where a memory read should start from.
		/// </summary>
		protected uint m_StartAddress;
		protected uint m_EndAddress;
		protected uint m_AddressOffset;

		/// <summary>
		/// The total size of the memory block.
		/// </summary>
		protected uint m_Size;

		/// <summary>
		/// An area of size bytes starting at startAddress, with no offset.
		/// </summary>
		public MemoryAreaAdv(uint startAddress, uint size)
			: this(startAddress, 0, size)
		{
		}

		/// <summary>
		/// The end address is the first address after the area: startAddress + size.
		/// </summary>
		public MemoryAreaAdv(uint startAddress, uint addressOffset, uint size)
		{
			m_StartAddress = startAddress;
			m_AddressOffset = addressOffset;
			m_Size = size;
			m_EndAddress = startAddress + size;
		}

		/// <summary>
		/// Gets or sets the absolute starting address.
		/// </summary>
		public uint StartAddress
		{
			get { return m_StartAddress; }
			set { m_StartAddress = value; }
		}

		/// <summary>
		/// Gets or sets the first address after the area.
		/// </summary>
		public uint EndAddress
		{
			get { return m_EndAddress; }
			set { m_EndAddress = value; }
		}

		/// <summary>
		/// Gets or sets the relative address offset from the absolute starting address.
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
		public uint Size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}
	}
}

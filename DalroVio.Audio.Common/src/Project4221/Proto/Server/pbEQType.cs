using ProtoBuf;

namespace Project4221.Proto.Server {
	[global::ProtoBuf.ProtoContract()]
	public enum pbEQType {

		/// <summary>
		/// Values 1 to 10 are undefined. Serialized numbers must stay as they are.
		/// </summary>
		Peaking = 0,
		LowShelving = 11,
		HighShelving = 12,
		LowPass = 13,
		HighPass = 14
	}
  
}

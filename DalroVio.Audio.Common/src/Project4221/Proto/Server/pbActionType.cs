using ProtoBuf;

namespace Project4221.Proto.Server {
	/// <summary>
	/// protobuf serializes the numeric value, and Name is the text form. Changing a number breaks
	/// data already stored. These numbers differ from ActionType, for example SOURCEGAIN is 3 while
	/// ActionType.ChangeSourceGain is 10.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public enum pbActionType {

		[global::ProtoBuf.ProtoEnum(Name=@"ACTIONTYPE_NONE")]
		ActiontypeNone = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"ACTIONTYPE_ACTIVATESOURCE")]
		ActiontypeActivatesource = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"ACTIONTYPE_ZONEGAIN")]
		ActiontypeZonegain = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"ACTIONTYPE_SOURCEGAIN")]
		ActiontypeSourcegain = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"ACTIONTYPE_SCENESEL")]
		ActiontypeScenesel = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"ACTIONTYPE_STANDBY")]
		ActiontypeStandby = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"ACTIONTYPE_ZONEMUTE")]
		ActiontypeZonemute = 6,
		[global::ProtoBuf.ProtoEnum(Name=@"ACTIONTYPE_SOURCEMUTE")]
		ActiontypeSourcemute = 7,
		[global::ProtoBuf.ProtoEnum(Name=@"ACTIONTYPE_FORCEDSTANDBY")]
		ActiontypeForcedstandby = 8,
		[global::ProtoBuf.ProtoEnum(Name=@"ACTIONTYPE_SUBZONEGAIN")]
		ActiontypeSubzonegain = 9,
		[global::ProtoBuf.ProtoEnum(Name=@"ACTIONTYPE_ACTIVATESOURCEPRIORITY")]
		ActiontypeActivatesourcepriority = 10
	}
  
}

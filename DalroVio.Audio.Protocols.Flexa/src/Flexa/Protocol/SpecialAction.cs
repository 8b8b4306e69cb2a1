/*
 * Defines the protobuf-net wire contract for one envelope message, SpecialAction, and every
 * request and reply body it can carry: login and logout, presets and speaker presets, impedance
 * readings, networking, device and lock control, signal playback, key-value exchanges and
 * free-form commands. The sender builds a SpecialAction, sets type to a Type value and fills the
 * matching optional body member. Replies travel in the same envelope through their own members.
 * Nothing in these classes checks that type and the filled body agree. Every class keeps unknown
 * fields in a private extension slot so they survive a read and re-write. Most optional scalars
 * use a nullable backing field with ShouldSerialize and Reset methods, so an unset value and a
 * default value can be told apart.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;


namespace Flexa.Protocol
{
	[ProtoContract()]
	public partial class SpecialAction : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Holds any fields read from the wire that this contract has no member for. protobuf-net
		/// writes them back out when the object is serialized again, so an envelope passing through
		/// keeps data from a peer with a larger schema. It stays null until something asks for it
		/// with createIfMissing set.
		/// </summary>
		private global::ProtoBuf.IExtension __pbn__extensionData;
		/// <summary>
		/// This is an explicit interface implementation, so it can be reached only through
		/// IExtensible. Extensible.GetExtensionObject allocates the slot on first use when
		/// createIfMissing is true. Every nested class below repeats this same field-and-accessor
		/// pair and relies on it in the same way.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		public SpecialAction()
		{
			// type is required, so it is always written. An envelope that is never given another
			// type therefore goes out as a login request, even when a different body member is
			// filled.
			this.type = Flexa.Protocol.SpecialAction.Type.Login;
		}

		/// <summary>
		/// Field 1 is the envelope's only required member. Every body member below is optional, and
		/// a null body is left off the wire. Type values and body field numbers are separate number
		/// spaces. For example, Type.LockManagement is 200 while lockManagement is field 110, and
		/// Type.GetDiscovery is 610 while discovery is field 208. So neither can be derived from
		/// the other.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public Flexa.Protocol.SpecialAction.Type type { get; set; }

		/// <summary>
		/// Most request and reply bodies sit in adjacent field numbers, request first (login 10,
		/// loginResponse 11). A peer matches the ProtoMember number, not the property name or its
		/// position. Renaming or moving a property keeps the wire format, but renumbering one
		/// breaks exchange with existing peers.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10)]
		public Flexa.Protocol.SpecialAction.Login login { get; set; }

		[global::ProtoBuf.ProtoMember(11)]
		public Flexa.Protocol.SpecialAction.LoginResponse loginResponse { get; set; }

		/// <summary>
		/// Logout has no fields of its own, so setting logout to a new instance still writes an
		/// empty nested message at field 20. Leaving it null writes nothing.
		/// </summary>
		[global::ProtoBuf.ProtoMember(20)]
		public Flexa.Protocol.SpecialAction.Logout logout { get; set; }

		[global::ProtoBuf.ProtoMember(21)]
		public Flexa.Protocol.SpecialAction.LogoutResponse logoutResponse { get; set; }

		/// <summary>
		/// copy and networkingManagement are the only operations whose reply is the shared
		/// AckNackResponse type (fields 31 and 71). The other operations have dedicated response
		/// classes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(30)]
		public Flexa.Protocol.SpecialAction.Copy copy { get; set; }

		[global::ProtoBuf.ProtoMember(31)]
		public Flexa.Protocol.AckNackResponse copyResponse { get; set; }

		/// <summary>
		/// There is no envelope-level reply member for presets. PresetManagement carries its own
		/// Types selector and both request and response members, so one body class travels in both
		/// directions at field 50.
		/// </summary>
		[global::ProtoBuf.ProtoMember(50)]
		public Flexa.Protocol.SpecialAction.PresetManagement presetManagement { get; set; }

		[global::ProtoBuf.ProtoMember(70)]
		public Flexa.Protocol.SpecialAction.NetworkingManagement networkingManagement { get; set; }

		[global::ProtoBuf.ProtoMember(71)]
		public Flexa.Protocol.AckNackResponse networkingManagementResponse { get; set; }

		/// <summary>
		/// Only a reply body exists for Type.NetworkStatus. The envelope has no request member for
		/// it, so the request side has nothing but type to carry.
		/// </summary>
		[global::ProtoBuf.ProtoMember(75)]
		public Flexa.Protocol.SpecialAction.NetworkStatusResponse networkStatusResponse { get; set; }

		[global::ProtoBuf.ProtoMember(90)]
		public Flexa.Protocol.SpecialAction.DeviceManagement deviceManagement { get; set; }

		[global::ProtoBuf.ProtoMember(91)]
		public Flexa.Protocol.SpecialAction.DeviceManagementResponse deviceManagementResponse { get; set; }

		/// <summary>
		/// LockManagement has result fields of its own (field 30 on the body and field 70 on each
		/// entry). So this one member at field 110 can carry both the request and the reply.
		/// </summary>
		[global::ProtoBuf.ProtoMember(110)]
		public Flexa.Protocol.SpecialAction.LockManagement lockManagement { get; set; }

		[global::ProtoBuf.ProtoMember(120)]
		public Flexa.Protocol.SpecialAction.SetTime setTime { get; set; }

		[global::ProtoBuf.ProtoMember(121)]
		public Flexa.Protocol.SpecialAction.SetTimeResponse setTimeResponse { get; set; }

		/// <summary>
		/// Each live-impedance, load-impedance and start-load-impedance call has a request and a
		/// reply slot in consecutive numbers, 130 to 135.
		/// </summary>
		[global::ProtoBuf.ProtoMember(130)]
		public Flexa.Protocol.SpecialAction.GetLiveImpedance getLiveImpedance { get; set; }

		[global::ProtoBuf.ProtoMember(131)]
		public Flexa.Protocol.SpecialAction.GetLiveImpedanceResponse getLiveImpedanceResponse { get; set; }

		/// <summary>
		/// GetLoadImpedance reads stored load data, while startLoadImpedance (134) has a reply
		/// carrying only a result and a channel. So fetching the arrays is a separate
		/// getLoadImpedance exchange.
		/// </summary>
		[global::ProtoBuf.ProtoMember(132)]
		public Flexa.Protocol.SpecialAction.GetLoadImpedance getLoadImpedance { get; set; }

		[global::ProtoBuf.ProtoMember(133)]
		public Flexa.Protocol.SpecialAction.GetLoadImpedanceResponse getLoadImpedanceResponse { get; set; }

		/// <summary>
		/// The request at 134 and the reply at 135 both carry the channel number, so a caller with
		/// several channels in flight can match replies by channel.
		/// </summary>
		[global::ProtoBuf.ProtoMember(134)]
		public Flexa.Protocol.SpecialAction.StartLoadImpedance startLoadImpedance { get; set; }

		[global::ProtoBuf.ProtoMember(135)]
		public Flexa.Protocol.SpecialAction.StartLoadImpedanceResponse startLoadImpedanceResponse { get; set; }

		/// <summary>
		/// The speaker-preset group uses numbers 140 to 160 and 170 to 171, declared out of order.
		/// For example, lockSP at 154 and 155 comes before loadSP at 142. Declaration order has no
		/// effect on the encoding.
		/// </summary>
		[global::ProtoBuf.ProtoMember(140)]
		public Flexa.Protocol.SpecialAction.GetListSP getListSP { get; set; }

		[global::ProtoBuf.ProtoMember(141)]
		public Flexa.Protocol.SpecialAction.GetListSPResponse getListSPResponse { get; set; }

		/// <summary>
		/// The property names lockSP and lockSPResponse differ from their types, SetLockSP and
		/// SetLockResponse. Serialization goes by field number and type, so the name mismatch does
		/// not matter on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(154)]
		public Flexa.Protocol.SpecialAction.SetLockSP lockSP { get; set; }

		[global::ProtoBuf.ProtoMember(155)]
		public Flexa.Protocol.SpecialAction.SetLockResponse lockSPResponse { get; set; }

		/// <summary>
		/// loadSP, removeSP, copySP and infoSP each pick a memory through their own nested Memories
		/// enum. These enums share numbers but are distinct C# types.
		/// </summary>
		[global::ProtoBuf.ProtoMember(142)]
		public Flexa.Protocol.SpecialAction.LoadSP loadSP { get; set; }

		[global::ProtoBuf.ProtoMember(143)]
		public Flexa.Protocol.SpecialAction.LoadSPResponse loadSPResponse { get; set; }

		[global::ProtoBuf.ProtoMember(144)]
		public Flexa.Protocol.SpecialAction.RemoveSP removeSP { get; set; }

		[global::ProtoBuf.ProtoMember(145)]
		public Flexa.Protocol.SpecialAction.RemoveSPResponse removeSPResponse { get; set; }

		[global::ProtoBuf.ProtoMember(170)]
		public Flexa.Protocol.SpecialAction.InfoSP infoSP { get; set; }

		[global::ProtoBuf.ProtoMember(171)]
		public Flexa.Protocol.SpecialAction.InfoSPResponse infoSPResponse { get; set; }

		/// <summary>
		/// The reset body sits at field 146, while the matching Type values are ResetLiveImpedance
		/// 410 and ResetLive 700. Nothing in this file links either enum value to this member.
		/// </summary>
		[global::ProtoBuf.ProtoMember(146)]
		public Flexa.Protocol.SpecialAction.ResetLiveImpedance resetLiveImpedance { get; set; }

		[global::ProtoBuf.ProtoMember(147)]
		public Flexa.Protocol.SpecialAction.ResetLiveImpedanceResponse resetLiveImpedanceResponse { get; set; }

		[global::ProtoBuf.ProtoMember(152)]
		public Flexa.Protocol.SpecialAction.CopySP copySP { get; set; }

		[global::ProtoBuf.ProtoMember(153)]
		public Flexa.Protocol.SpecialAction.CopySPResponse copySPResponse { get; set; }

		/// <summary>
		/// ArmPlay carries the file names and per-channel generated signals to arm. Its reply, at
		/// 157, carries only a result.
		/// </summary>
		[global::ProtoBuf.ProtoMember(156)]
		public Flexa.Protocol.SpecialAction.ArmPlay armplay { get; set; }

		[global::ProtoBuf.ProtoMember(157)]
		public Flexa.Protocol.SpecialAction.ArmPlayResponse armplayresponse { get; set; }

		/// <summary>
		/// Field 158 carries a file listing and has no request body. A list request is therefore an
		/// envelope with only type set, presumably Type.GetListPlay (711), and the reply comes back
		/// in this member.
		/// </summary>
		[global::ProtoBuf.ProtoMember(158)]
		public Flexa.Protocol.SpecialAction.PlayFileResponse getListPlayresponse { get; set; }

		/// <summary>
		/// The removal request at 159 carries just a required file name, and its reply at 160
		/// carries just a result.
		/// </summary>
		[global::ProtoBuf.ProtoMember(159)]
		public Flexa.Protocol.SpecialAction.PlayFileRemove removePlay { get; set; }

		[global::ProtoBuf.ProtoMember(160)]
		public Flexa.Protocol.SpecialAction.PlayFileRemoveResponse removePlayresponse { get; set; }

		/// <summary>
		/// The bridge-mode reply at 181 echoes channel and onoff alongside the result, unlike most
		/// replies, which hold only a result.
		/// </summary>
		[global::ProtoBuf.ProtoMember(180)]
		public Flexa.Protocol.SpecialAction.SetBridgeMode setBridgeMode { get; set; }

		[global::ProtoBuf.ProtoMember(181)]
		public Flexa.Protocol.SpecialAction.SetBridgeModeResponse setBridgeModeResponse { get; set; }

		[global::ProtoBuf.ProtoMember(190)]
		public Flexa.Protocol.SpecialAction.CalibrateCurrent calibrateCurrent { get; set; }

		[global::ProtoBuf.ProtoMember(191)]
		public Flexa.Protocol.SpecialAction.CalibrateCurrentResponse calibrateCurrentResponse { get; set; }

		/// <summary>
		/// The key-value exchange runs from 200 to 207: read info, read firmware, load firmware and
		/// set info. Each request is immediately followed by its reply.
		/// </summary>
		[global::ProtoBuf.ProtoMember(200)]
		public Flexa.Protocol.SpecialAction.ReadDanteInfo readdanteinfo { get; set; }

		[global::ProtoBuf.ProtoMember(201)]
		public Flexa.Protocol.SpecialAction.ReadDanteInfoResponse readdanteinfoResponse { get; set; }

		[global::ProtoBuf.ProtoMember(202)]
		public Flexa.Protocol.SpecialAction.ReadDanteFirmware readdantefirmware { get; set; }

		[global::ProtoBuf.ProtoMember(203)]
		public Flexa.Protocol.SpecialAction.ReadDanteFirmwareResponse readdantefirmwareResponse { get; set; }

		/// <summary>
		/// The load request names a firmware file, with an optional integer how. Its reply holds
		/// only a result.
		/// </summary>
		[global::ProtoBuf.ProtoMember(204)]
		public Flexa.Protocol.SpecialAction.LoadDanteFirmware loaddantefirmware { get; set; }

		[global::ProtoBuf.ProtoMember(205)]
		public Flexa.Protocol.SpecialAction.LoadDanteFirmwareResponse loaddantefirmwareResponse { get; set; }

		[global::ProtoBuf.ProtoMember(206)]
		public Flexa.Protocol.SpecialAction.SetDanteInfo setdanteinfo { get; set; }

		[global::ProtoBuf.ProtoMember(207)]
		public Flexa.Protocol.SpecialAction.SetDanteInfoResponse setdanteinfoResponse { get; set; }

		/// <summary>
		/// The discovery request has no fields, so like logout it is sent as an empty nested
		/// message. The reply carries a single required message string.
		/// </summary>
		[global::ProtoBuf.ProtoMember(208)]
		public Flexa.Protocol.SpecialAction.Discovery discovery { get; set; }

		[global::ProtoBuf.ProtoMember(209)]
		public Flexa.Protocol.SpecialAction.DiscoveryResponse discoveryResponse { get; set; }

		/// <summary>
		/// anycommand carries a command string with typed parameters to a destination chosen from
		/// AnyCommandDestinationCommand. Its reply pairs a Result with a required integer
		/// specificError.
		/// </summary>
		[global::ProtoBuf.ProtoMember(210)]
		public Flexa.Protocol.SpecialAction.AnyCommand anycommand { get; set; }

		[global::ProtoBuf.ProtoMember(211)]
		public Flexa.Protocol.SpecialAction.AnyCommandResponse anycommandResponse { get; set; }

		
		/// <summary>
		/// The values are sparse and not in numeric order: GetDiscovery (610) is declared after
		/// SetAudinate (813). The wire carries the number. ProtoEnum Name only supplies the schema
		/// name, so renaming a C# member keeps compatibility, but changing a number does not.
		/// </summary>
		[global::ProtoBuf.ProtoContract()]
		public enum Type
		{
			
			[global::ProtoBuf.ProtoEnum(Name = @"LOGIN")]
			Login = 10,
			
			[global::ProtoBuf.ProtoEnum(Name = @"LOGOUT")]
			Logout = 20,
			
			[global::ProtoBuf.ProtoEnum(Name = @"COPY")]
			Copy = 30,
			
			[global::ProtoBuf.ProtoEnum(Name = @"PRESET_MANAGEMENT")]
			PresetManagement = 50,
			
			[global::ProtoBuf.ProtoEnum(Name = @"NETWORKING_MANAGEMENT")]
			NetworkingManagement = 70,
			
			[global::ProtoBuf.ProtoEnum(Name = @"NETWORK_STATUS")]
			NetworkStatus = 75,
			
			[global::ProtoBuf.ProtoEnum(Name = @"DEVICE_MANAGEMENT")]
			DeviceManagement = 90,
			
			[global::ProtoBuf.ProtoEnum(Name = @"LOCK_MANAGEMENT")]
			LockManagement = 200,
			
			[global::ProtoBuf.ProtoEnum(Name = @"SET_TIME")]
			SetTime = 300,
			
			[global::ProtoBuf.ProtoEnum(Name = @"GET_LIVE_IMPEDANCE")]
			GetLiveImpedance = 400,
			
			[global::ProtoBuf.ProtoEnum(Name = @"RESET_LIVE_IMPEDANCE")]
			ResetLiveImpedance = 410,
			
			[global::ProtoBuf.ProtoEnum(Name = @"GET_LOAD_IMPEDANCE")]
			GetLoadImpedance = 420,
			
			[global::ProtoBuf.ProtoEnum(Name = @"START_LOAD_IMPEDANCE")]
			StartLoadImpedance = 421,
			
			[global::ProtoBuf.ProtoEnum(Name = @"GET_LIST_SP")]
			GetListSp = 500,
			
			[global::ProtoBuf.ProtoEnum(Name = @"LOAD_SP")]
			LoadSp = 510,
			
			[global::ProtoBuf.ProtoEnum(Name = @"REMOVE_SP")]
			RemoveSp = 520,
			
			[global::ProtoBuf.ProtoEnum(Name = @"COPY_SP")]
			CopySp = 530,
			
			[global::ProtoBuf.ProtoEnum(Name = @"LOCK_SP")]
			LockSp = 540,
			
			[global::ProtoBuf.ProtoEnum(Name = @"INFO_SP")]
			InfoSp = 550,
			
			[global::ProtoBuf.ProtoEnum(Name = @"SET_BRIDGE_MODE")]
			SetBridgeMode = 580,
			
			/// <summary>
			/// ResetLive (700) and ResetLiveImpedance (410) are two distinct values. Code that
			/// switches on type has to handle whichever one the peer actually sends.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name = @"RESET_LIVE")]
			ResetLive = 700,
			
			[global::ProtoBuf.ProtoEnum(Name = @"ARM_PLAY")]
			ArmPlay = 710,
			
			[global::ProtoBuf.ProtoEnum(Name = @"GET_LIST_PLAY")]
			GetListPlay = 711,
			
			[global::ProtoBuf.ProtoEnum(Name = @"REMOVE_PLAY")]
			RemovePlay = 712,
			
			[global::ProtoBuf.ProtoEnum(Name = @"CALIBRATE_CURRENT")]
			CalibrateCurrent = 800,
			
			[global::ProtoBuf.ProtoEnum(Name = @"READ_AUDINATE_INFO")]
			ReadAudinateInfo = 810,
			
			[global::ProtoBuf.ProtoEnum(Name = @"READ_AUDINATE_FIRMWARE")]
			ReadAudinateFirmware = 811,
			
			[global::ProtoBuf.ProtoEnum(Name = @"LOAD_AUDINATE_FIRMWARE")]
			LoadAudinateFirmware = 812,
			
			[global::ProtoBuf.ProtoEnum(Name = @"SET_AUDINATE")]
			SetAudinate = 813,
			
			/// <summary>
			/// GetDiscovery is 610, lower than the values declared just before it. The discovery
			/// body it pairs with lives at field 208.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name = @"GET_DISCOVERY")]
			GetDiscovery = 610,
			
			/// <summary>
			/// AnyCommand is 900 and pairs with the anycommand body at field 210. Reboot below has
			/// no initializer, so C# gives it 900 + 1 = 901. Inserting a member between the two, or
			/// giving AnyCommand another number, would change the number Reboot sends.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name = @"ANY_COMMAND")]
			AnyCommand = 900,

			// A bare reboot request of the newer handler, appended after ANY_COMMAND (no source
			// gives its number).
			[global::ProtoBuf.ProtoEnum(Name = @"REBOOT")]
			Reboot
				}
			
		/// <summary>
		/// ArmSignal describes one generated channel signal for ArmPlay. It has no constructor, so
		/// a new instance holds Sine (0) at frequency 0. Both fields are required and are written
		/// even at those values.
		/// </summary>
		[ProtoContract()]
		public class ArmSignal : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		
			/// <summary>
			/// The values run contiguously from 0 to 11. Sine is 0, so it is also the value an
			/// unset type reads as.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public enum ArmSignalType
			{
				
				[global::ProtoBuf.ProtoEnum(Name = @"SINE")]
				Sine = 0,
				
				[global::ProtoBuf.ProtoEnum(Name = @"SQUARE")]
				Square = 1,
				
				[global::ProtoBuf.ProtoEnum(Name = @"SAW")]
				Saw = 2,
				
				[global::ProtoBuf.ProtoEnum(Name = @"TRIANGLE")]
				Triangle = 3,
				
				[global::ProtoBuf.ProtoEnum(Name = @"SILENCE")]
				Silence = 4,
				
				[global::ProtoBuf.ProtoEnum(Name = @"WHITE_NOISE")]
				WhiteNoise = 5,
				
				[global::ProtoBuf.ProtoEnum(Name = @"PINK_NOISE")]
				PinkNoise = 6,
				
				[global::ProtoBuf.ProtoEnum(Name = @"TICKS")]
				Ticks = 7,
				
				[global::ProtoBuf.ProtoEnum(Name = @"GAUSSIAN_NOISE")]
				GaussianNoise = 8,
				
				[global::ProtoBuf.ProtoEnum(Name = @"RED_NOISE")]
				RedNoise = 9,
				
				[global::ProtoBuf.ProtoEnum(Name = @"BLUE_NOISE")]
				BlueNoise = 10,
				
				[global::ProtoBuf.ProtoEnum(Name = @"VIOLET_NOICE")]
				VioletNoice = 11
					}
			
			/// <summary>
			/// type is required, so it is sent even when it is Sine, the zero value.
			/// </summary>
			[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.ArmSignal.ArmSignalType type { get; set; }
			
			/// <summary>
			/// frequency is required, so it is written for every kind, including Silence and the
			/// noise kinds, where the device may ignore it.
			/// </summary>
			[global::ProtoBuf.ProtoMember(20, IsRequired = true)]
			public float frequency { get; set; }

		}
			
		/// <summary>
		/// PlayFileRemove is the removal request for one played file, identified only by the
		/// required name at field 10.
		/// </summary>
		[ProtoContract()]
		public class PlayFileRemove : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		
			[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
			public string name { get; set; }

		}
			
		/// <summary>
		/// Like the other reply classes whose constructor presets Success, a reply built without
		/// touching result reports success. A responder that fails has to overwrite result
		/// explicitly.
		/// </summary>
		[ProtoContract()]
		public class PlayFileRemoveResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public PlayFileRemoveResponse()
			{
				// Result is required, so this default is always written. A receiver cannot tell an
				// explicit Success from one left untouched.
				this.result = Flexa.Protocol.Result.Success;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

		}
			
		/// <summary>
		/// PlayFile is one file entry in a PlayFileResponse listing. name is required, and
		/// description is optional.
		/// </summary>
		[ProtoContract()]
		public class PlayFile : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		
			[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
			public string name { get; set; }
			
			/// <summary>
			/// This is the optional-string pattern used throughout the file. The nullable backing
			/// field lets the getter turn null into an empty string. ShouldSerializedescription
			/// makes protobuf-net write field 20 only after a value has been assigned, and
			/// Resetdescription returns it to unset. Assigning "" therefore still writes the field,
			/// while a never-set one is omitted. The getter alone cannot tell the two apart.
			/// </summary>
			private string __pbn__description;
			[global::ProtoBuf.ProtoMember(20)]
			[global::System.ComponentModel.DefaultValue("")]
			public string description
			{
				get { return __pbn__description ?? ""; }
				set { __pbn__description = value; }
			}
			public bool ShouldSerializedescription() => __pbn__description != null;
			public void Resetdescription() => __pbn__description = null;
		}
			
		/// <summary>
		/// PlayFileResponse is the file-listing reply at envelope field 158. It holds only the
		/// repeated list at field 100 and has no result.
		/// </summary>
		[ProtoContract()]
		public class PlayFileResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public PlayFileResponse()
			{
				// Assigning through the private setter clears the readonly _list and adds nothing.
				// This line leaves the same empty list the field initializer created, and the list
				// instance never changes for the object's lifetime.
				this.list = new List<PlayFile>();
			}		

			/// <summary>
			/// This is the readonly backing list behind every repeated member in the file. The
			/// setter copies incoming items into it instead of replacing it, so assigning null
			/// empties the list rather than nulling it. A reference a caller already holds keeps
			/// seeing later changes.
			/// </summary>
			private readonly List<PlayFile> _list = new List<PlayFile>();
			[global::ProtoBuf.ProtoMember(100)]
			public List<PlayFile> list { get {
			    return _list; } 
			    private set { _list.Clear();
			                  if (value != null)
			                    _list.AddRange(value); }}
		}
			
		/// <summary>
		/// ArmPlay is the arming request. It carries a list of file names, an optional loop flag
		/// and up to two generated channel signals. Every member is optional, so which combination
		/// is meaningful is left to the receiving side.
		/// </summary>
		[ProtoContract()]
		public class ArmPlay : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public ArmPlay()
			{
				this.filenames = new List<string>();
			}	
			
			/// <summary>
			/// The repeated field 10 holds file names in order. The list is never null, only empty.
			/// </summary>
			private readonly List<string> _filenames = new List<string>();
			[global::ProtoBuf.ProtoMember(10)]
			public List<string> filenames { get {
			    return _filenames; } 
			    private set { _filenames.Clear();
			                  if (value != null)
			                    _filenames.AddRange(value); }}

			/// <summary>
			/// This is the optional-bool pattern. The getter reports false both when loop is unset
			/// and when it was set to false. Only ShouldSerializeloop shows whether a false was
			/// assigned and will be written.
			/// </summary>
			private bool? __pbn__loop;
			[global::ProtoBuf.ProtoMember(15)]
			public bool loop
			{
				get { return __pbn__loop ?? default; }
				set { __pbn__loop = value; }
			}
			public bool ShouldSerializeloop() => __pbn__loop != null;
			public void Resetloop() => __pbn__loop = null;
			
			/// <summary>
			/// A null channel1 or channel2 leaves that field off the wire, so either channel can be
			/// armed without the other.
			/// </summary>
			[global::ProtoBuf.ProtoMember(20)]
			public Flexa.Protocol.SpecialAction.ArmSignal channel1 { get; set; }
			
			[global::ProtoBuf.ProtoMember(30)]
			public Flexa.Protocol.SpecialAction.ArmSignal channel2 { get; set; }
		}
			
		[ProtoContract()]
		public class ArmPlayResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public ArmPlayResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

		}

		/// <summary>
		/// SetLockSP targets a stored speaker preset by indexName and carries a password and an
		/// on/off flag. All three are required.
		/// </summary>
		[ProtoContract()]
		public class SetLockSP : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			[global::ProtoBuf.ProtoMember(110, IsRequired = true)]
			public string indexName { get; set; }
			
			[global::ProtoBuf.ProtoMember(120, IsRequired = true)]
			public string password { get; set; }

			/// <summary>
			/// onoff is a required bool, so false is written explicitly rather than omitted.
			/// </summary>
			[global::ProtoBuf.ProtoMember(130, IsRequired = true)]
			public bool onoff { get; set; }
		}
		
		/// <summary>
		/// SetLockResponse is the reply at envelope field 155 to lockSP. It has the same
		/// constructor default of Success as the other result-only replies.
		/// </summary>
		[ProtoContract()]
		public class SetLockResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public SetLockResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

		}

			
		/// <summary>
		/// GetListSP asks for the stored speaker presets in one memory. The memory defaults to
		/// Flash.
		/// </summary>
		[ProtoContract()]
		public class GetListSP : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public GetListSP()
			{
				// A new request lists Flash (21) unless type is changed. Because field 100 is
				// required, that choice is always sent.
				this.type = Flexa.Protocol.SpecialAction.GetListSP.Memories.Flash;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.GetListSP.Memories type { get; set; }

		    /// <summary>
		    /// Each speaker-preset class declares its own Memories enum. They agree on FLASH 21 and
		    /// USB 22 but are separate C# types, so moving a value between them needs a cast. Here
		    /// TEMP and PERM have no initializers and follow USB, so Temp is 23 and Perm is 24.
		    /// </summary>
		    [global::ProtoBuf.ProtoContract()]
		    public enum Memories
		    {
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"FLASH")]
		    	Flash = 21,
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"USB")]
		    	Usb = 22,

		    	// Temporary and permanent speaker-preset memories, appended for the newer handler
		    	// (no source gives their numbers).
		    	[global::ProtoBuf.ProtoEnum(Name = @"TEMP")]
		    	Temp,

		    	[global::ProtoBuf.ProtoEnum(Name = @"PERM")]
		    	Perm
		    	}


		}

			
		/// <summary>
		/// GetListSPResponse is the reply to getListSP. It holds a result preset to Success and the
		/// repeated preset entries at field 200.
		/// </summary>
		[ProtoContract()]
		public class GetListSPResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public GetListSPResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
				// The preset list goes through the private setter, which empties the existing
				// list. Result is set first, but the two assignments do not depend on each other.
				this.preset = new List<info>();
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }
		
			/// <summary>
			/// Each entry is an info record. An empty list with Success means the memory held
			/// nothing to report.
			/// </summary>
			private readonly List<Flexa.Protocol.SpecialAction.GetListSPResponse.info> _preset = new List<Flexa.Protocol.SpecialAction.GetListSPResponse.info>();
			[global::ProtoBuf.ProtoMember(200)]
			public List<Flexa.Protocol.SpecialAction.GetListSPResponse.info> preset { get {
			    return _preset; } 
			    private set { _preset.Clear();
			                  if (value != null)
			                    _preset.AddRange(value); }}

			/// <summary>
			/// Name keeps the schema message name lowercase "info" to match the C# class. Six
			/// identity strings and nvie are required. The rest use the nullable pattern, and their
			/// numbers interleave: applicationname (620) is declared last but falls between
			/// typename (610) and nvie (700).
			/// </summary>
			[ProtoContract(Name=@"info")]
			public class info : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
				
				[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
				public string indexName { get; set; }
				
				[global::ProtoBuf.ProtoMember(200, IsRequired = true)]
				public string name { get; set; }
				
				[global::ProtoBuf.ProtoMember(300, IsRequired = true)]
				public string description { get; set; }
				
				[global::ProtoBuf.ProtoMember(400, IsRequired = true)]
				public string brandname { get; set; }
				
				[global::ProtoBuf.ProtoMember(500, IsRequired = true)]
				public string familyname { get; set; }
				
				[global::ProtoBuf.ProtoMember(600, IsRequired = true)]
				public string modelname { get; set; }
				
				/// <summary>
				/// typename, snapInfos, hash, password and applicationname all read as "" when
				/// unset. Each is written only when its ShouldSerialize method sees an assigned
				/// value.
				/// </summary>
				private string __pbn__typename;
				[global::ProtoBuf.ProtoMember(610)]
				[global::System.ComponentModel.DefaultValue("")]
				public string typename
				{
					get { return __pbn__typename ?? ""; }
					set { __pbn__typename = value; }
				}
				public bool ShouldSerializetypename() => __pbn__typename != null;
				public void Resettypename() => __pbn__typename = null;
				
				/// <summary>
				/// nvie is a required unsigned field at 700, so it is written even when 0.
				/// </summary>
				[global::ProtoBuf.ProtoMember(700, IsRequired = true)]
				public uint nvie { get; set; }
				
				/// <summary>
				/// isSnappable and locked read as false when unset. Use ShouldSerializeisSnappable
				/// or ShouldSerializelocked to learn whether the peer actually sent a value.
				/// </summary>
				private bool? __pbn__isSnappable;
				[global::ProtoBuf.ProtoMember(800)]
				public bool isSnappable
				{
					get { return __pbn__isSnappable ?? default; }
					set { __pbn__isSnappable = value; }
				}
				public bool ShouldSerializeisSnappable() => __pbn__isSnappable != null;
				public void ResetisSnappable() => __pbn__isSnappable = null;
				
				private string __pbn__snapInfos;
				[global::ProtoBuf.ProtoMember(810)]
				[global::System.ComponentModel.DefaultValue("")]
				public string snapInfos
				{
					get { return __pbn__snapInfos ?? ""; }
					set { __pbn__snapInfos = value; }
				}
				public bool ShouldSerializesnapInfos() => __pbn__snapInfos != null;
				public void ResetsnapInfos() => __pbn__snapInfos = null;

				/// <summary>
				/// hash and password sit at 821 and 822, directly after locked at 820.
				/// </summary>
				private bool? __pbn__locked;
				[global::ProtoBuf.ProtoMember(820)]
				public bool locked
				{
					get { return __pbn__locked ?? default; }
					set { __pbn__locked = value; }
				}
				public bool ShouldSerializelocked() => __pbn__locked != null;
				public void Resetlocked() => __pbn__locked = null;
				
				
				private string __pbn__hash;
				[global::ProtoBuf.ProtoMember(821)]
				[global::System.ComponentModel.DefaultValue("")]
				public string hash
				{
					get { return __pbn__hash ?? ""; }
					set { __pbn__hash = value; }
				}
				public bool ShouldSerializehash() => __pbn__hash != null;
				public void Resethash() => __pbn__hash = null;


				private string __pbn__password;
				[global::ProtoBuf.ProtoMember(822)]
				[global::System.ComponentModel.DefaultValue("")]
				public string password
				{
					get { return __pbn__password ?? ""; }
					set { __pbn__password = value; }
				}
				public bool ShouldSerializepassword() => __pbn__password != null;
				public void Resetpassword() => __pbn__password = null;

				/// <summary>
				/// applicationname is declared after password but numbered 620. Field order on the
				/// wire follows numbers, not declaration order.
				/// </summary>
				private string __pbn__applicationname;
				[global::ProtoBuf.ProtoMember(620)]
				[global::System.ComponentModel.DefaultValue("")]
				public string applicationname
				{
					get { return __pbn__applicationname ?? ""; }
					set { __pbn__applicationname = value; }
				}
				public bool ShouldSerializeapplicationname() => __pbn__applicationname != null;
				public void Resetapplicationname() => __pbn__applicationname = null;
			}

		}

			
		/// <summary>
		/// LoadSP names a speaker preset by memory and indexName, with a required firstOutput.
		/// Optional layout and grouping flags travel at 310 to 401.
		/// </summary>
		[ProtoContract()]
		public class LoadSP : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public LoadSP()
			{
				// A new load request reads from Flash (21) unless type is changed.
				this.type = Flexa.Protocol.SpecialAction.LoadSP.Memories.Flash;
			}

			/// <summary>
			/// This enum has no TEMP or PERM. CLEAR is 23, the same number as Temp in the GetListSP
			/// and RemoveSP enums, so casting LoadSP.Memories.Clear to either of those yields Temp.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
		    public enum Memories
		    {
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"FLASH")]
		    	Flash = 21,
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"USB")]
		    	Usb = 22,
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"CLEAR")]
		    	Clear = 23
		    	}
		

			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.LoadSP.Memories type { get; set; }
			
			[global::ProtoBuf.ProtoMember(200, IsRequired = true)]
			public string indexName { get; set; }
			
			/// <summary>
			/// firstOutput is a required unsigned field, so 0 is written explicitly and cannot be
			/// negative.
			/// </summary>
			[global::ProtoBuf.ProtoMember(300, IsRequired = true)]
			public uint firstOutput { get; set; }

			/// <summary>
			/// reorder is optional. An unset value reads as "" and is not sent.
			/// </summary>
			private string __pbn__reorder;
			[global::ProtoBuf.ProtoMember(310)]
			[global::System.ComponentModel.DefaultValue("")]
			public string reorder
			{
				get { return __pbn__reorder ?? ""; }
				set { __pbn__reorder = value; }
			}
			public bool ShouldSerializereorder() => __pbn__reorder != null;
			public void Resetreorder() => __pbn__reorder = null;
		
            /// <summary>
            /// default_size reads as 0 when unset. Only ShouldSerializedefault_size separates an
            /// explicit 0 from an absent value.
            /// </summary>
            private uint? __pbn__default_size;
			[global::ProtoBuf.ProtoMember(320)]
			public uint default_size
			{
				get { return __pbn__default_size ?? default; }
				set { __pbn__default_size = value; }
			}
			public bool ShouldSerializedefault_size() => __pbn__default_size != null;
			public void Resetdefault_size() => __pbn__default_size = null;
			
			/// <summary>
			/// removeGroup (400) and cancelAdvEq (401) use the same numbers as in SetBridgeMode.
			/// Field numbers are scoped to each message, so these do not interfere.
			/// </summary>
			private bool? __pbn__removeGroup;
			[global::ProtoBuf.ProtoMember(400)]
			public bool removeGroup
			{
				get { return __pbn__removeGroup ?? default; }
				set { __pbn__removeGroup = value; }
			}
			public bool ShouldSerializeremoveGroup() => __pbn__removeGroup != null;
			public void ResetremoveGroup() => __pbn__removeGroup = null;
			
			private bool? __pbn__cancelAdvEq;
			[global::ProtoBuf.ProtoMember(401)]
			public bool cancelAdvEq
			{
				get { return __pbn__cancelAdvEq ?? default; }
				set { __pbn__cancelAdvEq = value; }
			}
			public bool ShouldSerializecancelAdvEq() => __pbn__cancelAdvEq != null;
			public void ResetcancelAdvEq() => __pbn__cancelAdvEq = null;

			/// <summary>
			/// canChangeLayout is declared last but numbered 330, between default_size (320) and
			/// removeGroup (400).
			/// </summary>
			private bool? __pbn__canChangeLayout;
			[global::ProtoBuf.ProtoMember(330)]
			public bool canChangeLayout
			{
				get { return __pbn__canChangeLayout ?? default; }
				set { __pbn__canChangeLayout = value; }
			}
			public bool ShouldSerializecanChangeLayout() => __pbn__canChangeLayout != null;
			public void ResetcanChangeLayout() => __pbn__canChangeLayout = null;
			
			

		}
			
		/// <summary>
		/// LoadSPResponse is the reply to loadSP. Its result starts as Success.
		/// </summary>
		[ProtoContract()]
		public class LoadSPResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public LoadSPResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

		}
			
		/// <summary>
		/// In RemoveSP, the extension field and its accessor are separated by the Memories enum.
		/// Member order inside a class has no effect, so the pair works as in every other class.
		/// </summary>
		[ProtoContract()]
		public class RemoveSP : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;

			[global::ProtoBuf.ProtoContract()]
		    public enum Memories
		    {
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"FLASH")]
		    	Flash = 21,
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"USB")]
		    	Usb = 22,

		    	// Temporary and permanent speaker-preset memories, appended for the newer handler
		    	// (no source gives their numbers).
		    	[global::ProtoBuf.ProtoEnum(Name = @"TEMP")]
		    	Temp,

		    	[global::ProtoBuf.ProtoEnum(Name = @"PERM")]
		    	Perm
		    	}
		
			/// <summary>
			/// This is the same extension accessor as elsewhere. It refers to the
			/// __pbn__extensionData field declared above the enum.
			/// </summary>
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public RemoveSP()
			{
				// A new removal targets Flash (21). The enum numbers here match GetListSP's, Temp
				// 23 and Perm 24, so a cast between those two enums maps every member by name.
				this.type = Flexa.Protocol.SpecialAction.RemoveSP.Memories.Flash;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.RemoveSP.Memories type { get; set; }
			
			[global::ProtoBuf.ProtoMember(200, IsRequired = true)]
			public string indexName { get; set; }

		}
			
		[ProtoContract()]
		public class RemoveSPResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public RemoveSPResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

		}
			
		/// <summary>
		/// CopySP copies a speaker preset from a source memory and index to a destination index.
		/// Only the source carries a memory. The destination is just indexName_dst, so no target
		/// memory travels in this message.
		/// </summary>
		[ProtoContract()]
		public class CopySP : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public CopySP()
			{
				this.type_src = Flexa.Protocol.SpecialAction.CopySP.Memories.Flash;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.CopySP.Memories type_src { get; set; }
			
			[global::ProtoBuf.ProtoMember(200, IsRequired = true)]
			public string indexName_src { get; set; }
			
			[global::ProtoBuf.ProtoMember(230, IsRequired = true)]
			public string indexName_dst { get; set; }

		    /// <summary>
		    /// Only FLASH and USB exist here. The source memory defaults to Flash through the
		    /// constructor.
		    /// </summary>
		    [global::ProtoBuf.ProtoContract()]
		    public enum Memories
		    {
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"FLASH")]
		    	Flash = 21,
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"USB")]
		    	Usb = 22
		    	}

		}
			
		[ProtoContract()]
		public class CopySPResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
			
			public CopySPResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}

			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

		}

		/// <summary>
		/// InfoSP asks about one stored speaker preset by memory and indexName. The memory defaults
		/// to Flash.
		/// </summary>
		[ProtoContract()]
		public class InfoSP : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			    public InfoSP()
		    	{
					this.type = Flexa.Protocol.SpecialAction.InfoSP.Memories.Flash;
		    	}
		    	
			    [global::ProtoBuf.ProtoContract()]
			    public enum Memories
			    {
					
					[global::ProtoBuf.ProtoEnum(Name = @"FLASH")]
					Flash = 21,
					
					[global::ProtoBuf.ProtoEnum(Name = @"USB")]
		    		Usb = 22
		    		}

			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.InfoSP.Memories type { get; set; }
			
			[global::ProtoBuf.ProtoMember(200, IsRequired = true)]
			public string indexName { get; set; }


		}
			
		/// <summary>
		/// InfoSPResponse has no result field, unlike most replies here. Its only content is the
		/// repeated nameVie list at field 100.
		/// </summary>
		[ProtoContract()]
		public class InfoSPResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public InfoSPResponse()
			{
				this.nameVie = new List<string>();
			}

			/// <summary>
			/// The list is never null. When the peer sends no entries it stays empty.
			/// </summary>
			private readonly List<string> _nameVie = new List<string>();
			[global::ProtoBuf.ProtoMember(100)]
			public List<string> nameVie { get {
			    return _nameVie; } 
			    private set { _nameVie.Clear();
			                  if (value != null)
			                    _nameVie.AddRange(value); }}

		}
			
		/// <summary>
		/// SetTime carries two optional strings, so a message may hold a time, a server address,
		/// both or neither. Unset ones read as "".
		/// </summary>
		[ProtoContract()]
		public class SetTime : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			/// <summary>
			/// time is a free-form string. This contract does not fix its format.
			/// </summary>
			private string __pbn__time;
			[global::ProtoBuf.ProtoMember(100)]
			[global::System.ComponentModel.DefaultValue("")]
			public string time
			{
				get { return __pbn__time ?? ""; }
				set { __pbn__time = value; }
			}
			public bool ShouldSerializetime() => __pbn__time != null;
			public void Resettime() => __pbn__time = null;
			
			private string __pbn__serverIp;
			[global::ProtoBuf.ProtoMember(101)]
			[global::System.ComponentModel.DefaultValue("")]
			public string serverIp
			{
				get { return __pbn__serverIp ?? ""; }
				set { __pbn__serverIp = value; }
			}
			public bool ShouldSerializeserverIp() => __pbn__serverIp != null;
			public void ResetserverIp() => __pbn__serverIp = null;
		}
			
		/// <summary>
		/// SetTimeResponse is the reply to setTime. It holds only a result, preset to Success.
		/// </summary>
		[ProtoContract()]
		public class SetTimeResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public SetTimeResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

		}
			
		/// <summary>
		/// ResetLiveImpedance targets one channel by a required unsigned number. Its reply at
		/// envelope field 147 holds only a result.
		/// </summary>
		[ProtoContract()]
		public class ResetLiveImpedance : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public uint channel { get; set; }

		}
			
		[ProtoContract()]
		public class ResetLiveImpedanceResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public ResetLiveImpedanceResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

		}
			
		[ProtoContract()]
		public class GetLiveImpedance : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public uint channel { get; set; }

		}
			
		/// <summary>
		/// GetLiveImpedanceResponse returns four float arrays and the required channel number.
		/// There is no constructor, so each array stays null when its field is not received.
		/// </summary>
		[ProtoContract()]
		public class GetLiveImpedanceResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			/// <summary>
			/// frequency, magnitude, phase and variance are independent repeated fields. Nothing
			/// here ties their lengths together.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1)]
			public float[] frequency { get; set; }
			
			[global::ProtoBuf.ProtoMember(2)]
			public float[] magnitude { get; set; }
			
			[global::ProtoBuf.ProtoMember(3)]
			public float[] phase { get; set; }
			
			[global::ProtoBuf.ProtoMember(4)]
			public float[] variance { get; set; }
			
			/// <summary>
			/// channel is required and numbered 200, well away from the data fields 1 to 4. A
			/// reader can pair the arrays with the channel they belong to.
			/// </summary>
			[global::ProtoBuf.ProtoMember(200, IsRequired = true)]
			public uint channel { get; set; }

		}
			
		[ProtoContract()]
		public class GetLoadImpedance : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public uint channel { get; set; }

		}
			
		/// <summary>
		/// GetLoadImpedanceResponse has the same layout as the live reply, except that field 4 is a
		/// single required nominalResistance instead of a variance array.
		/// </summary>
		[ProtoContract()]
		public class GetLoadImpedanceResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			[global::ProtoBuf.ProtoMember(1)]
			public float[] frequency { get; set; }
			
			[global::ProtoBuf.ProtoMember(2)]
			public float[] magnitude { get; set; }
			
			[global::ProtoBuf.ProtoMember(3)]
			public float[] phase { get; set; }

			/// <summary>
			/// nominalResistance is required, so it is written even when 0, while the arrays may be
			/// absent.
			/// </summary>
			[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
			public float nominalResistance { get; set; }
			
			[global::ProtoBuf.ProtoMember(200, IsRequired = true)]
			public uint channel { get; set; }

		}
			
		[ProtoContract()]
		public class StartLoadImpedance : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public uint channel { get; set; }

		}
			
		/// <summary>
		/// StartLoadImpedanceResponse is the reply to startLoadImpedance. It holds a result preset
		/// to Success and the channel number.
		/// </summary>
		[ProtoContract()]
		public class StartLoadImpedanceResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public StartLoadImpedanceResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}
			
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

			/// <summary>
			/// The channel is required in the reply as well, so it is always written, including
			/// channel 0.
			/// </summary>
			[global::ProtoBuf.ProtoMember(200, IsRequired = true)]
			public uint channel { get; set; }

		}
			
		/// <summary>
		/// Login carries a required username and password, an optional discovery string and four
		/// optional flags at 300 to 303. Every flag reads as false when unset.
		/// </summary>
		[ProtoContract()]
		public class Login : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public string username { get; set; }
			
			[global::ProtoBuf.ProtoMember(200, IsRequired = true)]
			public string password { get; set; }
			
			/// <summary>
			/// discovery is optional. It reads as "" when not sent, and an assigned "" is still
			/// written.
			/// </summary>
			private string __pbn__discovery;
			[global::ProtoBuf.ProtoMember(201)]
			[global::System.ComponentModel.DefaultValue("")]
			public string discovery
			{
				get { return __pbn__discovery ?? ""; }
				set { __pbn__discovery = value; }
			}
			public bool ShouldSerializediscovery() => __pbn__discovery != null;
			public void Resetdiscovery() => __pbn__discovery = null;
			
			/// <summary>
			/// monitor_connection, discard_my_feedback, hide_secure_info and no_lock all follow the
			/// optional-bool pattern. Only their ShouldSerialize methods reveal whether a false was
			/// sent explicitly.
			/// </summary>
			private bool? __pbn__monitor_connection;
			[global::ProtoBuf.ProtoMember(300)]
			public bool monitor_connection
			{
				get { return __pbn__monitor_connection ?? default; }
				set { __pbn__monitor_connection = value; }
			}
			public bool ShouldSerializemonitor_connection() => __pbn__monitor_connection != null;
			public void Resetmonitor_connection() => __pbn__monitor_connection = null;
			
			private bool? __pbn__discard_my_feedback;
			[global::ProtoBuf.ProtoMember(301)]
			public bool discard_my_feedback
			{
				get { return __pbn__discard_my_feedback ?? default; }
				set { __pbn__discard_my_feedback = value; }
			}
			public bool ShouldSerializediscard_my_feedback() => __pbn__discard_my_feedback != null;
			public void Resetdiscard_my_feedback() => __pbn__discard_my_feedback = null;
			
			private bool? __pbn__hide_secure_info;
			[global::ProtoBuf.ProtoMember(302)]
			public bool hide_secure_info
			{
				get { return __pbn__hide_secure_info ?? default; }
				set { __pbn__hide_secure_info = value; }
			}
			public bool ShouldSerializehide_secure_info() => __pbn__hide_secure_info != null;
			public void Resethide_secure_info() => __pbn__hide_secure_info = null;
			
			private bool? __pbn__no_lock;
			[global::ProtoBuf.ProtoMember(303)]
			public bool no_lock
			{
				get { return __pbn__no_lock ?? default; }
				set { __pbn__no_lock = value; }
			}
			public bool ShouldSerializeno_lock() => __pbn__no_lock != null;
			public void Resetno_lock() => __pbn__no_lock = null;
		}
			
		/// <summary>
		/// LoginResponse starts with Success and an empty features list. commandsPort and
		/// eventsPort are optional and read as 0 when the peer did not send them.
		/// </summary>
		[ProtoContract()]
		public class LoginResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public LoginResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
				this.features = new List<string>();
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }
			
			private string __pbn__message;
			[global::ProtoBuf.ProtoMember(200)]
			[global::System.ComponentModel.DefaultValue("")]
			public string message
			{
				get { return __pbn__message ?? ""; }
				set { __pbn__message = value; }
			}
			public bool ShouldSerializemessage() => __pbn__message != null;
			public void Resetmessage() => __pbn__message = null;
		
			/// <summary>
			/// A 0 from commandsPort is ambiguous. ShouldSerializecommandsPort returns true only
			/// when a value was assigned or received, which separates an absent port from an
			/// explicit 0.
			/// </summary>
			private uint? __pbn__commandsPort;
			[global::ProtoBuf.ProtoMember(300)]
			public uint commandsPort
			{
				get { return __pbn__commandsPort ?? default; }
				set { __pbn__commandsPort = value; }
			}
			public bool ShouldSerializecommandsPort() => __pbn__commandsPort != null;
			public void ResetcommandsPort() => __pbn__commandsPort = null;

			private uint? __pbn__eventsPort;
			[global::ProtoBuf.ProtoMember(400)]
			public uint eventsPort
			{
				get { return __pbn__eventsPort ?? default; }
				set { __pbn__eventsPort = value; }
			}
			public bool ShouldSerializeeventsPort() => __pbn__eventsPort != null;
			public void ReseteventsPort() => __pbn__eventsPort = null;
		
			/// <summary>
			/// features is declared last but numbered 101, directly after result at 100. It is
			/// never null.
			/// </summary>
			private readonly List<string> _features = new List<string>();
			[global::ProtoBuf.ProtoMember(101)]
			public List<string> features { get {
			    return _features; } 
			    private set { _features.Clear();
			                  if (value != null)
			                    _features.AddRange(value); }}

		}
			
		/// <summary>
		/// Logout has no fields. An instance serializes as an empty nested message and only marks
		/// the envelope's logout slot as present.
		/// </summary>
		[ProtoContract()]
		public class Logout : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		}
			
		/// <summary>
		/// LogoutResponse is the reply to logout. It holds a result preset to Success and an
		/// optional commandsPort.
		/// </summary>
		[ProtoContract()]
		public class LogoutResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public LogoutResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

			/// <summary>
			/// commandsPort reads as 0 when absent, the same as in LoginResponse.
			/// </summary>
			private uint? __pbn__commandsPort;
			[global::ProtoBuf.ProtoMember(300)]
			public uint commandsPort
			{
				get { return __pbn__commandsPort ?? default; }
				set { __pbn__commandsPort = value; }
			}
			public bool ShouldSerializecommandsPort() => __pbn__commandsPort != null;
			public void ResetcommandsPort() => __pbn__commandsPort = null;
		
		}
			
		/// <summary>
		/// Copy has two required strings, source and destination. Its reply is the shared
		/// AckNackResponse at envelope field 31.
		/// </summary>
		[ProtoContract()]
		public class Copy : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public string source { get; set; }
			
			[global::ProtoBuf.ProtoMember(200, IsRequired = true)]
			public string destination { get; set; }

		}
			
		/// <summary>
		/// PresetManagement works as a nested envelope. The required Types selector says which of
		/// the four optional members (action, action reply, list request, list reply) is meant. The
		/// defaults make a new instance a Play action of a Preset in Flash.
		/// </summary>
		[ProtoContract()]
		public class PresetManagement : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public PresetManagement()
			{
				// Field 1 is required, so a PresetManagement sent without changing type always
				// claims to be an Action (11).
				this.type = Flexa.Protocol.SpecialAction.PresetManagement.Types.Action;
			}
		
			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.PresetManagement.Types type { get; set; }
			
			/// <summary>
			/// presetActionResponse reuses the shared AckNackResponse type. presetList and
			/// presetListResponse have dedicated classes below.
			/// </summary>
			[global::ProtoBuf.ProtoMember(2)]
			public Flexa.Protocol.SpecialAction.PresetManagement.PresetAction presetAction { get; set; }
			
			[global::ProtoBuf.ProtoMember(3)]
			public Flexa.Protocol.AckNackResponse presetActionResponse { get; set; }
			
			[global::ProtoBuf.ProtoMember(4)]
			public Flexa.Protocol.SpecialAction.PresetManagement.PresetList presetList { get; set; }
			
			[global::ProtoBuf.ProtoMember(5)]
			public Flexa.Protocol.SpecialAction.PresetManagement.PresetListResponse presetListResponse { get; set; }

			/// <summary>
			/// PresetAction has four required members: action, slotId, kind and memory. The
			/// optional name, memory_dest, speakerId and other_slotId at 15 to 18 apply only to
			/// some actions.
			/// </summary>
			[ProtoContract()]
			public class PresetAction : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				public PresetAction()
				{
					// The defaults are Play (31), Preset (31) and Flash (21). The equal numbers
					// come from different enums and do not interact.
					this.action = Flexa.Protocol.SpecialAction.PresetManagement.PresetAction.Actions.Play;
					this.kind = Flexa.Protocol.SpecialAction.PresetManagement.Kinds.Preset;
					this.memory = Flexa.Protocol.SpecialAction.PresetManagement.Memories.Flash;
				}
			
				[global::ProtoBuf.ProtoMember(11, IsRequired = true)]
				public Flexa.Protocol.SpecialAction.PresetManagement.PresetAction.Actions action { get; set; }
				
				/// <summary>
				/// slotId is a signed required int, so negative values are representable and 0 is
				/// always written.
				/// </summary>
				[global::ProtoBuf.ProtoMember(12, IsRequired = true)]
				public int slotId { get; set; }
				
				[global::ProtoBuf.ProtoMember(13, IsRequired = true)]
				public Flexa.Protocol.SpecialAction.PresetManagement.Kinds kind { get; set; }
				
				[global::ProtoBuf.ProtoMember(14, IsRequired = true)]
				public Flexa.Protocol.SpecialAction.PresetManagement.Memories memory { get; set; }

				private string __pbn__name;
				[global::ProtoBuf.ProtoMember(15)]
				[global::System.ComponentModel.DefaultValue("")]
				public string name
				{
					get { return __pbn__name ?? ""; }
					set { __pbn__name = value; }
				}
				public bool ShouldSerializename() => __pbn__name != null;
				public void Resetname() => __pbn__name = null;
			
				/// <summary>
				/// When unset, memory_dest reads as Flash, matching its DefaultValue. It is written
				/// only once assigned, so an explicit Flash travels but a default one does not.
				/// </summary>
				private Memories? __pbn__memory_dest;
				[global::ProtoBuf.ProtoMember(16)]
				[global::System.ComponentModel.DefaultValue(Flexa.Protocol.SpecialAction.PresetManagement.Memories.Flash)]
				public Flexa.Protocol.SpecialAction.PresetManagement.Memories memory_dest
				{
					get { return __pbn__memory_dest ?? Flexa.Protocol.SpecialAction.PresetManagement.Memories.Flash; }
					set { __pbn__memory_dest = value; }
				}
				public bool ShouldSerializememory_dest() => __pbn__memory_dest != null;
				public void Resetmemory_dest() => __pbn__memory_dest = null;
			
				/// <summary>
				/// speakerId reads as 0 when unset. ShouldSerializespeakerId distinguishes that
				/// from an explicit 0.
				/// </summary>
				private int? __pbn__speakerId;
				[global::ProtoBuf.ProtoMember(17)]
				public int speakerId
				{
					get { return __pbn__speakerId ?? default; }
					set { __pbn__speakerId = value; }
				}
				public bool ShouldSerializespeakerId() => __pbn__speakerId != null;
				public void ResetspeakerId() => __pbn__speakerId = null;

				/// <summary>
				/// other_slotId follows the same optional-int pattern. It reads as 0 when absent.
				/// </summary>
				private int? __pbn__other_slotId;
				[global::ProtoBuf.ProtoMember(18)]
				public int other_slotId
				{
					get { return __pbn__other_slotId ?? default; }
					set { __pbn__other_slotId = value; }
				}
				public bool ShouldSerializeother_slotId() => __pbn__other_slotId != null;
				public void Resetother_slotId() => __pbn__other_slotId = null;
			
				/// <summary>
				/// The numbers are not in declaration order: PlayPreserveGroup is 41 but listed
				/// second, while Store through Swap run from 32 to 37.
				/// </summary>
				[global::ProtoBuf.ProtoContract()]
				public enum Actions
				{

					[global::ProtoBuf.ProtoEnum(Name = @"PLAY")]
					Play = 31,
					
					[global::ProtoBuf.ProtoEnum(Name = @"PLAY_PRESERVE_GROUP")]
					PlayPreserveGroup = 41,
					
					[global::ProtoBuf.ProtoEnum(Name = @"STORE")]
					Store = 32,
					
					[global::ProtoBuf.ProtoEnum(Name = @"DELETE")]
					Delete = 33,
					
					[global::ProtoBuf.ProtoEnum(Name = @"COPY")]
					Copy = 34,
					
					[global::ProtoBuf.ProtoEnum(Name = @"LOCK")]
					Lock = 35,
					
					[global::ProtoBuf.ProtoEnum(Name = @"UNLOCK")]
					Unlock = 36,
					
					/// <summary>
					/// Swap is 37. The List member below has no initializer, so it takes 37 + 1 =
					/// 38. Any later member given 38 explicitly would clash with it.
					/// </summary>
					[global::ProtoBuf.ProtoEnum(Name = @"SWAP")]
					Swap = 37,

					// Appended for the newer handler's list request (no source gives its number).
					[global::ProtoBuf.ProtoEnum(Name = @"LIST")]
					List
				}

			}
			
			/// <summary>
			/// PresetList has an optional kind and memory, which read as Preset and Flash when
			/// unset. An empty PresetList therefore reads as a request for flash presets.
			/// </summary>
			[ProtoContract()]
			public class PresetList : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
				
				private Kinds? __pbn__kind;
				[global::ProtoBuf.ProtoMember(31)]
				[global::System.ComponentModel.DefaultValue(Flexa.Protocol.SpecialAction.PresetManagement.Kinds.Preset)]
				public Flexa.Protocol.SpecialAction.PresetManagement.Kinds kind
				{
					get { return __pbn__kind ?? Flexa.Protocol.SpecialAction.PresetManagement.Kinds.Preset; }
					set { __pbn__kind = value; }
				}
				public bool ShouldSerializekind() => __pbn__kind != null;
				public void Resetkind() => __pbn__kind = null;
				
				private Memories? __pbn__memory;
				[global::ProtoBuf.ProtoMember(32)]
				[global::System.ComponentModel.DefaultValue(Flexa.Protocol.SpecialAction.PresetManagement.Memories.Flash)]
				public Flexa.Protocol.SpecialAction.PresetManagement.Memories memory
				{
					get { return __pbn__memory ?? Flexa.Protocol.SpecialAction.PresetManagement.Memories.Flash; }
					set { __pbn__memory = value; }
				}
				public bool ShouldSerializememory() => __pbn__memory != null;
				public void Resetmemory() => __pbn__memory = null;
			}
			
			/// <summary>
			/// PresetListResponse holds the repeated presets at field 41 and an optional version at
			/// 42.
			/// </summary>
			[ProtoContract()]
			public class PresetListResponse : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				public PresetListResponse()
				{
					this.presets = new List<PresetInfo>();
				}

				/// <summary>
				/// The presets list is never null. An empty list is what a reply with no entries
				/// produces.
				/// </summary>
				private readonly List<PresetInfo> _presets = new List<PresetInfo>();
				[global::ProtoBuf.ProtoMember(41)]
				public List<PresetInfo> presets { get {
				    return _presets; } 
				    private set { _presets.Clear();
				                  if (value != null)
				                    _presets.AddRange(value); }}

				/// <summary>
				/// version uses DefaultValue(default(int)), which is 0. The getter returns 0 when
				/// unset, and ShouldSerializeversion separates that from an explicit 0.
				/// </summary>
				private int? __pbn__version;
				[global::ProtoBuf.ProtoMember(42)]
				[global::System.ComponentModel.DefaultValue(default(int))]
				public int version
				{
					get { return __pbn__version ?? default; }
					set { __pbn__version = value; }
				}
				public bool ShouldSerializeversion() => __pbn__version != null;
				public void Resetversion() => __pbn__version = null;


				/// <summary>
				/// PresetInfo has four required members: slot, name, kind and memory. The
				/// constructor presets Preset and Flash. All other members are optional and
				/// numbered 415 to 424.
				/// </summary>
				[ProtoContract()]
				public class PresetInfo : global::ProtoBuf.IExtensible
				{
					private global::ProtoBuf.IExtension __pbn__extensionData;
					global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
						=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

					public PresetInfo()
					{
						this.kind = Flexa.Protocol.SpecialAction.PresetManagement.Kinds.Preset;
						this.memory = Flexa.Protocol.SpecialAction.PresetManagement.Memories.Flash;
					}
				
					[global::ProtoBuf.ProtoMember(411, IsRequired = true)]
					public int slot { get; set; }
					
					[global::ProtoBuf.ProtoMember(412, IsRequired = true)]
					public string name { get; set; }
					
					[global::ProtoBuf.ProtoMember(413, IsRequired = true)]
					public Flexa.Protocol.SpecialAction.PresetManagement.Kinds kind { get; set; }
					
					[global::ProtoBuf.ProtoMember(414, IsRequired = true)]
					public Flexa.Protocol.SpecialAction.PresetManagement.Memories memory { get; set; }
					
					/// <summary>
					/// ways reads as 0 when unset. The description, brand, family, model, filename,
					/// hash and password strings read as "" when unset.
					/// </summary>
					private int? __pbn__ways;
					[global::ProtoBuf.ProtoMember(415)]
					public int ways
					{
						get { return __pbn__ways ?? default; }
						set { __pbn__ways = value; }
					}
					public bool ShouldSerializeways() => __pbn__ways != null;
					public void Resetways() => __pbn__ways = null;
					
					private string __pbn__description;
					[global::ProtoBuf.ProtoMember(416)]
					[global::System.ComponentModel.DefaultValue("")]
					public string description
					{
						get { return __pbn__description ?? ""; }
						set { __pbn__description = value; }
					}
					public bool ShouldSerializedescription() => __pbn__description != null;
					public void Resetdescription() => __pbn__description = null;

					private string __pbn__brandName;
					[global::ProtoBuf.ProtoMember(417)]
					[global::System.ComponentModel.DefaultValue("")]
					public string brandName
					{
						get { return __pbn__brandName ?? ""; }
						set { __pbn__brandName = value; }
					}
					public bool ShouldSerializebrandName() => __pbn__brandName != null;
					public void ResetbrandName() => __pbn__brandName = null;

					private string __pbn__familyName;
					[global::ProtoBuf.ProtoMember(418)]
					[global::System.ComponentModel.DefaultValue("")]
					public string familyName
					{
						get { return __pbn__familyName ?? ""; }
						set { __pbn__familyName = value; }
					}
					public bool ShouldSerializefamilyName() => __pbn__familyName != null;
					public void ResetfamilyName() => __pbn__familyName = null;

					private string __pbn__modelName;
					[global::ProtoBuf.ProtoMember(419)]
					[global::System.ComponentModel.DefaultValue("")]
					public string modelName
					{
						get { return __pbn__modelName ?? ""; }
						set { __pbn__modelName = value; }
					}
					public bool ShouldSerializemodelName() => __pbn__modelName != null;
					public void ResetmodelName() => __pbn__modelName = null;

					private bool? __pbn__locked;
					[global::ProtoBuf.ProtoMember(420)]
					public bool locked
					{
						get { return __pbn__locked ?? default; }
						set { __pbn__locked = value; }
					}
					public bool ShouldSerializelocked() => __pbn__locked != null;
					public void Resetlocked() => __pbn__locked = null;


					private string __pbn__filename;
					[global::ProtoBuf.ProtoMember(421)]
					[global::System.ComponentModel.DefaultValue("")]
					public string filename
					{
						get { return __pbn__filename ?? ""; }
						set { __pbn__filename = value; }
					}
					public bool ShouldSerializefilename() => __pbn__filename != null;
					public void Resetfilename() => __pbn__filename = null;


					private string __pbn__hash;
					[global::ProtoBuf.ProtoMember(422)]
					[global::System.ComponentModel.DefaultValue("")]
					public string hash
					{
						get { return __pbn__hash ?? ""; }
						set { __pbn__hash = value; }
					}
					public bool ShouldSerializehash() => __pbn__hash != null;
					public void Resethash() => __pbn__hash = null;


					/// <summary>
					/// empty reads as false both when it was never sent and when it was sent as
					/// false.
					/// </summary>
					private bool? __pbn__empty;
					[global::ProtoBuf.ProtoMember(423)]
					public bool empty
					{
						get { return __pbn__empty ?? default; }
						set { __pbn__empty = value; }
					}
					public bool ShouldSerializeempty() => __pbn__empty != null;
					public void Resetempty() => __pbn__empty = null;


					private string __pbn__password;
					[global::ProtoBuf.ProtoMember(424)]
					[global::System.ComponentModel.DefaultValue("")]
					public string password
					{
						get { return __pbn__password ?? ""; }
						set { __pbn__password = value; }
					}
					public bool ShouldSerializepassword() => __pbn__password != null;
					public void Resetpassword() => __pbn__password = null;
				}

			}

			/// <summary>
			/// Kinds is shared by PresetAction, PresetList and PresetInfo. Preset is 31 and Speaker
			/// is 32.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public enum Kinds
			{
				
				[global::ProtoBuf.ProtoEnum(Name = @"PRESET")]
				Preset = 31,
				
				[global::ProtoBuf.ProtoEnum(Name = @"SPEAKER")]
				Speaker = 32
				}

			/// <summary>
			/// This Memories enum is shared by the PresetManagement classes. It has only FLASH and
			/// USB, unlike some speaker-preset enums above.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
		    public enum Memories
		    {
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"FLASH")]
		    	Flash = 21,
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"USB")]
		    	Usb = 22
		    	}
		    
			/// <summary>
			/// Types numbers the four nested roles 11 to 14. The value should match whichever of
			/// fields 2 to 5 is filled, but nothing here enforces that.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public enum Types
			{
				
				[global::ProtoBuf.ProtoEnum(Name = @"ACTION")]
				Action = 11,
				
				[global::ProtoBuf.ProtoEnum(Name = @"ACTION_RESPONSE")]
				ActionResponse = 12,
				
				[global::ProtoBuf.ProtoEnum(Name = @"LIST")]
				List = 13,
				
				[global::ProtoBuf.ProtoEnum(Name = @"LIST_RESPONSE")]
				ListResponse = 14
				}
		}
			
		/// <summary>
		/// NetworkStatusResponse is the status reply at envelope field 75. It holds an optional
		/// gateway, dns and ntpServer plus a repeated list of per-interface entries.
		/// </summary>
		[ProtoContract()]
		public class NetworkStatusResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public NetworkStatusResponse()
			{
				this.ips = new List<ipt>();
			}

			private string __pbn__gateway;
			[global::ProtoBuf.ProtoMember(1)]
			[global::System.ComponentModel.DefaultValue("")]
			public string gateway
			{
				get { return __pbn__gateway ?? ""; }
				set { __pbn__gateway = value; }
			}
			public bool ShouldSerializegateway() => __pbn__gateway != null;
			public void Resetgateway() => __pbn__gateway = null;
			
			/// <summary>
			/// ips is never null. A reply with no interfaces leaves it empty.
			/// </summary>
			private readonly List<Flexa.Protocol.SpecialAction.NetworkStatusResponse.ipt> _ips = new List<Flexa.Protocol.SpecialAction.NetworkStatusResponse.ipt>();
			[global::ProtoBuf.ProtoMember(2)]
			public List<Flexa.Protocol.SpecialAction.NetworkStatusResponse.ipt> ips { get {
			    return _ips; } 
			    private set { _ips.Clear();
			                  if (value != null)
			                    _ips.AddRange(value); }}
			
			private string __pbn__dns;
			[global::ProtoBuf.ProtoMember(3)]
			[global::System.ComponentModel.DefaultValue("")]
			public string dns
			{
				get { return __pbn__dns ?? ""; }
				set { __pbn__dns = value; }
			}
			public bool ShouldSerializedns() => __pbn__dns != null;
			public void Resetdns() => __pbn__dns = null;
			
			private string __pbn__ntpServer;
			[global::ProtoBuf.ProtoMember(4)]
			[global::System.ComponentModel.DefaultValue("")]
			public string ntpServer
			{
				get { return __pbn__ntpServer ?? ""; }
				set { __pbn__ntpServer = value; }
			}
			public bool ShouldSerializentpServer() => __pbn__ntpServer != null;
			public void ResetntpServer() => __pbn__ntpServer = null;

			/// <summary>
			/// ipt is one interface entry. Its interface name, ip and netmask are required, and its
			/// macaddress and gateway are optional.
			/// </summary>
			[ProtoContract()]
			public class ipt : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
				
				/// <summary>
				/// The @ prefix is needed because interface is a C# keyword. The property name is
				/// still interface.
				/// </summary>
				[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
				public string @interface { get; set; }
				
				[global::ProtoBuf.ProtoMember(11, IsRequired = true)]
				public string ip { get; set; }
				
				[global::ProtoBuf.ProtoMember(12, IsRequired = true)]
				public string netmask { get; set; }
				
				private string __pbn__macaddress;
				[global::ProtoBuf.ProtoMember(13)]
				[global::System.ComponentModel.DefaultValue("")]
				public string macaddress
				{
					get { return __pbn__macaddress ?? ""; }
					set { __pbn__macaddress = value; }
				}
				public bool ShouldSerializemacaddress() => __pbn__macaddress != null;
				public void Resetmacaddress() => __pbn__macaddress = null;

				private string __pbn__gateway;
				[global::ProtoBuf.ProtoMember(14)]
				[global::System.ComponentModel.DefaultValue("")]
				public string gateway
				{
					get { return __pbn__gateway ?? ""; }
					set { __pbn__gateway = value; }
				}
				public bool ShouldSerializegateway() => __pbn__gateway != null;
				public void Resetgateway() => __pbn__gateway = null;
			}

		}
			
		/// <summary>
		/// NetworkingManagement is the network-change request at envelope field 70. type says what
		/// to apply, and the optional ethernet, dante0, dante1, wifi, ntp and vlan members carry
		/// the settings. Its reply is the shared AckNackResponse at field 71.
		/// </summary>
		[ProtoContract()]
		public class NetworkingManagement : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public NetworkingManagement()
			{
			    this.type = Flexa.Protocol.SpecialAction.NetworkingManagement.Type.EthernetApply;
			}				

			/// <summary>
			/// Values are sparse and grouped by area, from 1 to 100.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
		    public enum Type
		    {
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"ETHERNET_APPLY")]
		    	EthernetApply = 1,

                [global::ProtoBuf.ProtoEnum(Name = @"DANTE_APPLY")]
                DanteApply = 2,

                [global::ProtoBuf.ProtoEnum(Name = @"WIFI_ON")]
		    	WifiOn = 10,
		    	
		    	[global::ProtoBuf.ProtoEnum(Name = @"WIFI_OFF")]
		    	WifiOff = 20,

		    	[global::ProtoBuf.ProtoEnum(Name = @"WIFI_APPLY")]
		    	WifiApply = 30,

		    	[global::ProtoBuf.ProtoEnum(Name = @"NTP_APPLY")]
		    	NtpApply = 40,

		    	[global::ProtoBuf.ProtoEnum(Name = @"VLAN_APPLY")]
		    	VlanApply = 50,
		    	
		    	/// <summary>
		    	/// AllApply is 100. The two members below have no initializers, so Wifi0On is 101
		    	/// and Wifi0Off is 102.
		    	/// </summary>
		    	[global::ProtoBuf.ProtoEnum(Name = @"ALL_APPLY")]
		    	AllApply = 100,

		    	// Wi-Fi interface 0 on and off, appended for the newer handler (no source gives
		    	// their numbers).
		    	[global::ProtoBuf.ProtoEnum(Name = @"WIFI0_ON")]
		    	Wifi0On,

		    	[global::ProtoBuf.ProtoEnum(Name = @"WIFI0_OFF")]
		    	Wifi0Off
		    	
		    	}
			
			/// <summary>
			/// A new request applies Ethernet (1) by default. Because field 1 is required, that
			/// value is always sent.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.NetworkingManagement.Type type { get; set; }
			
			/// <summary>
			/// ethernet, dante0 and dante1 all reuse the Ethernet class. dante0 and dante1 are
			/// numbered 10 and 11, between wifi (3) and ntp (20).
			/// </summary>
			[global::ProtoBuf.ProtoMember(2)]
			public Flexa.Protocol.SpecialAction.NetworkingManagement.Ethernet ethernet { get; set; }
		
		    [global::ProtoBuf.ProtoMember(10)]
		    public Flexa.Protocol.SpecialAction.NetworkingManagement.Ethernet dante0 { get; set; }

		    [global::ProtoBuf.ProtoMember(11)]
		    public Flexa.Protocol.SpecialAction.NetworkingManagement.Ethernet dante1 { get; set; }

		    [global::ProtoBuf.ProtoMember(3)]
			public Flexa.Protocol.SpecialAction.NetworkingManagement.Wifi wifi { get; set; }
			
			[global::ProtoBuf.ProtoMember(20)]
			public Flexa.Protocol.SpecialAction.NetworkingManagement.Ntp ntp { get; set; }
		
			[global::ProtoBuf.ProtoMember(30)]
			public Flexa.Protocol.SpecialAction.NetworkingManagement.Vlan vlan { get; set; }
		
			/// <summary>
			/// Dhcp is a repeated list of ip strings, used only as the wifi dhcp member.
			/// </summary>
			[ProtoContract()]
			public class Dhcp : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				public Dhcp()
				{
					this.ip = new List<string>();
				}

				private readonly List<string> _ip = new List<string>();
				[global::ProtoBuf.ProtoMember(1)]
				public List<string> ip { get {
				    return _ip; } 
				    private set { _ip.Clear();
				                  if (value != null)
				                    _ip.AddRange(value); }}
			}
				
			/// <summary>
			/// Static holds a required ip and netmask with an optional gateway and dns. Ethernet
			/// and Wifi both reuse it.
			/// </summary>
			[ProtoContract()]
			public class Static : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
			
				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public string ip { get; set; }
				
				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public string netmask { get; set; }
			
				private string __pbn__gateway;
				[global::ProtoBuf.ProtoMember(3)]
				[global::System.ComponentModel.DefaultValue("")]
				public string gateway
				{
					get { return __pbn__gateway ?? ""; }
					set { __pbn__gateway = value; }
				}
				public bool ShouldSerializegateway() => __pbn__gateway != null;
				public void Resetgateway() => __pbn__gateway = null;
				
				private string __pbn__dns;
				[global::ProtoBuf.ProtoMember(4)]
				[global::System.ComponentModel.DefaultValue("")]
				public string dns
				{
					get { return __pbn__dns ?? ""; }
					set { __pbn__dns = value; }
				}
				public bool ShouldSerializedns() => __pbn__dns != null;
				public void Resetdns() => __pbn__dns = null;
			}
			
			/// <summary>
			/// A new Ethernet defaults to Dhcp (1). staticip is a separate optional member, so
			/// Staticip with a null staticip, or Dhcp with one filled, can both be expressed.
			/// Nothing here checks the pairing.
			/// </summary>
			[ProtoContract()]
			public class Ethernet : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				    public Ethernet()
				    {
					    this.type = Flexa.Protocol.SpecialAction.NetworkingManagement.Ethernet.Type.Dhcp;
				    }	
					
					[global::ProtoBuf.ProtoContract()]
				    public enum Type
				    {
				    	
				    	[global::ProtoBuf.ProtoEnum(Name = @"DHCP")]
				    	Dhcp = 1,
				    	
				    	[global::ProtoBuf.ProtoEnum(Name = @"STATICIP")]
				    	Staticip = 2
				    	}
					
				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public Flexa.Protocol.SpecialAction.NetworkingManagement.Ethernet.Type type { get; set; }
				
				/// <summary>
				/// staticip is left off the wire when null.
				/// </summary>
				[global::ProtoBuf.ProtoMember(2)]
				public Flexa.Protocol.SpecialAction.NetworkingManagement.Static staticip { get; set; }
			}
			
			/// <summary>
			/// Wifi requires security and five strings: ssid, channel, country, mode and ht. dhcp
			/// and staticip are optional, and channel is a string rather than a number.
			/// </summary>
			[ProtoContract()]
			public class Wifi : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
				[ProtoContract()]
				public class Security : global::ProtoBuf.IExtensible
				{
					private global::ProtoBuf.IExtension __pbn__extensionData;
					global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
						=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
					[global::ProtoBuf.ProtoContract()]
				    public enum Type
				    {
				    	
				    	[global::ProtoBuf.ProtoEnum(Name = @"OPEN")]
				    	Open = 0,
				    	
				    	[global::ProtoBuf.ProtoEnum(Name = @"WPA")]
				    	Wpa = 1,
				    	
				    	[global::ProtoBuf.ProtoEnum(Name = @"WPA2")]
				    	Wpa2 = 2,
				    	
				    	[global::ProtoBuf.ProtoEnum(Name = @"WPA_WPA2")]
				    	WpaWpa2 = 3
				    
				    	}
					[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
					public Flexa.Protocol.SpecialAction.NetworkingManagement.Wifi.Security.Type type { get; set; }
		
					private string __pbn__passphrase;
					[global::ProtoBuf.ProtoMember(2)]
					[global::System.ComponentModel.DefaultValue("")]
					public string passphrase
					{
						get { return __pbn__passphrase ?? ""; }
						set { __pbn__passphrase = value; }
					}
					public bool ShouldSerializepassphrase() => __pbn__passphrase != null;
					public void Resetpassphrase() => __pbn__passphrase = null;
				}
				
				[global::ProtoBuf.ProtoMember(3)]
				public Flexa.Protocol.SpecialAction.NetworkingManagement.Dhcp dhcp { get; set; }
		
				[global::ProtoBuf.ProtoMember(4)]
				public Flexa.Protocol.SpecialAction.NetworkingManagement.Static staticip { get; set; }
				
				/// <summary>
				/// security is required but has no initializer, so a new Wifi holds null there
				/// until one is assigned.
				/// </summary>
				[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
				public Flexa.Protocol.SpecialAction.NetworkingManagement.Wifi.Security security { get; set; }
				
				[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
				public string ssid { get; set; }
				
				[global::ProtoBuf.ProtoMember(7, IsRequired = true)]
				public string channel { get; set; }
				
				[global::ProtoBuf.ProtoMember(8, IsRequired = true)]
				public string country { get; set; }
				
				[global::ProtoBuf.ProtoMember(9, IsRequired = true)]
				public string mode { get; set; }
				
				[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
				public string ht { get; set; }
			}

			/// <summary>
			/// Ntp holds only a required server string. Vlan, below, holds only a required int
			/// mode.
			/// </summary>
			[ProtoContract()]
			public class Ntp : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public string server { get; set; }
			}

			/// <summary>
			/// mode is a signed int and is always written, so 0 is an explicit value.
			/// </summary>
			[ProtoContract()]
			public class Vlan : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public int mode { get; set; }
			}

		}
			
		/// <summary>
		/// DeviceManagement is a single-field request. The constructor presets Shutdown (10).
		/// </summary>
		[ProtoContract()]
		public class DeviceManagement : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public DeviceManagement()
			{
				// type is required, so a DeviceManagement sent without setting it requests
				// Shutdown rather than leaving the action out.
				this.type = Flexa.Protocol.SpecialAction.DeviceManagement.Type.Shutdown;
			}
			
			[global::ProtoBuf.ProtoContract()]
			public enum Type
			{
				
				[global::ProtoBuf.ProtoEnum(Name = @"SHUTDOWN")]
				Shutdown = 10,
				
				[global::ProtoBuf.ProtoEnum(Name = @"REBOOT")]
				Reboot = 20,
				
				[global::ProtoBuf.ProtoEnum(Name = @"FACTORY_RESET")]
				FactoryReset = 30,
				
				[global::ProtoBuf.ProtoEnum(Name = @"BLINK")]
				Blink = 40,
				
				[global::ProtoBuf.ProtoEnum(Name = @"BLINK_OFF")]
				BlinkOff = 41,
				
				[global::ProtoBuf.ProtoEnum(Name = @"STANDBY_ON")]
				StandbyOn = 50,
				
				[global::ProtoBuf.ProtoEnum(Name = @"STANDBY_OFF")]
				StandbyOff = 51
				}
			
			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.DeviceManagement.Type type { get; set; }
		}
		
		/// <summary>
		/// DeviceManagementResponse reports a plain bool, not the Result enum used by the other
		/// replies.
		/// </summary>
		[ProtoContract()]
		public class DeviceManagementResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
			/// <summary>
			/// The bool is required and always written. With no constructor, a new reply holds
			/// false.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public bool result { get; set; }

		}
			
		/// <summary>
		/// LockManagement reads or writes lock entries. operation defaults to Get, lock is the
		/// repeated entry list, and result is optional and reads as Failed until set.
		/// </summary>
		[ProtoContract()]
		public class LockManagement : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public LockManagement()
			{
				this.operation = Flexa.Protocol.SpecialAction.LockManagement.Operation.Get;
				this.@lock = new List<Lock>();
			}
		
			[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.LockManagement.Operation operation { get; set; }

			/// <summary>
			/// The lock list follows the readonly-list pattern and is never null. The @ prefix is
			/// needed because lock is a C# keyword.
			/// </summary>
			private readonly List<Flexa.Protocol.SpecialAction.LockManagement.Lock> _lock = new List<Flexa.Protocol.SpecialAction.LockManagement.Lock>();
			[global::ProtoBuf.ProtoMember(20)]
			public List<Flexa.Protocol.SpecialAction.LockManagement.Lock> @lock { get {
			    return _lock; } 
			    private set { _lock.Clear();
			                  if (value != null)
			                    _lock.AddRange(value); }}

			/// <summary>
			/// Unlike the reply classes that preset Success, this result reads as Failed until a
			/// value is assigned or received. It is written only once assigned.
			/// </summary>
			private Result? __pbn__result;
			[global::ProtoBuf.ProtoMember(30)]
			[global::System.ComponentModel.DefaultValue(Flexa.Protocol.Result.Failed)]
			public Flexa.Protocol.Result result
			{
				get { return __pbn__result ?? Flexa.Protocol.Result.Failed; }
				set { __pbn__result = value; }
			}
			public bool ShouldSerializeresult() => __pbn__result != null;
			public void Resetresult() => __pbn__result = null;
		
			[global::ProtoBuf.ProtoContract()]
			public enum Operation
			{
				
				[global::ProtoBuf.ProtoEnum(Name = @"GET")]
				Get = 10,
				
				[global::ProtoBuf.ProtoEnum(Name = @"SET")]
				Set = 20
				}

			/// <summary>
			/// Lock is one lock entry, keyed by a required string. It has optional single,
			/// onlyLocked, enable and password fields and its own per-entry result.
			/// </summary>
			[ProtoContract()]
			public class Lock : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
				
				/// <summary>
				/// With no value received, enable reads as Disable (0).
				/// </summary>
				[global::ProtoBuf.ProtoContract()]
				public enum Enable
				{
					
					[global::ProtoBuf.ProtoEnum(Name = @"DISABLE")]
					Disable = 0,
					
					/// <summary>
					/// LockingHidden is 1, so the two members below follow it as Locking 2 and
					/// Unlocking 3.
					/// </summary>
					[global::ProtoBuf.ProtoEnum(Name = @"LOCKING_HIDDEN")]
					LockingHidden = 1,

					// Appended for the newer handler, numbered after LOCKING_HIDDEN (no source gives them).
					[global::ProtoBuf.ProtoEnum(Name = @"LOCKING")]
					Locking,

					[global::ProtoBuf.ProtoEnum(Name = @"UNLOCKING")]
					Unlocking
					}
				
				[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
				public string key { get; set; }
				
				/// <summary>
				/// single and onlyLocked follow the optional-bool pattern and read as false when
				/// absent.
				/// </summary>
				private bool? __pbn__single;
				[global::ProtoBuf.ProtoMember(15)]
				public bool single
				{
					get { return __pbn__single ?? default; }
					set { __pbn__single = value; }
				}
				public bool ShouldSerializesingle() => __pbn__single != null;
				public void Resetsingle() => __pbn__single = null;
			
				private bool? __pbn__onlyLocked;
				[global::ProtoBuf.ProtoMember(16)]
				public bool onlyLocked
				{
					get { return __pbn__onlyLocked ?? default; }
					set { __pbn__onlyLocked = value; }
				}
				public bool ShouldSerializeonlyLocked() => __pbn__onlyLocked != null;
				public void ResetonlyLocked() => __pbn__onlyLocked = null;
				
				private Enable? __pbn__enable;
				[global::ProtoBuf.ProtoMember(20)]
				[global::System.ComponentModel.DefaultValue(Flexa.Protocol.SpecialAction.LockManagement.Lock.Enable.Disable)]
				public Flexa.Protocol.SpecialAction.LockManagement.Lock.Enable enable
				{
					get { return __pbn__enable ?? Flexa.Protocol.SpecialAction.LockManagement.Lock.Enable.Disable; }
					set { __pbn__enable = value; }
				}
				public bool ShouldSerializeenable() => __pbn__enable != null;
				public void Resetenable() => __pbn__enable = null;
			
				private string __pbn__password;
				[global::ProtoBuf.ProtoMember(30)]
				[global::System.ComponentModel.DefaultValue("")]
				public string password
				{
					get { return __pbn__password ?? ""; }
					set { __pbn__password = value; }
				}
				public bool ShouldSerializepassword() => __pbn__password != null;
				public void Resetpassword() => __pbn__password = null;

				/// <summary>
				/// The per-entry result reads as Failed when absent, the same as the body-level
				/// result at field 30. The two are independent values.
				/// </summary>
				private Result? __pbn__result;
				[global::ProtoBuf.ProtoMember(70)]
				[global::System.ComponentModel.DefaultValue(Flexa.Protocol.Result.Failed)]
				public Flexa.Protocol.Result result
				{
					get { return __pbn__result ?? Flexa.Protocol.Result.Failed; }
					set { __pbn__result = value; }
				}
				public bool ShouldSerializeresult() => __pbn__result != null;
				public void Resetresult() => __pbn__result = null;
			
			}
			
		}
			
		/// <summary>
		/// SetBridgeMode carries a required signed channel and an onoff flag, plus the same
		/// optional removeGroup and cancelAdvEq flags (400 and 401) that LoadSP has.
		/// </summary>
		[ProtoContract()]
		public class SetBridgeMode : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
			
			[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
			public int channel { get; set; }
			
			[global::ProtoBuf.ProtoMember(20, IsRequired = true)]
			public bool onoff { get; set; }

			/// <summary>
			/// removeGroup and cancelAdvEq read as false when unset. Each is written only after an
			/// assignment.
			/// </summary>
			private bool? __pbn__removeGroup;
			[global::ProtoBuf.ProtoMember(400)]
			public bool removeGroup
			{
				get { return __pbn__removeGroup ?? default; }
				set { __pbn__removeGroup = value; }
			}
			public bool ShouldSerializeremoveGroup() => __pbn__removeGroup != null;
			public void ResetremoveGroup() => __pbn__removeGroup = null;
			
			private bool? __pbn__cancelAdvEq;
			[global::ProtoBuf.ProtoMember(401)]
			public bool cancelAdvEq
			{
				get { return __pbn__cancelAdvEq ?? default; }
				set { __pbn__cancelAdvEq = value; }
			}
			public bool ShouldSerializecancelAdvEq() => __pbn__cancelAdvEq != null;
			public void ResetcancelAdvEq() => __pbn__cancelAdvEq = null;
		}
			
		/// <summary>
		/// SetBridgeModeResponse is the reply to setBridgeMode. It echoes channel and onoff as
		/// required fields, and its result is preset to Success.
		/// </summary>
		[ProtoContract()]
		public class SetBridgeModeResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public SetBridgeModeResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}
		
			[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
			public int channel { get; set; }
			
			[global::ProtoBuf.ProtoMember(20, IsRequired = true)]
			public bool onoff { get; set; }

			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }
		}
			
		/// <summary>
		/// CalibrateCurrent targets one channel with a required signed int. Its reply holds only a
		/// result preset to Success.
		/// </summary>
		[ProtoContract()]
		public class CalibrateCurrent : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
			public int channel { get; set; }
		}
			
		[ProtoContract()]
		public class CalibrateCurrentResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public CalibrateCurrentResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}

			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }
		}

			
		/// <summary>
		/// ReadDanteInfo is the read request at envelope field 200. It holds only the repeated keys
		/// list at field 1, and a new request starts with no keys.
		/// </summary>
		[ProtoContract()]
		public class ReadDanteInfo : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
			
			public ReadDanteInfo()
			{
				this.keys = new List<string>();
			}
			
			private readonly List<string> _keys = new List<string>();
			[global::ProtoBuf.ProtoMember(1)]
			public List<string> keys { get {
			    return _keys; } 
			    private set { _keys.Clear();
			                  if (value != null)
			                    _keys.AddRange(value); }}

		}

			
		/// <summary>
		/// DanteRawPatchingValue is the raw data nested in a DantePatchingValue. It has six
		/// required fields plus optional sourceIp (7) and sessionId (8), which are declared between
		/// ip (3) and port (4).
		/// </summary>
		[ProtoContract()]
		public class DanteRawPatchingValue : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
			/// <summary>
			/// These members carry no ProtoEnum Name, so the schema name of each is the C# member
			/// name itself. L24 is 0.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public enum EncodingType
			{
				L24 = 0,
				L16 = 1
					}
			
			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public uint numTx { get; set; }
			
			[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
			public uint sampleRate { get; set; }
			
			[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
			public string ip { get; set; }

		    /// <summary>
		    /// sourceIp reads as "" and sessionId reads as 0 when not sent. Their ShouldSerialize
		    /// methods tell absence from an explicit value.
		    /// </summary>
		    private string __pbn__sourceIp;
		    [global::ProtoBuf.ProtoMember(7)]
		    [global::System.ComponentModel.DefaultValue("")]
		    public string sourceIp
		    {
		        get { return __pbn__sourceIp ?? ""; }
		        set { __pbn__sourceIp = value; }
		    }

		    public bool ShouldSerializesourceIp() => __pbn__sourceIp != null;
		    public void ResetsourceIp() => __pbn__sourceIp = null;
    
		    private uint? __pbn__sessionId;
		    [global::ProtoBuf.ProtoMember(8)]
		    public uint sessionId
		    {
		        get { return __pbn__sessionId ?? default; }
		        set { __pbn__sessionId = value; }
		    }

		    public bool ShouldSerializesessionId() => __pbn__sessionId != null;
		    public void ResetsessionId() => __pbn__sessionId = null;

			[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
			public uint port { get; set; }
			
			[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
			public uint mediaClockOffset { get; set; }
			
			[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.DanteRawPatchingValue.EncodingType encoding { get; set; }
		}
		
		/// <summary>
		/// DantePatchingValue pairs a required chName and device with an optional rawData that is
		/// left off the wire when null.
		/// </summary>
		[ProtoContract()]
		public class DantePatchingValue : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public string chName { get; set; }
			
			[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
			public string device { get; set; }
			
			[global::ProtoBuf.ProtoMember(3)]
			public Flexa.Protocol.SpecialAction.DanteRawPatchingValue rawData { get; set; }
		}
		
		/// <summary>
		/// KeyValue pairs a required key with four optional value fields. They are independent
		/// nullable fields, not a union, so s_value, i_value, f_value and p_value can all be
		/// present at once. AnyCommandValue, by contrast, keeps only one value at a time.
		/// </summary>
		[ProtoContract()]
		public class KeyValue : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public string key { get; set; }
			
			/// <summary>
			/// s_value, i_value and f_value each read as their default ("", 0, 0) when unset. The
			/// matching ShouldSerialize method shows which ones were actually sent.
			/// </summary>
			private string __pbn__s_value;
			[global::ProtoBuf.ProtoMember(2)]
			[global::System.ComponentModel.DefaultValue("")]
			public string s_value
			{
				get { return __pbn__s_value ?? ""; }
				set { __pbn__s_value = value; }
			}
			public bool ShouldSerializes_value() => __pbn__s_value != null;
			public void Resets_value() => __pbn__s_value = null;
			
			private int? __pbn__i_value;
			[global::ProtoBuf.ProtoMember(3)]
			public int i_value
			{
				get { return __pbn__i_value ?? default; }
				set { __pbn__i_value = value; }
			}
			public bool ShouldSerializei_value() => __pbn__i_value != null;
			public void Reseti_value() => __pbn__i_value = null;
			
			private float? __pbn__f_value;
			[global::ProtoBuf.ProtoMember(4)]
			public float f_value
			{
				get { return __pbn__f_value ?? default; }
				set { __pbn__f_value = value; }
			}
			public bool ShouldSerializef_value() => __pbn__f_value != null;
			public void Resetf_value() => __pbn__f_value = null;
			
			[global::ProtoBuf.ProtoMember(5)]
			public Flexa.Protocol.SpecialAction.DantePatchingValue p_value { get; set; }
		}
		
		/// <summary>
		/// ReadDanteInfoResponse is the reply to readdanteinfo. It holds the key-value list and a
		/// result preset to Success.
		/// </summary>
		[ProtoContract()]
		public class ReadDanteInfoResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public ReadDanteInfoResponse()
			{
				this.data = new List<KeyValue>();
				this.result = Flexa.Protocol.Result.Success;
			}

			private readonly List<Flexa.Protocol.SpecialAction.KeyValue> _data = new List<Flexa.Protocol.SpecialAction.KeyValue>();
			[global::ProtoBuf.ProtoMember(1)]
			public List<Flexa.Protocol.SpecialAction.KeyValue> data { get {
			    return _data; } 
			    private set { _data.Clear();
			                  if (value != null)
			                    _data.AddRange(value); }}
			
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

		}
			
		/// <summary>
		/// SetDanteInfo carries the key-value pairs to write, in the same KeyValue form used by the
		/// read reply.
		/// </summary>
		[ProtoContract()]
		public class SetDanteInfo : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public SetDanteInfo()
			{
				this.data = new List<KeyValue>();
			}
		    
			private readonly List<Flexa.Protocol.SpecialAction.KeyValue> _data = new List<Flexa.Protocol.SpecialAction.KeyValue>();
			[global::ProtoBuf.ProtoMember(1)]
			public List<Flexa.Protocol.SpecialAction.KeyValue> data { get {
			    return _data; } 
			    private set { _data.Clear();
			                  if (value != null)
			                    _data.AddRange(value); }}
		}
			
		/// <summary>
		/// SetDanteInfoResponse holds a result preset to Success and an optional reboot_required
		/// flag.
		/// </summary>
		[ProtoContract()]
		public class SetDanteInfoResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public SetDanteInfoResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

			/// <summary>
			/// reboot_required reads as false when the peer omits it, so a missing flag and an
			/// explicit false look the same through the getter.
			/// </summary>
			private bool? __pbn__reboot_required;
			[global::ProtoBuf.ProtoMember(101)]
			public bool reboot_required
			{
				get { return __pbn__reboot_required ?? default; }
				set { __pbn__reboot_required = value; }
			}
			public bool ShouldSerializereboot_required() => __pbn__reboot_required != null;
			public void Resetreboot_required() => __pbn__reboot_required = null;
		}
			
		/// <summary>
		/// ReadDanteFirmware has no fields and is sent as an empty nested message at envelope field
		/// 202.
		/// </summary>
		[ProtoContract()]
		public class ReadDanteFirmware : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		}
			
		/// <summary>
		/// ReadDanteFirmwareResponse is the reply to readdantefirmware. It holds two required
		/// version strings, a repeated name list and a result preset to Success.
		/// </summary>
		[ProtoContract()]
		public class ReadDanteFirmwareResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public ReadDanteFirmwareResponse()
			{
				this.name = new List<string>();
				this.result = Flexa.Protocol.Result.Success;
			}

			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public string audinate_ver { get; set; }
			
			[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
			public string garsalin_ver { get; set; }
    
			/// <summary>
			/// The name list is never null and is empty when no names are sent.
			/// </summary>
			private readonly List<string> _name = new List<string>();
			[global::ProtoBuf.ProtoMember(3)]
			public List<string> name { get {
			    return _name; } 
			    private set { _name.Clear();
			                  if (value != null)
			                    _name.AddRange(value); }}

			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

		}

			
		/// <summary>
		/// LoadDanteFirmware names the firmware by a required string. how is optional and reads as
		/// 0 when unset.
		/// </summary>
		[ProtoContract()]
		public class LoadDanteFirmware : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
			
			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public string name { get; set; }
			
			/// <summary>
			/// An explicit how of 0 is written, while an unset one is not. Only ShouldSerializehow
			/// separates the two.
			/// </summary>
			private int? __pbn__how;
			[global::ProtoBuf.ProtoMember(2)]
			public int how
			{
				get { return __pbn__how ?? default; }
				set { __pbn__how = value; }
			}
			public bool ShouldSerializehow() => __pbn__how != null;
			public void Resethow() => __pbn__how = null;
		}
			
		[ProtoContract()]
		public class LoadDanteFirmwareResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public LoadDanteFirmwareResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}

			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }

		}

		/// <summary>
		/// Discovery has no fields. Its reply at envelope field 209 carries a single required
		/// message string.
		/// </summary>
		[ProtoContract()]
		public class Discovery : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
		}
		
		/// <summary>
		/// DiscoveryResponse has a required message with no constructor, so it stays null until
		/// assigned.
		/// </summary>
		[ProtoContract()]
		public class DiscoveryResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		
			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public string message { get; set; }
		}

		/// <summary>
		/// AnyCommand sends a required command string to a destination, with an ordered list of
		/// typed parameters.
		/// </summary>
		[ProtoContract()]
		public class AnyCommand : global::ProtoBuf.IExtensible
		{

			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
			public AnyCommand()
			{
				// Audiod (100) is the only destination defined, so every command goes there unless
				// a number outside the enum is cast in.
				this.dst = Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandDestinationCommand.Audiod;
				this.@params = new List<AnyCommandValue>();
			}
			
			[global::ProtoBuf.ProtoContract()]
			public enum AnyCommandDestinationCommand
			{
				[global::ProtoBuf.ProtoEnum(Name = @"AUDIOD")]
				Audiod = 100
			}
			
			/// <summary>
			/// AnyCommandValue holds exactly one parameter value. s, i, f and u share a single
			/// union slot keyed by field number 10, 20, 30 or 40.
			/// </summary>
			[ProtoContract()]
			public class AnyCommandValue : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// This is the single storage slot for all four members. Setting any one replaces
				/// whatever the slot held before. For example, setting i = 5 and then f = 1.5f
				/// leaves i reading 0, makes ShouldSerializei false, and writes only field 30.
				/// </summary>
				private global::ProtoBuf.DiscriminatedUnion32Object __pbn__value;
				[global::ProtoBuf.ProtoMember(10)]
				[global::System.ComponentModel.DefaultValue("")]
				public string s
				{
					// The getter returns "" whenever the slot holds another member, so reading s
					// never throws on a mismatched type.
					get { return __pbn__value.Is(10) ? (string)__pbn__value.Object : ""; }
					set { __pbn__value = new ProtoBuf.DiscriminatedUnion32Object(10, value); }
				}
				public bool ShouldSerializes() => __pbn__value.Is(10);
				/// <summary>
				/// Reset clears the slot only when it currently holds field 10. Calling Resets
				/// while i is set leaves i untouched.
				/// </summary>
				public void Resets() => global::ProtoBuf.DiscriminatedUnion32Object.Reset(ref __pbn__value, 10);


				/// <summary>
				/// The integer member reads the slot's Int32 view only when the slot is tagged 20.
				/// Otherwise it returns 0.
				/// </summary>
				[global::ProtoBuf.ProtoMember(20)]
				public int i
				{
					get { return __pbn__value.Is(20) ? __pbn__value.Int32 : default; }
					set { __pbn__value = new ProtoBuf.DiscriminatedUnion32Object(20, value); }
				}
				public bool ShouldSerializei() => __pbn__value.Is(20);
				public void Reseti() => global::ProtoBuf.DiscriminatedUnion32Object.Reset(ref __pbn__value, 20);

				[global::ProtoBuf.ProtoMember(30)]
				public float f
				{
					get { return __pbn__value.Is(30) ? __pbn__value.Single : default; }
					set { __pbn__value = new ProtoBuf.DiscriminatedUnion32Object(30, value); }
				}
				public bool ShouldSerializef() => __pbn__value.Is(30);
				public void Resetf() => global::ProtoBuf.DiscriminatedUnion32Object.Reset(ref __pbn__value, 30);

				[global::ProtoBuf.ProtoMember(40)]
				public uint u
				{
					get { return __pbn__value.Is(40) ? __pbn__value.UInt32 : default; }
					set { __pbn__value = new ProtoBuf.DiscriminatedUnion32Object(40, value); }
				}
				public bool ShouldSerializeu() => __pbn__value.Is(40);
				public void Resetu() => global::ProtoBuf.DiscriminatedUnion32Object.Reset(ref __pbn__value, 40);
			}
			
			/// <summary>
			/// dst is required and always written, so the constructor's Audiod default goes on the
			/// wire when nothing else is set.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandDestinationCommand dst { get; set; }

			[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
			public string command { get; set; }

			/// <summary>
			/// The parameter list keeps its order and is never null. Each entry carries one typed
			/// value.
			/// </summary>
			private readonly List<Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue> _params = new List<Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue>();
			[global::ProtoBuf.ProtoMember(3)]
			public List<Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue> @params { get {
			    return _params; } 
			    private set { _params.Clear();
			                  if (value != null)
			                    _params.AddRange(value); }}

		}
			
		/// <summary>
		/// AnyCommandResponse pairs a result preset to Success with a required specificError.
		/// </summary>
		[ProtoContract()]
		public class AnyCommandResponse : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			public AnyCommandResponse()
			{
				this.result = Flexa.Protocol.Result.Success;
			}
		
			[global::ProtoBuf.ProtoMember(100, IsRequired = true)]
			public Flexa.Protocol.Result result { get; set; }
			
			/// <summary>
			/// specificError has no constructor default, so it is 0 unless set. Because it is
			/// required, that 0 is always written alongside the result.
			/// </summary>
			[global::ProtoBuf.ProtoMember(300, IsRequired = true)]
			public int specificError { get; set; }

		}
		
	}

	
}

using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Flexa.Protocol
{
	/// <summary>
	/// Root message: one instance is one reading. The type tag and the two payloads are independent
	/// members, so nothing here stops a Heartbeat from carrying meters or a Meters reading from
	/// having slows null. A consumer that wants a payload has to check that property for null
	/// rather than rely on type alone.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public class Readings : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Store for fields whose tag numbers this class does not declare. It stays null until the
		/// serializer meets such a field while reading, or until a caller asks for the extension
		/// object with creation enabled.
		/// </summary>
		private global::ProtoBuf.IExtension __pbn__extensionData;
		/// <summary>
		/// Explicit interface member, so it is reached only through an IExtensible reference, as
		/// the serializer does. The field is passed by ref so that Extensible.GetExtensionObject
		/// can assign a newly created store into it when createIfMissing is true; with false it
		/// returns whatever is there, which may be null.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		/// <summary>
		/// default(Type) is 0, which names no member of Type, whose members are 10, 20 and 30.
		/// Seeding Heartbeat gives a freshly built reading, or one read from bytes lacking tag 1, a
		/// defined value instead of 0. Because tag 1 is required, that value is always written.
		/// </summary>
		public Readings()
		{
			type = Type.Heartbeat;
		}
		/// <summary>
		/// Tag 1, written on every serialization even when it still holds the constructor's
		/// Heartbeat. An enum travels as its numeric value, so a Slows reading puts 30 on the wire
		/// and the ProtoEnum names never appear in the bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public Readings.Type type { get; set; }

		/// <summary>
		/// Tag 10, a nested message written with a length prefix. It is null unless assigned or
		/// present in the input, and a null value writes nothing. A reading holding only the
		/// constructor defaults therefore encodes to two bytes: the tag 1 key and the value 10.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10)]
		public Meters meters { get; set; }

		/// <summary>
		/// Tag 20, the second payload, independent of meters; both may be set on one instance, and
		/// both are then written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(20)]
		public Slows slows { get; set; }

		/// <summary>
		/// Groups four repeated lists of metering records, two required sub-messages, one optional
		/// sub-message and one float array. None of the element types carries an index field, so
		/// position in each list is the only thing that identifies an element.
		/// </summary>
		[global::ProtoBuf.ProtoContract()]
		public class Meters : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			/// <summary>
			/// The four lists are created here so that callers never see null and the serializer
			/// has an instance to add into. When bytes are merged into an existing Meters rather
			/// than a fresh one, incoming elements are appended after those already present, so
			/// reusing an instance without clearing the lists grows them.
			/// </summary>
			public Meters()
			{
				source_selection = new global::System.Collections.Generic.List<SourceSelection>();
				pre_input_matrix = new global::System.Collections.Generic.List<PreInputMatrix>();
				input_matrix = new global::System.Collections.Generic.List<InputMatrix>();
				output_process = new global::System.Collections.Generic.List<OutputProcess>();
			}
			/// <summary>
			/// Tag 2, one SourceSelection per repeated entry, in arrival order. The setter is
			/// private, so the list object is fixed for the life of the instance: callers can add,
			/// remove or clear entries but cannot swap in another list or set it to null.
			/// </summary>
			[global::ProtoBuf.ProtoMember(2)]
			public global::System.Collections.Generic.List<SourceSelection> source_selection { get; private set; }

			/// <summary>
			/// Tag 11, although it is declared before tag 4. The tag, not the order of
			/// declarations, identifies the field. Reordering these properties changes nothing on
			/// the wire, while renumbering one breaks compatibility with the other side.
			/// </summary>
			[global::ProtoBuf.ProtoMember(11)]
			public global::System.Collections.Generic.List<PreInputMatrix> pre_input_matrix { get; private set; }

			/// <summary>
			/// Tag 4. InputMatrix has the same two members with the same tags and types as
			/// PreInputMatrix, so the bytes of either element decode as the other; only the list
			/// tag here keeps them apart.
			/// </summary>
			[global::ProtoBuf.ProtoMember(4)]
			public global::System.Collections.Generic.List<InputMatrix> input_matrix { get; private set; }

			/// <summary>
			/// Tag 6. Presence of optional members is tracked per element, so one element having
			/// meter_headroom set says nothing about whether the others do.
			/// </summary>
			[global::ProtoBuf.ProtoMember(6)]
			public global::System.Collections.Generic.List<OutputProcess> output_process { get; private set; }

			/// <summary>
			/// Tag 7, marked required, so whenever it is set it is written on every serialization.
			/// It is still an ordinary reference that stays null until assigned or read.
			/// </summary>
			[global::ProtoBuf.ProtoMember(7, IsRequired = true)]
			public PowerSupply power_supply { get; set; }

			/// <summary>
			/// Tag 8, required like power_supply. Tags 1, 3, 5, 9 and 10 are not declared in
			/// Meters, so values arriving on them are kept in the extension store rather than
			/// mapped to a property.
			/// </summary>
			[global::ProtoBuf.ProtoMember(8, IsRequired = true)]
			public DspTaskManager dsp_tskmgr { get; set; }

			/// <summary>
			/// Tag 12, an optional message. It is null when the input lacks it, and then neither of
			/// its members can be read until a caller creates an instance.
			/// </summary>
			[global::ProtoBuf.ProtoMember(12)]
			public FastAli fast_ali { get; set; }

			/// <summary>
			/// Tag 13, a repeated float read into an array. The array is null, not empty, when no
			/// values arrived, so index it only after a null check. Its length is whatever count
			/// the sender wrote.
			/// </summary>
			[global::ProtoBuf.ProtoMember(13)]
			public float[] gpiV { get; set; }

			/// <summary>
			/// Every member is required, so each one costs bytes on every write. The eight floats
			/// at tags 2 to 9 take five bytes each (one key byte plus four fixed bytes), the ten
			/// bools take two each, and a selected_backup between 0 and 127 takes two, so the
			/// record is 62 bytes. The suffixes 0 to 3 form four parallel slots across peak, rms,
			/// presence and clipping.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class SourceSelection : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// Tag 1, a plain varint int. A negative value is sign-extended to ten bytes on the
				/// wire, so -1 costs eleven bytes with its key where 1 costs two.
				/// </summary>
				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public int selected_backup { get; set; }

				/// <summary>
				/// Slot 0 peak is tag 2, and slots 1 to 3 follow at tags 3 to 5. The rms values for
				/// slots 0 to 3 sit at tags 6 to 9, so rms for slot n is tag 6 + n.
				/// </summary>
				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float meter_peak_0 { get; set; }

				[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
				public float meter_peak_1 { get; set; }

				[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
				public float meter_peak_2 { get; set; }

				[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
				public float meter_peak_3 { get; set; }

				[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
				public float meter_rms_0 { get; set; }

				[global::ProtoBuf.ProtoMember(7, IsRequired = true)]
				public float meter_rms_1 { get; set; }

				[global::ProtoBuf.ProtoMember(8, IsRequired = true)]
				public float meter_rms_2 { get; set; }

				[global::ProtoBuf.ProtoMember(9, IsRequired = true)]
				public float meter_rms_3 { get; set; }

				/// <summary>
				/// Presence and clipping alternate per slot: slot n has presence at tag 10 + 2n and
				/// clipping at tag 11 + 2n, so slot 2 uses tags 14 and 15. Bools are varints
				/// written as 0 or 1, two bytes each with the key.
				/// </summary>
				[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
				public bool signal_presence_0 { get; set; }

				[global::ProtoBuf.ProtoMember(11, IsRequired = true)]
				public bool signal_clipping_0 { get; set; }

				[global::ProtoBuf.ProtoMember(12, IsRequired = true)]
				public bool signal_presence_1 { get; set; }

				[global::ProtoBuf.ProtoMember(13, IsRequired = true)]
				public bool signal_clipping_1 { get; set; }

				[global::ProtoBuf.ProtoMember(14, IsRequired = true)]
				public bool signal_presence_2 { get; set; }

				[global::ProtoBuf.ProtoMember(15, IsRequired = true)]
				public bool signal_clipping_2 { get; set; }

				[global::ProtoBuf.ProtoMember(16, IsRequired = true)]
				public bool signal_presence_3 { get; set; }

				[global::ProtoBuf.ProtoMember(17, IsRequired = true)]
				public bool signal_clipping_3 { get; set; }

				/// <summary>
				/// The pair without a slot number follows slot 3 at tags 18 and 19. The code sets
				/// no relation between it and the numbered slots.
				/// </summary>
				[global::ProtoBuf.ProtoMember(18, IsRequired = true)]
				public bool signal_presence_active { get; set; }

				[global::ProtoBuf.ProtoMember(19, IsRequired = true)]
				public bool signal_clipping_active { get; set; }

			}

			/// <summary>
			/// Two required floats, so each element encodes to exactly ten bytes. As a list entry
			/// it takes twelve, once the tag 11 key, (11 &lt;&lt; 3) | 2 = 90, and the length byte
			/// are added.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class PreInputMatrix : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float meter_post_peak { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float meter_post_rms { get; set; }

			}

			/// <summary>
			/// Same ten-byte layout as PreInputMatrix. Its list key under tag 4 of Meters is (4
			/// &lt;&lt; 3) | 2 = 34, which fits one byte, so an entry is also twelve bytes.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class InputMatrix : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float meter_post_peak { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float meter_post_rms { get; set; }

			}

			/// <summary>
			/// Mixes two kinds of member. Tags 1 to 10 and 13 to 26 are always written; tags 27, 29
			/// to 32, 40, 41 and 50 to 53 are written only when set; tag 28 is an array.
			/// Declaration order follows neither grouping, so match a field to the peer by its tag.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class OutputProcess : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// Tags 1 to 4 hold the v pair and then the i pair, each as peak followed by rms.
				/// </summary>
				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float meter_v_post_peak { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float meter_v_post_rms { get; set; }

				[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
				public float meter_i_post_peak { get; set; }

				[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
				public float meter_i_post_rms { get; set; }

				[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
				public float nominal_impedence { get; set; }

				/// <summary>
				/// The required soa gain-reduction values take tags 6 to 10 and then jump to 13.
				/// Tags 11 and 12 are not declared in this class, so anything a peer sends on them
				/// is kept only in the extension store.
				/// </summary>
				[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
				public float soa_gain_reduction_thermal_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(7, IsRequired = true)]
				public float soa_gain_reduction_voltage_hf_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(8, IsRequired = true)]
				public float soa_gain_reduction_current_peak_sd_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(9, IsRequired = true)]
				public float soa_gain_reduction_current_rms_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
				public float soa_gain_reduction_current_clamp_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(13, IsRequired = true)]
				public float soa_gain_reduction_power_limiter { get; set; }

				/// <summary>
				/// Presence-tracked float. The getter returns 0 when nothing was set or read, the
				/// setter records presence even for 0, and the serializer writes tag 30 only when
				/// ShouldSerialize returns true. After assigning 0f the value is written, after
				/// Reset it is not, and the getter returns 0 in both cases; only the
				/// ShouldSerialize method tells the two apart.
				/// </summary>
				[global::ProtoBuf.ProtoMember(30)]
				public float soa_gain_reduction_long_term_power_limiter
				{
					get => __pbn__soa_gain_reduction_long_term_power_limiter ?? default;
					set => __pbn__soa_gain_reduction_long_term_power_limiter = value;
				}
				/// <summary>
				/// The serializer matches this method to the property by the name after the
				/// ShouldSerialize prefix, so the two must be renamed together.
				/// </summary>
				public bool ShouldSerializesoa_gain_reduction_long_term_power_limiter() => __pbn__soa_gain_reduction_long_term_power_limiter != null;
				public void Resetsoa_gain_reduction_long_term_power_limiter() => __pbn__soa_gain_reduction_long_term_power_limiter = null;
				/// <summary>
				/// Backing store for tag 30; null means absent. Reading bytes that lack tag 30
				/// leaves it null, so the getter's 0 comes from the fallback, not from the input.
				/// </summary>
				private float? __pbn__soa_gain_reduction_long_term_power_limiter;

				/// <summary>
				/// Tag 31, with the same presence rules as tag 30. Tags 30 to 32 are declared
				/// before the user group at tags 14 to 21, which has no effect on the wire.
				/// </summary>
				[global::ProtoBuf.ProtoMember(31)]
				public float soa_gain_reduction_short_term_power_limiter
				{
					get => __pbn__soa_gain_reduction_short_term_power_limiter ?? default;
					set => __pbn__soa_gain_reduction_short_term_power_limiter = value;
				}
				public bool ShouldSerializesoa_gain_reduction_short_term_power_limiter() => __pbn__soa_gain_reduction_short_term_power_limiter != null;
				public void Resetsoa_gain_reduction_short_term_power_limiter() => __pbn__soa_gain_reduction_short_term_power_limiter = null;
				private float? __pbn__soa_gain_reduction_short_term_power_limiter;

				/// <summary>
				/// Tag 32. A sent 0 and an absent value read back identically through the getter,
				/// which matters to any code that treats 0 as a real measurement.
				/// </summary>
				[global::ProtoBuf.ProtoMember(32)]
				public float soa_gain_reduction_clip_limiter
				{
					get => __pbn__soa_gain_reduction_clip_limiter ?? default;
					set => __pbn__soa_gain_reduction_clip_limiter = value;
				}
				public bool ShouldSerializesoa_gain_reduction_clip_limiter() => __pbn__soa_gain_reduction_clip_limiter != null;
				public void Resetsoa_gain_reduction_clip_limiter() => __pbn__soa_gain_reduction_clip_limiter = null;
				private float? __pbn__soa_gain_reduction_clip_limiter;

				/// <summary>
				/// User gain-reduction group, required, at tags 14 to 21. With the six required soa
				/// values above, these are fourteen floats written on every serialization, 70 bytes
				/// in all.
				/// </summary>
				[global::ProtoBuf.ProtoMember(14, IsRequired = true)]
				public float user_gain_reduction_thermal_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(15, IsRequired = true)]
				public float user_gain_reduction_clip_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(16, IsRequired = true)]
				public float user_gain_reduction_voltage_peak_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(17, IsRequired = true)]
				public float user_gain_reduction_voltage_rms_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(18, IsRequired = true)]
				public float user_gain_reduction_voltage_clamp_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(19, IsRequired = true)]
				public float user_gain_reduction_current_rms_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(20, IsRequired = true)]
				public float user_gain_reduction_current_clamp_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(21, IsRequired = true)]
				public float user_gain_reduction_power_limiter { get; set; }

				/// <summary>
				/// Optional block at tags 50 to 53. Each key needs two bytes because the tag
				/// exceeds 15: for tag 50 the key is (50 &lt;&lt; 3) | 5 = 405, which is above 127,
				/// so a set value costs six bytes.
				/// </summary>
				[global::ProtoBuf.ProtoMember(50)]
				public float user_gain_reduction_refgov_gain
				{
					get => __pbn__user_gain_reduction_refgov_gain ?? default;
					set => __pbn__user_gain_reduction_refgov_gain = value;
				}
				public bool ShouldSerializeuser_gain_reduction_refgov_gain() => __pbn__user_gain_reduction_refgov_gain != null;
				public void Resetuser_gain_reduction_refgov_gain() => __pbn__user_gain_reduction_refgov_gain = null;
				private float? __pbn__user_gain_reduction_refgov_gain;

				/// <summary>
				/// Tag 51. It is set and cleared on its own, independent of the other three refgov
				/// members, so any subset of tags 50 to 53 can be present.
				/// </summary>
				[global::ProtoBuf.ProtoMember(51)]
				public float user_gain_reduction_refgov_gain_i
				{
					get => __pbn__user_gain_reduction_refgov_gain_i ?? default;
					set => __pbn__user_gain_reduction_refgov_gain_i = value;
				}
				public bool ShouldSerializeuser_gain_reduction_refgov_gain_i() => __pbn__user_gain_reduction_refgov_gain_i != null;
				public void Resetuser_gain_reduction_refgov_gain_i() => __pbn__user_gain_reduction_refgov_gain_i = null;
				private float? __pbn__user_gain_reduction_refgov_gain_i;

				[global::ProtoBuf.ProtoMember(52)]
				public float user_gain_reduction_refgov_gain_v
				{
					get => __pbn__user_gain_reduction_refgov_gain_v ?? default;
					set => __pbn__user_gain_reduction_refgov_gain_v = value;
				}
				public bool ShouldSerializeuser_gain_reduction_refgov_gain_v() => __pbn__user_gain_reduction_refgov_gain_v != null;
				public void Resetuser_gain_reduction_refgov_gain_v() => __pbn__user_gain_reduction_refgov_gain_v = null;
				private float? __pbn__user_gain_reduction_refgov_gain_v;

				[global::ProtoBuf.ProtoMember(53)]
				public float user_gain_reduction_refgov_gain_x
				{
					get => __pbn__user_gain_reduction_refgov_gain_x ?? default;
					set => __pbn__user_gain_reduction_refgov_gain_x = value;
				}
				public bool ShouldSerializeuser_gain_reduction_refgov_gain_x() => __pbn__user_gain_reduction_refgov_gain_x != null;
				public void Resetuser_gain_reduction_refgov_gain_x() => __pbn__user_gain_reduction_refgov_gain_x = null;
				private float? __pbn__user_gain_reduction_refgov_gain_x;

				/// <summary>
				/// Tags 22 and 23 are required, so both are written on every serialization whatever
				/// they hold: five bytes for the float and at least two for the int.
				/// </summary>
				[global::ProtoBuf.ProtoMember(22, IsRequired = true)]
				public float spare_spare_float { get; set; }

				[global::ProtoBuf.ProtoMember(23, IsRequired = true)]
				public int spare_spare_int { get; set; }

				/// <summary>
				/// Required bools at tags 24 and 25. Unlike the optional bools elsewhere in this
				/// record, a false value here is always put on the wire rather than left out.
				/// </summary>
				[global::ProtoBuf.ProtoMember(24, IsRequired = true)]
				public bool signal_presence { get; set; }

				[global::ProtoBuf.ProtoMember(25, IsRequired = true)]
				public bool signal_clipping { get; set; }

				/// <summary>
				/// Tag 26, required. Nothing in this class computes it from the individual user
				/// reductions; it holds whatever was set or read.
				/// </summary>
				[global::ProtoBuf.ProtoMember(26, IsRequired = true)]
				public float user_gain_reduction_total { get; set; }

				/// <summary>
				/// Tag 27, presence-tracked; 0 and absent differ only in what
				/// ShouldSerializemeter_headroom reports.
				/// </summary>
				[global::ProtoBuf.ProtoMember(27)]
				public float meter_headroom
				{
					get => __pbn__meter_headroom ?? default;
					set => __pbn__meter_headroom = value;
				}
				public bool ShouldSerializemeter_headroom() => __pbn__meter_headroom != null;
				public void Resetmeter_headroom() => __pbn__meter_headroom = null;
				private float? __pbn__meter_headroom;

				/// <summary>
				/// Tag 29, declared ahead of tag 28, which is the array below.
				/// </summary>
				[global::ProtoBuf.ProtoMember(29)]
				public float gain_reduction_soa
				{
					get => __pbn__gain_reduction_soa ?? default;
					set => __pbn__gain_reduction_soa = value;
				}
				public bool ShouldSerializegain_reduction_soa() => __pbn__gain_reduction_soa != null;
				public void Resetgain_reduction_soa() => __pbn__gain_reduction_soa = null;
				private float? __pbn__gain_reduction_soa;

				/// <summary>
				/// Tag 28, a repeated float read into an array with a public setter. It is null
				/// when no values arrived, and assigning null writes nothing for the tag.
				/// </summary>
				[global::ProtoBuf.ProtoMember(28)]
				public float[] gain_reduction_dynamic_eq { get; set; }

				/// <summary>
				/// Tag 40, a presence-tracked int rather than a bool, so values other than 0 and 1
				/// round-trip unchanged. The class does not restrict its range.
				/// </summary>
				[global::ProtoBuf.ProtoMember(40)]
				public int is_damping_instable
				{
					get => __pbn__is_damping_instable ?? default;
					set => __pbn__is_damping_instable = value;
				}
				public bool ShouldSerializeis_damping_instable() => __pbn__is_damping_instable != null;
				public void Resetis_damping_instable() => __pbn__is_damping_instable = null;
				private int? __pbn__is_damping_instable;

				/// <summary>
				/// Tag 41. Like every optional member of OutputProcess, it starts absent on a new
				/// instance and on each element read from bytes that lack it.
				/// </summary>
				[global::ProtoBuf.ProtoMember(41)]
				public float meter_activepower
				{
					get => __pbn__meter_activepower ?? default;
					set => __pbn__meter_activepower = value;
				}
				public bool ShouldSerializemeter_activepower() => __pbn__meter_activepower != null;
				public void Resetmeter_activepower() => __pbn__meter_activepower = null;
				private float? __pbn__meter_activepower;

			}

			/// <summary>
			/// Two groups: tags 1 to 4 are always written, and tags 5 to 7 are presence-tracked.
			/// Member names repeat ones in OutputProcess, but tags are scoped to each message, so
			/// soa_gain_reduction_long_term_power_limiter is tag 6 here and tag 30 there.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class PowerSupply : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float soa_gain_reduction_power_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float soa_gain_reduction_tempTr_thermal_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
				public float soa_gain_reduction_tempR_thermal_limiter { get; set; }

				[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
				public float soa_gain_reduction_i_mains_limiter { get; set; }

				/// <summary>
				/// Tag 5, the first presence-tracked member in this class; an unset value reads as
				/// 0 and is not written.
				/// </summary>
				[global::ProtoBuf.ProtoMember(5)]
				public float soa_gain_reduction_tempTC_thermal_limiter
				{
					get => __pbn__soa_gain_reduction_tempTC_thermal_limiter ?? default;
					set => __pbn__soa_gain_reduction_tempTC_thermal_limiter = value;
				}
				public bool ShouldSerializesoa_gain_reduction_tempTC_thermal_limiter() => __pbn__soa_gain_reduction_tempTC_thermal_limiter != null;
				public void Resetsoa_gain_reduction_tempTC_thermal_limiter() => __pbn__soa_gain_reduction_tempTC_thermal_limiter = null;
				private float? __pbn__soa_gain_reduction_tempTC_thermal_limiter;

				[global::ProtoBuf.ProtoMember(6)]
				public float soa_gain_reduction_long_term_power_limiter
				{
					get => __pbn__soa_gain_reduction_long_term_power_limiter ?? default;
					set => __pbn__soa_gain_reduction_long_term_power_limiter = value;
				}
				public bool ShouldSerializesoa_gain_reduction_long_term_power_limiter() => __pbn__soa_gain_reduction_long_term_power_limiter != null;
				public void Resetsoa_gain_reduction_long_term_power_limiter() => __pbn__soa_gain_reduction_long_term_power_limiter = null;
				private float? __pbn__soa_gain_reduction_long_term_power_limiter;

				[global::ProtoBuf.ProtoMember(7)]
				public float soa_gain_reduction_short_term_power_limiter
				{
					get => __pbn__soa_gain_reduction_short_term_power_limiter ?? default;
					set => __pbn__soa_gain_reduction_short_term_power_limiter = value;
				}
				public bool ShouldSerializesoa_gain_reduction_short_term_power_limiter() => __pbn__soa_gain_reduction_short_term_power_limiter != null;
				public void Resetsoa_gain_reduction_short_term_power_limiter() => __pbn__soa_gain_reduction_short_term_power_limiter = null;
				private float? __pbn__soa_gain_reduction_short_term_power_limiter;

			}

			/// <summary>
			/// Three required members, one presence-tracked int and an int array.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class DspTaskManager : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// Tags 1 and 2 are required floats. The class enforces no relation between the avg
				/// and peak values it carries.
				/// </summary>
				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float dsp_load_avg { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float dsp_load_peak { get; set; }

				/// <summary>
				/// Tag 3, a required int kept as a plain number. No enum constrains it here, so any
				/// value the peer sends is accepted as is.
				/// </summary>
				[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
				public int dsp_state { get; set; }

				/// <summary>
				/// Tag 4, a presence-tracked int on an int? backing field, so only values that were
				/// set or read are written.
				/// </summary>
				[global::ProtoBuf.ProtoMember(4)]
				public int dsp_load_full
				{
					get => __pbn__dsp_load_full ?? default;
					set => __pbn__dsp_load_full = value;
				}
				public bool ShouldSerializedsp_load_full() => __pbn__dsp_load_full != null;
				public void Resetdsp_load_full() => __pbn__dsp_load_full = null;
				private int? __pbn__dsp_load_full;

				/// <summary>
				/// Tag 5, a repeated int read into an array, null when none arrived. A negative
				/// entry is written as a ten-byte varint, as for any int member here.
				/// </summary>
				[global::ProtoBuf.ProtoMember(5)]
				public int[] dsp_cpu_x_thread { get; set; }

			}

			/// <summary>
			/// Both members are presence-tracked, so an instance with neither set encodes to zero
			/// bytes. fast_ali then appears in Meters only as its key and a zero length, two bytes.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class FastAli : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// Tag 2. DefaultValue(NoPoe) and the getter's fallback agree, so an unset value
				/// reads as NoPoe. Assigning NoPoe explicitly still marks presence and writes the
				/// number 0, two bytes with the key; assigning PoePp writes 3.
				/// </summary>
				[global::ProtoBuf.ProtoMember(2)]
				[global::System.ComponentModel.DefaultValue(PoEType.NoPoe)]
				public Readings.Meters.FastAli.PoEType poe_type
				{
					get => __pbn__poe_type ?? PoEType.NoPoe;
					set => __pbn__poe_type = value;
				}
				public bool ShouldSerializepoe_type() => __pbn__poe_type != null;
				public void Resetpoe_type() => __pbn__poe_type = null;
				private Readings.Meters.FastAli.PoEType? __pbn__poe_type;

				/// <summary>
				/// Tag 3, a presence-tracked float independent of poe_type; nothing ties the two
				/// together.
				/// </summary>
				[global::ProtoBuf.ProtoMember(3)]
				public float poe_duty
				{
					get => __pbn__poe_duty ?? default;
					set => __pbn__poe_duty = value;
				}
				public bool ShouldSerializepoe_duty() => __pbn__poe_duty != null;
				public void Resetpoe_duty() => __pbn__poe_duty = null;
				private float? __pbn__poe_duty;

				/// <summary>
				/// The values 0 to 4 are what travel, and the ProtoEnum names are the schema-side
				/// spellings. Renumbering a member changes what an existing peer sends or expects,
				/// while renaming the C# member does not.
				/// </summary>
				[global::ProtoBuf.ProtoContract()]
				public enum PoEType
				{

					[global::ProtoBuf.ProtoEnum(Name = @"NO_POE")]
					NoPoe = 0,
					[global::ProtoBuf.ProtoEnum(Name = @"POE_NORMAL")]
					PoeNormal = 1,
					[global::ProtoBuf.ProtoEnum(Name = @"POE_P")]
					PoeP = 2,
					[global::ProtoBuf.ProtoEnum(Name = @"POE_PP")]
					PoePp = 3,
					[global::ProtoBuf.ProtoEnum(Name = @"POE_PPP")]
					PoePpp = 4,
				}

			}
		}

		/// <summary>
		/// Holds four required sub-messages, five lists, six optional sub-messages and one
		/// presence-tracked bool. Since most members are optional, much of this message can be
		/// absent from a given reading.
		/// </summary>
		[global::ProtoBuf.ProtoContract()]
		public class Slows : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension __pbn__extensionData;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

			/// <summary>
			/// All five lists start empty and non-null. Deserialization adds to them, so after
			/// reading, their counts equal the number of entries in the input only when starting
			/// from a fresh instance.
			/// </summary>
			public Slows()
			{
				ampli = new global::System.Collections.Generic.List<Ampli>();
				source_selection = new global::System.Collections.Generic.List<SourceSelectionSlow>();
				output_process = new global::System.Collections.Generic.List<OutputProcessSlow>();
				preoutput_process = new global::System.Collections.Generic.List<PreOutputProcessSlow>();
				module = new global::System.Collections.Generic.List<ModuleSlow>();
			}

			/// <summary>
			/// Tags 1, 3, 4 and 5 are the required sub-messages, and ampli at tag 2 sits between
			/// them as a list.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
			public Ali ali { get; set; }

			/// <summary>
			/// Tag 2, one Ampli per entry, each a length-prefixed message. An element with no
			/// optional bools set still holds twelve floats, 60 bytes, and takes 62 bytes with its
			/// key (2 &lt;&lt; 3) | 2 = 18 and its length byte.
			/// </summary>
			[global::ProtoBuf.ProtoMember(2)]
			public global::System.Collections.Generic.List<Ampli> ampli { get; private set; }

			[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
			public Adlink adlink { get; set; }

			[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
			public External external { get; set; }

			[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
			public Digi digi { get; set; }

			/// <summary>
			/// Tag 6. Its element type and the tags inside it differ from the source_selection list
			/// in Meters, so entries of the two lists cannot be exchanged.
			/// </summary>
			[global::ProtoBuf.ProtoMember(6)]
			public global::System.Collections.Generic.List<SourceSelectionSlow> source_selection { get; private set; }

			/// <summary>
			/// Tags 7 and 8 are separate lists. An element in one has no link in this code to the
			/// element at the same index in the other.
			/// </summary>
			[global::ProtoBuf.ProtoMember(7)]
			public global::System.Collections.Generic.List<OutputProcessSlow> output_process { get; private set; }

			[global::ProtoBuf.ProtoMember(8)]
			public global::System.Collections.Generic.List<PreOutputProcessSlow> preoutput_process { get; private set; }

			[global::ProtoBuf.ProtoMember(9)]
			public global::System.Collections.Generic.List<ModuleSlow> module { get; private set; }

			/// <summary>
			/// Tags 10 to 12 and 14 to 16 are optional sub-messages, null unless assigned or read.
			/// </summary>
			[global::ProtoBuf.ProtoMember(10)]
			public ArmInfoSlow arm_info_slow { get; set; }

			[global::ProtoBuf.ProtoMember(11)]
			public ExtAlarmSlow ext_alarm_slow { get; set; }

			[global::ProtoBuf.ProtoMember(12)]
			public ConfSlow conf_slow { get; set; }

			/// <summary>
			/// Tag 13, a presence-tracked bool between the message members; it reads false when
			/// absent.
			/// </summary>
			[global::ProtoBuf.ProtoMember(13)]
			public bool internal_player_running
			{
				get => __pbn__internal_player_running ?? default;
				set => __pbn__internal_player_running = value;
			}
			public bool ShouldSerializeinternal_player_running() => __pbn__internal_player_running != null;
			public void Resetinternal_player_running() => __pbn__internal_player_running = null;
			private bool? __pbn__internal_player_running;

			[global::ProtoBuf.ProtoMember(14)]
			public ExtStateSlow ext_state { get; set; }

			[global::ProtoBuf.ProtoMember(15)]
			public Dante dante_state { get; set; }

			[global::ProtoBuf.ProtoMember(16)]
			public TimeInfoSlow time_info { get; set; }

			/// <summary>
			/// Holds required floats at tags 1 to 16 and 18 to 29, required ints at tags 17 and 30,
			/// an array at tag 50 declared among them, and two presence-tracked floats at tags 100
			/// and 101.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class Ali : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float temp_mos_left_peak { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float temp_mos_left_avg { get; set; }

				[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
				public float temp_mos_right_peak { get; set; }

				[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
				public float temp_mos_right_avg { get; set; }

				[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
				public float temp_trasf_peak { get; set; }

				[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
				public float temp_trasf_avg { get; set; }

				/// <summary>
				/// Tag 50, a repeated float read into an array. It is declared between tags 6 and 7
				/// but encoded under its own tag, and it is null when absent.
				/// </summary>
				[global::ProtoBuf.ProtoMember(50)]
				public float[] temp_trasf { get; set; }

				[global::ProtoBuf.ProtoMember(7, IsRequired = true)]
				public float temp_trasf_pfc_peak { get; set; }

				[global::ProtoBuf.ProtoMember(8, IsRequired = true)]
				public float temp_trasf_pfc_avg { get; set; }

				[global::ProtoBuf.ProtoMember(9, IsRequired = true)]
				public float temp_aux_peak { get; set; }

				[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
				public float temp_aux_avg { get; set; }

				[global::ProtoBuf.ProtoMember(11, IsRequired = true)]
				public float v_mains_peak { get; set; }

				[global::ProtoBuf.ProtoMember(12, IsRequired = true)]
				public float v_mains_rms { get; set; }

				[global::ProtoBuf.ProtoMember(13, IsRequired = true)]
				public float i_mains_peak { get; set; }

				[global::ProtoBuf.ProtoMember(14, IsRequired = true)]
				public float i_mains_rms { get; set; }

				[global::ProtoBuf.ProtoMember(15, IsRequired = true)]
				public float v_rect_peak { get; set; }

				[global::ProtoBuf.ProtoMember(16, IsRequired = true)]
				public float v_rect_rms { get; set; }

				/// <summary>
				/// Tag 17, a required int among floats; its range is not restricted here.
				/// </summary>
				[global::ProtoBuf.ProtoMember(17, IsRequired = true)]
				public int full_half_bridge { get; set; }

				[global::ProtoBuf.ProtoMember(18, IsRequired = true)]
				public float active_power_peak { get; set; }

				[global::ProtoBuf.ProtoMember(19, IsRequired = true)]
				public float vcc_p_peak { get; set; }

				[global::ProtoBuf.ProtoMember(20, IsRequired = true)]
				public float vcc_n_peak { get; set; }

				[global::ProtoBuf.ProtoMember(21, IsRequired = true)]
				public float v24_peak { get; set; }

				[global::ProtoBuf.ProtoMember(22, IsRequired = true)]
				public float fan1_peak { get; set; }

				[global::ProtoBuf.ProtoMember(23, IsRequired = true)]
				public float fan2_peak { get; set; }

				[global::ProtoBuf.ProtoMember(24, IsRequired = true)]
				public float v18_p_peak { get; set; }

				[global::ProtoBuf.ProtoMember(25, IsRequired = true)]
				public float v18_n_peak { get; set; }

				[global::ProtoBuf.ProtoMember(26, IsRequired = true)]
				public float v15_stdby_p_peak { get; set; }

				[global::ProtoBuf.ProtoMember(27, IsRequired = true)]
				public float v15_p_peak { get; set; }

				[global::ProtoBuf.ProtoMember(28, IsRequired = true)]
				public float v15_n_peak { get; set; }

				[global::ProtoBuf.ProtoMember(29, IsRequired = true)]
				public float v_ext_peak { get; set; }

				/// <summary>
				/// Tag 30, the last required member. As an int it keeps any count the sender
				/// supplies, including 0 or a negative value.
				/// </summary>
				[global::ProtoBuf.ProtoMember(30, IsRequired = true)]
				public int mains_n_phases { get; set; }

				/// <summary>
				/// Tag 100 needs a two-byte key: (100 &lt;&lt; 3) | 5 = 805, which is above 127. A
				/// set value costs six bytes, and an unset one costs nothing and reads back as 0.
				/// </summary>
				[global::ProtoBuf.ProtoMember(100)]
				public float temp_tc_ac
				{
					get => __pbn__temp_tc_ac ?? default;
					set => __pbn__temp_tc_ac = value;
				}
				public bool ShouldSerializetemp_tc_ac() => __pbn__temp_tc_ac != null;
				public void Resettemp_tc_ac() => __pbn__temp_tc_ac = null;
				private float? __pbn__temp_tc_ac;

				/// <summary>
				/// Tag 101 is tracked separately from tag 100, so either one can be present alone.
				/// </summary>
				[global::ProtoBuf.ProtoMember(101)]
				public float temp_tc_dc
				{
					get => __pbn__temp_tc_dc ?? default;
					set => __pbn__temp_tc_dc = value;
				}
				public bool ShouldSerializetemp_tc_dc() => __pbn__temp_tc_dc != null;
				public void Resettemp_tc_dc() => __pbn__temp_tc_dc = null;
				private float? __pbn__temp_tc_dc;

			}

			/// <summary>
			/// Twelve required floats at tags 1 to 12, paired by the ch_a and ch_b suffixes where
			/// they have one, followed by two presence-tracked bools.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class Ampli : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float temp_ch_a_peak { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float temp_ch_a_avg { get; set; }

				[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
				public float temp_ch_b_peak { get; set; }

				[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
				public float temp_ch_b_avg { get; set; }

				[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
				public float over_current_ch_a { get; set; }

				[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
				public float over_current_ch_b { get; set; }

				[global::ProtoBuf.ProtoMember(7, IsRequired = true)]
				public float rail_p_ch_a { get; set; }

				[global::ProtoBuf.ProtoMember(8, IsRequired = true)]
				public float rail_n_ch_a { get; set; }

				[global::ProtoBuf.ProtoMember(9, IsRequired = true)]
				public float rail_p_ch_b { get; set; }

				[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
				public float rail_n_ch_b { get; set; }

				[global::ProtoBuf.ProtoMember(11, IsRequired = true)]
				public float i_aux_p { get; set; }

				[global::ProtoBuf.ProtoMember(12, IsRequired = true)]
				public float i_aux_n { get; set; }

				/// <summary>
				/// Tag 13. An absent value and an explicit false both read as false;
				/// ShouldSerializerail_valid_a is the only way to tell whether the sender supplied
				/// it.
				/// </summary>
				[global::ProtoBuf.ProtoMember(13)]
				public bool rail_valid_a
				{
					get => __pbn__rail_valid_a ?? default;
					set => __pbn__rail_valid_a = value;
				}
				public bool ShouldSerializerail_valid_a() => __pbn__rail_valid_a != null;
				public void Resetrail_valid_a() => __pbn__rail_valid_a = null;
				private bool? __pbn__rail_valid_a;

				[global::ProtoBuf.ProtoMember(14)]
				public bool rail_valid_b
				{
					get => __pbn__rail_valid_b ?? default;
					set => __pbn__rail_valid_b = value;
				}
				public bool ShouldSerializerail_valid_b() => __pbn__rail_valid_b != null;
				public void Resetrail_valid_b() => __pbn__rail_valid_b = null;
				private bool? __pbn__rail_valid_b;

			}

			/// <summary>
			/// Three required floats, so an Adlink instance always encodes to 15 bytes, and to 17
			/// under tag 3 of Slows once the key 26 and the length byte are added.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class Adlink : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float temp_1_peak { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float temp_2_peak { get; set; }

				[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
				public float temp_up_peak { get; set; }

			}

			/// <summary>
			/// One required float gives five bytes of content. In Slows it takes seven, once the
			/// key (4 &lt;&lt; 3) | 2 = 34 and the length byte are added.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class External : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float temp_amb_peak { get; set; }

			}

			/// <summary>
			/// Two required floats. temp_up_peak also exists in Adlink at tag 3 but is tag 1 here,
			/// so the name alone does not identify the wire field.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class Digi : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float temp_up_peak { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float temp_ddr_peak { get; set; }

			}

			/// <summary>
			/// Four required floats and a required int, then seven presence-tracked members.
			/// selected_backup is optional tag 11 here but required tag 1 in the Meters record, so
			/// the same name behaves differently in the two lists.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class SourceSelectionSlow : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// Tags 1 to 4 hold the float for slots 0 to 3, with slot n at tag n + 1.
				/// </summary>
				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float pilot_tone_detect_actual_0 { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float pilot_tone_detect_actual_1 { get; set; }

				[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
				public float pilot_tone_detect_actual_2 { get; set; }

				[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
				public float pilot_tone_detect_actual_3 { get; set; }

				/// <summary>
				/// Tag 5, a required int; the code attaches no meaning to particular values.
				/// </summary>
				[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
				public int aes3_carrier { get; set; }

				/// <summary>
				/// Tag 6, a presence-tracked float, declared optional even though the neighbouring
				/// slot values are required.
				/// </summary>
				[global::ProtoBuf.ProtoMember(6)]
				public float hi_pass_freq
				{
					get => __pbn__hi_pass_freq ?? default;
					set => __pbn__hi_pass_freq = value;
				}
				public bool ShouldSerializehi_pass_freq() => __pbn__hi_pass_freq != null;
				public void Resethi_pass_freq() => __pbn__hi_pass_freq = null;
				private float? __pbn__hi_pass_freq;

				/// <summary>
				/// The detected flags for slots 0 to 3 sit at tags 7 to 10, with slot n at tag 7 +
				/// n. Unlike the required floats at tags 1 to 4, each can be absent, and absent
				/// reads as false.
				/// </summary>
				[global::ProtoBuf.ProtoMember(7)]
				public bool pilot_tone_detected_actual_0
				{
					get => __pbn__pilot_tone_detected_actual_0 ?? default;
					set => __pbn__pilot_tone_detected_actual_0 = value;
				}
				public bool ShouldSerializepilot_tone_detected_actual_0() => __pbn__pilot_tone_detected_actual_0 != null;
				public void Resetpilot_tone_detected_actual_0() => __pbn__pilot_tone_detected_actual_0 = null;
				private bool? __pbn__pilot_tone_detected_actual_0;

				[global::ProtoBuf.ProtoMember(8)]
				public bool pilot_tone_detected_actual_1
				{
					get => __pbn__pilot_tone_detected_actual_1 ?? default;
					set => __pbn__pilot_tone_detected_actual_1 = value;
				}
				public bool ShouldSerializepilot_tone_detected_actual_1() => __pbn__pilot_tone_detected_actual_1 != null;
				public void Resetpilot_tone_detected_actual_1() => __pbn__pilot_tone_detected_actual_1 = null;
				private bool? __pbn__pilot_tone_detected_actual_1;

				[global::ProtoBuf.ProtoMember(9)]
				public bool pilot_tone_detected_actual_2
				{
					get => __pbn__pilot_tone_detected_actual_2 ?? default;
					set => __pbn__pilot_tone_detected_actual_2 = value;
				}
				public bool ShouldSerializepilot_tone_detected_actual_2() => __pbn__pilot_tone_detected_actual_2 != null;
				public void Resetpilot_tone_detected_actual_2() => __pbn__pilot_tone_detected_actual_2 = null;
				private bool? __pbn__pilot_tone_detected_actual_2;

				[global::ProtoBuf.ProtoMember(10)]
				public bool pilot_tone_detected_actual_3
				{
					get => __pbn__pilot_tone_detected_actual_3 ?? default;
					set => __pbn__pilot_tone_detected_actual_3 = value;
				}
				public bool ShouldSerializepilot_tone_detected_actual_3() => __pbn__pilot_tone_detected_actual_3 != null;
				public void Resetpilot_tone_detected_actual_3() => __pbn__pilot_tone_detected_actual_3 = null;
				private bool? __pbn__pilot_tone_detected_actual_3;

				/// <summary>
				/// Tag 11. An unset value reads as 0, which through the getter cannot be told apart
				/// from a sent 0.
				/// </summary>
				[global::ProtoBuf.ProtoMember(11)]
				public int selected_backup
				{
					get => __pbn__selected_backup ?? default;
					set => __pbn__selected_backup = value;
				}
				public bool ShouldSerializeselected_backup() => __pbn__selected_backup != null;
				public void Resetselected_backup() => __pbn__selected_backup = null;
				private int? __pbn__selected_backup;

				/// <summary>
				/// Tag 12, a presence-tracked int; no range is enforced.
				/// </summary>
				[global::ProtoBuf.ProtoMember(12)]
				public int force_aux
				{
					get => __pbn__force_aux ?? default;
					set => __pbn__force_aux = value;
				}
				public bool ShouldSerializeforce_aux() => __pbn__force_aux != null;
				public void Resetforce_aux() => __pbn__force_aux = null;
				private int? __pbn__force_aux;

			}

			/// <summary>
			/// A single presence-tracked float, so an element with nothing set has no content at
			/// all. It still counts: in the tag 8 list it is written as its key and a zero length,
			/// two bytes, so the element count survives a round trip.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class PreOutputProcessSlow : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1)]
				public float external_gain
				{
					get => __pbn__external_gain ?? default;
					set => __pbn__external_gain = value;
				}
				public bool ShouldSerializeexternal_gain() => __pbn__external_gain != null;
				public void Resetexternal_gain() => __pbn__external_gain = null;
				private float? __pbn__external_gain;

			}

			/// <summary>
			/// Two required floats at tags 1 and 2, then presence-tracked members at tags 3 to 11,
			/// 50 and 51. Tag 11 is declared third, out of numeric order.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class OutputProcessSlow : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public float pilot_tone_detection_rms { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public float pilot_tone_detection_impedence_rms { get; set; }

				[global::ProtoBuf.ProtoMember(11)]
				public float pilot_tone_detection_real_impedence
				{
					get => __pbn__pilot_tone_detection_real_impedence ?? default;
					set => __pbn__pilot_tone_detection_real_impedence = value;
				}
				public bool ShouldSerializepilot_tone_detection_real_impedence() => __pbn__pilot_tone_detection_real_impedence != null;
				public void Resetpilot_tone_detection_real_impedence() => __pbn__pilot_tone_detection_real_impedence = null;
				private float? __pbn__pilot_tone_detection_real_impedence;

				/// <summary>
				/// Tag 3, a presence-tracked int. The class keeps whatever integer is supplied and
				/// does not interpret its bits.
				/// </summary>
				[global::ProtoBuf.ProtoMember(3)]
				public int dip_switch
				{
					get => __pbn__dip_switch ?? default;
					set => __pbn__dip_switch = value;
				}
				public bool ShouldSerializedip_switch() => __pbn__dip_switch != null;
				public void Resetdip_switch() => __pbn__dip_switch = null;
				private int? __pbn__dip_switch;

				/// <summary>
				/// Tags 4 to 7 are four independent presence-tracked bools. Nothing here makes one
				/// flag depend on another's value.
				/// </summary>
				[global::ProtoBuf.ProtoMember(4)]
				public bool pilot_tone_detected
				{
					get => __pbn__pilot_tone_detected ?? default;
					set => __pbn__pilot_tone_detected = value;
				}
				public bool ShouldSerializepilot_tone_detected() => __pbn__pilot_tone_detected != null;
				public void Resetpilot_tone_detected() => __pbn__pilot_tone_detected = null;
				private bool? __pbn__pilot_tone_detected;

				[global::ProtoBuf.ProtoMember(5)]
				public bool pilot_tone_detected_impedence
				{
					get => __pbn__pilot_tone_detected_impedence ?? default;
					set => __pbn__pilot_tone_detected_impedence = value;
				}
				public bool ShouldSerializepilot_tone_detected_impedence() => __pbn__pilot_tone_detected_impedence != null;
				public void Resetpilot_tone_detected_impedence() => __pbn__pilot_tone_detected_impedence = null;
				private bool? __pbn__pilot_tone_detected_impedence;

				[global::ProtoBuf.ProtoMember(6)]
				public bool pilot_tone_validity
				{
					get => __pbn__pilot_tone_validity ?? default;
					set => __pbn__pilot_tone_validity = value;
				}
				public bool ShouldSerializepilot_tone_validity() => __pbn__pilot_tone_validity != null;
				public void Resetpilot_tone_validity() => __pbn__pilot_tone_validity = null;
				private bool? __pbn__pilot_tone_validity;

				[global::ProtoBuf.ProtoMember(7)]
				public bool pilot_tone_impedance_validity
				{
					get => __pbn__pilot_tone_impedance_validity ?? default;
					set => __pbn__pilot_tone_impedance_validity = value;
				}
				public bool ShouldSerializepilot_tone_impedance_validity() => __pbn__pilot_tone_impedance_validity != null;
				public void Resetpilot_tone_impedance_validity() => __pbn__pilot_tone_impedance_validity = null;
				private bool? __pbn__pilot_tone_impedance_validity;

				/// <summary>
				/// A tag 8 float with its flag at tag 9 and its validity at tag 10. These are again
				/// separate members, each with its own presence.
				/// </summary>
				[global::ProtoBuf.ProtoMember(8)]
				public float detection_nominal_impedence_rms
				{
					get => __pbn__detection_nominal_impedence_rms ?? default;
					set => __pbn__detection_nominal_impedence_rms = value;
				}
				public bool ShouldSerializedetection_nominal_impedence_rms() => __pbn__detection_nominal_impedence_rms != null;
				public void Resetdetection_nominal_impedence_rms() => __pbn__detection_nominal_impedence_rms = null;
				private float? __pbn__detection_nominal_impedence_rms;

				[global::ProtoBuf.ProtoMember(9)]
				public bool detected_nominal_impedence
				{
					get => __pbn__detected_nominal_impedence ?? default;
					set => __pbn__detected_nominal_impedence = value;
				}
				public bool ShouldSerializedetected_nominal_impedence() => __pbn__detected_nominal_impedence != null;
				public void Resetdetected_nominal_impedence() => __pbn__detected_nominal_impedence = null;
				private bool? __pbn__detected_nominal_impedence;

				[global::ProtoBuf.ProtoMember(10)]
				public bool nominal_impedance_validity
				{
					get => __pbn__nominal_impedance_validity ?? default;
					set => __pbn__nominal_impedance_validity = value;
				}
				public bool ShouldSerializenominal_impedance_validity() => __pbn__nominal_impedance_validity != null;
				public void Resetnominal_impedance_validity() => __pbn__nominal_impedance_validity = null;
				private bool? __pbn__nominal_impedance_validity;

				/// <summary>
				/// Tags 50 and 51, with the load_impadance spelling kept as it stands. The spelling
				/// matters to callers compiling against the property names, not to the wire, where
				/// only the tag is encoded.
				/// </summary>
				[global::ProtoBuf.ProtoMember(50)]
				public bool load_impadance_busy
				{
					get => __pbn__load_impadance_busy ?? default;
					set => __pbn__load_impadance_busy = value;
				}
				public bool ShouldSerializeload_impadance_busy() => __pbn__load_impadance_busy != null;
				public void Resetload_impadance_busy() => __pbn__load_impadance_busy = null;
				private bool? __pbn__load_impadance_busy;

				[global::ProtoBuf.ProtoMember(51)]
				public float load_impadance_value
				{
					get => __pbn__load_impadance_value ?? default;
					set => __pbn__load_impadance_value = value;
				}
				public bool ShouldSerializeload_impadance_value() => __pbn__load_impadance_value != null;
				public void Resetload_impadance_value() => __pbn__load_impadance_value = null;
				private float? __pbn__load_impadance_value;

			}

			/// <summary>
			/// Nine required global bools at tags 1 to 9, a presence-tracked uint at tag 200, and
			/// eight arrays at tags 33 to 39 and 100, with tag 39 declared before tag 38.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class ExtAlarmSlow : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// Tags 1 to 9 are written on every serialization: nine bools at two bytes each, 18
				/// bytes.
				/// </summary>
				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public bool ext_alarm_global_mains_phases { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public bool ext_alarm_global_ad { get; set; }

				[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
				public bool ext_alarm_global_da { get; set; }

				[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
				public bool ext_alarm_global_vaux { get; set; }

				[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
				public bool ext_alarm_global_temp_digi { get; set; }

				[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
				public bool ext_alarm_global_temp_ps { get; set; }

				[global::ProtoBuf.ProtoMember(7, IsRequired = true)]
				public bool ext_alarm_global_fan { get; set; }

				[global::ProtoBuf.ProtoMember(8, IsRequired = true)]
				public bool ext_alarm_global_moderate_over_temperature { get; set; }

				[global::ProtoBuf.ProtoMember(9, IsRequired = true)]
				public bool ext_alarm_global_high_over_temperature { get; set; }

				/// <summary>
				/// Tag 200, a uint varint. Its key, (200 &lt;&lt; 3) | 0 = 1600, needs two bytes,
				/// so a set value of 0 costs three bytes, and the getter gives 0 when unset. The
				/// class treats it as one number and does not split it into bits.
				/// </summary>
				[global::ProtoBuf.ProtoMember(200)]
				public uint ext_alarm_global_all
				{
					get => __pbn__ext_alarm_global_all ?? default;
					set => __pbn__ext_alarm_global_all = value;
				}
				public bool ShouldSerializeext_alarm_global_all() => __pbn__ext_alarm_global_all != null;
				public void Resetext_alarm_global_all() => __pbn__ext_alarm_global_all = null;
				private uint? __pbn__ext_alarm_global_all;

				/// <summary>
				/// Repeated bool arrays, null when no entries arrived. The class puts no constraint
				/// on their lengths, so each can have its own count.
				/// </summary>
				[global::ProtoBuf.ProtoMember(33)]
				public bool[] ext_alarm_in_clip { get; set; }

				[global::ProtoBuf.ProtoMember(34)]
				public bool[] ext_alarm_soa_thermal { get; set; }

				[global::ProtoBuf.ProtoMember(35)]
				public bool[] ext_alarm_temp { get; set; }

				[global::ProtoBuf.ProtoMember(36)]
				public bool[] ext_alarm_vrail { get; set; }

				[global::ProtoBuf.ProtoMember(37)]
				public bool[] ext_alarm_iaux { get; set; }

				/// <summary>
				/// Tag 39 is declared before tag 38; the number, not the position, decides the wire
				/// field.
				/// </summary>
				[global::ProtoBuf.ProtoMember(39)]
				public bool[] ext_alarm_low_load_prot { get; set; }

				[global::ProtoBuf.ProtoMember(38)]
				public bool[] ext_alarm_other { get; set; }

				/// <summary>
				/// Tag 100, a repeated uint read into an array. Values above 127 take more than one
				/// varint byte each, up to five for the largest uint.
				/// </summary>
				[global::ProtoBuf.ProtoMember(100)]
				public uint[] ext_alarm_all { get; set; }

			}

			/// <summary>
			/// Two required bools, so each element is four bytes of content and six as a list
			/// entry, with key (9 &lt;&lt; 3) | 2 = 74 and one length byte.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class ModuleSlow : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public bool dip_switch_energy_save { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public bool energy_save { get; set; }

			}

			/// <summary>
			/// A required uint at tag 1 and a presence-tracked uint at tag 2.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class TimeInfoSlow : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// Required uint. As a varint it takes one to five bytes depending on its size, not
				/// four fixed bytes.
				/// </summary>
				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public uint upTime_sec { get; set; }

				/// <summary>
				/// Tag 2, optional, so a sender that omits it and one that sends 0 read back the
				/// same through the getter.
				/// </summary>
				[global::ProtoBuf.ProtoMember(2)]
				public uint lifeTime_min
				{
					get => __pbn__lifeTime_min ?? default;
					set => __pbn__lifeTime_min = value;
				}
				public bool ShouldSerializelifeTime_min() => __pbn__lifeTime_min != null;
				public void ResetlifeTime_min() => __pbn__lifeTime_min = null;
				private uint? __pbn__lifeTime_min;

			}

			/// <summary>
			/// Three pairs of a required uint and a required bool at tags 1 to 6, presence-tracked
			/// floats at tags 7 and 8 declared among them, further optional members at tags 9 to
			/// 11, and an array at tag 12.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class ArmInfoSlow : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// Tags 1 and 2. The warning flag is a separate member, and nothing here derives it
				/// from cpu_usage.
				/// </summary>
				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public uint cpu_usage { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public bool cpu_usage_warning { get; set; }

				[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
				public uint memory_usage { get; set; }

				[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
				public bool memory_usage_warning { get; set; }

				/// <summary>
				/// Tag 7, declared between tags 4 and 5. The free-space floats are optional, while
				/// the usage values beside them are required.
				/// </summary>
				[global::ProtoBuf.ProtoMember(7)]
				public float memory_free_mb
				{
					get => __pbn__memory_free_mb ?? default;
					set => __pbn__memory_free_mb = value;
				}
				public bool ShouldSerializememory_free_mb() => __pbn__memory_free_mb != null;
				public void Resetmemory_free_mb() => __pbn__memory_free_mb = null;
				private float? __pbn__memory_free_mb;

				[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
				public uint disk_usage { get; set; }

				[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
				public bool disk_usage_warning { get; set; }

				[global::ProtoBuf.ProtoMember(8)]
				public float disk_free_mb
				{
					get => __pbn__disk_free_mb ?? default;
					set => __pbn__disk_free_mb = value;
				}
				public bool ShouldSerializedisk_free_mb() => __pbn__disk_free_mb != null;
				public void Resetdisk_free_mb() => __pbn__disk_free_mb = null;
				private float? __pbn__disk_free_mb;

				/// <summary>
				/// Tag 9; it reads false both when sent as false and when missing.
				/// </summary>
				[global::ProtoBuf.ProtoMember(9)]
				public bool cloud_gateway_enabled
				{
					get => __pbn__cloud_gateway_enabled ?? default;
					set => __pbn__cloud_gateway_enabled = value;
				}
				public bool ShouldSerializecloud_gateway_enabled() => __pbn__cloud_gateway_enabled != null;
				public void Resetcloud_gateway_enabled() => __pbn__cloud_gateway_enabled = null;
				private bool? __pbn__cloud_gateway_enabled;

				[global::ProtoBuf.ProtoMember(10)]
				public float temp_ambient
				{
					get => __pbn__temp_ambient ?? default;
					set => __pbn__temp_ambient = value;
				}
				public bool ShouldSerializetemp_ambient() => __pbn__temp_ambient != null;
				public void Resettemp_ambient() => __pbn__temp_ambient = null;
				private float? __pbn__temp_ambient;

				/// <summary>
				/// Tag 11 is backed by an int?, and tag 12 below is a float array that stays null
				/// when no values arrived.
				/// </summary>
				[global::ProtoBuf.ProtoMember(11)]
				public int temp_perc
				{
					get => __pbn__temp_perc ?? default;
					set => __pbn__temp_perc = value;
				}
				public bool ShouldSerializetemp_perc() => __pbn__temp_perc != null;
				public void Resettemp_perc() => __pbn__temp_perc = null;
				private int? __pbn__temp_perc;

				[global::ProtoBuf.ProtoMember(12)]
				public float[] temp { get; set; }

			}

			/// <summary>
			/// Every member is presence-tracked, so an instance with nothing set encodes to zero
			/// bytes and appears in Slows at tag 12 only as its key and a zero length.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class ConfSlow : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// Tags 1 to 4 carry three bools and a float, each absent until set or read.
				/// </summary>
				[global::ProtoBuf.ProtoMember(1)]
				public bool dipsw_2ohm
				{
					get => __pbn__dipsw_2ohm ?? default;
					set => __pbn__dipsw_2ohm = value;
				}
				public bool ShouldSerializedipsw_2ohm() => __pbn__dipsw_2ohm != null;
				public void Resetdipsw_2ohm() => __pbn__dipsw_2ohm = null;
				private bool? __pbn__dipsw_2ohm;

				[global::ProtoBuf.ProtoMember(2)]
				public bool dipsw_brk_save
				{
					get => __pbn__dipsw_brk_save ?? default;
					set => __pbn__dipsw_brk_save = value;
				}
				public bool ShouldSerializedipsw_brk_save() => __pbn__dipsw_brk_save != null;
				public void Resetdipsw_brk_save() => __pbn__dipsw_brk_save = null;
				private bool? __pbn__dipsw_brk_save;

				[global::ProtoBuf.ProtoMember(3)]
				public float dipsw_gain
				{
					get => __pbn__dipsw_gain ?? default;
					set => __pbn__dipsw_gain = value;
				}
				public bool ShouldSerializedipsw_gain() => __pbn__dipsw_gain != null;
				public void Resetdipsw_gain() => __pbn__dipsw_gain = null;
				private float? __pbn__dipsw_gain;

				[global::ProtoBuf.ProtoMember(4)]
				public bool dipsw_gain_ch1_master
				{
					get => __pbn__dipsw_gain_ch1_master ?? default;
					set => __pbn__dipsw_gain_ch1_master = value;
				}
				public bool ShouldSerializedipsw_gain_ch1_master() => __pbn__dipsw_gain_ch1_master != null;
				public void Resetdipsw_gain_ch1_master() => __pbn__dipsw_gain_ch1_master = null;
				private bool? __pbn__dipsw_gain_ch1_master;

				/// <summary>
				/// Tags 5 to 9 form the harmonica group of four bools and an int, each
				/// presence-tracked on its own.
				/// </summary>
				[global::ProtoBuf.ProtoMember(5)]
				public bool harmonica_mode_enabled
				{
					get => __pbn__harmonica_mode_enabled ?? default;
					set => __pbn__harmonica_mode_enabled = value;
				}
				public bool ShouldSerializeharmonica_mode_enabled() => __pbn__harmonica_mode_enabled != null;
				public void Resetharmonica_mode_enabled() => __pbn__harmonica_mode_enabled = null;
				private bool? __pbn__harmonica_mode_enabled;

				[global::ProtoBuf.ProtoMember(6)]
				public bool harmonica_discovery_enabled
				{
					get => __pbn__harmonica_discovery_enabled ?? default;
					set => __pbn__harmonica_discovery_enabled = value;
				}
				public bool ShouldSerializeharmonica_discovery_enabled() => __pbn__harmonica_discovery_enabled != null;
				public void Resetharmonica_discovery_enabled() => __pbn__harmonica_discovery_enabled = null;
				private bool? __pbn__harmonica_discovery_enabled;

				[global::ProtoBuf.ProtoMember(7)]
				public bool harmonica_is_present
				{
					get => __pbn__harmonica_is_present ?? default;
					set => __pbn__harmonica_is_present = value;
				}
				public bool ShouldSerializeharmonica_is_present() => __pbn__harmonica_is_present != null;
				public void Resetharmonica_is_present() => __pbn__harmonica_is_present = null;
				private bool? __pbn__harmonica_is_present;

				[global::ProtoBuf.ProtoMember(8)]
				public bool harmonica_update_enabled
				{
					get => __pbn__harmonica_update_enabled ?? default;
					set => __pbn__harmonica_update_enabled = value;
				}
				public bool ShouldSerializeharmonica_update_enabled() => __pbn__harmonica_update_enabled != null;
				public void Resetharmonica_update_enabled() => __pbn__harmonica_update_enabled = null;
				private bool? __pbn__harmonica_update_enabled;

				/// <summary>
				/// Tag 9, an int; the class does not clamp it to any range.
				/// </summary>
				[global::ProtoBuf.ProtoMember(9)]
				public int harmonica_update_percent
				{
					get => __pbn__harmonica_update_percent ?? default;
					set => __pbn__harmonica_update_percent = value;
				}
				public bool ShouldSerializeharmonica_update_percent() => __pbn__harmonica_update_percent != null;
				public void Resetharmonica_update_percent() => __pbn__harmonica_update_percent = null;
				private int? __pbn__harmonica_update_percent;

				/// <summary>
				/// Tag 10, a string. The getter substitutes the DefaultValue string when the
				/// backing field is null. Because the setter accepts null, assigning null clears
				/// presence just as Reset does, which the nullable value-type members cannot do
				/// through their setters.
				/// </summary>
				[global::ProtoBuf.ProtoMember(10)]
				[global::System.ComponentModel.DefaultValue("")]
				public string harmonica_current_version
				{
					get => __pbn__harmonica_current_version ?? "";
					set => __pbn__harmonica_current_version = value;
				}
				public bool ShouldSerializeharmonica_current_version() => __pbn__harmonica_current_version != null;
				public void Resetharmonica_current_version() => __pbn__harmonica_current_version = null;
				private string __pbn__harmonica_current_version;

				/// <summary>
				/// Tag 11 follows the same rules as tag 10. The two version strings are independent
				/// and are neither compared nor parsed here.
				/// </summary>
				[global::ProtoBuf.ProtoMember(11)]
				[global::System.ComponentModel.DefaultValue("")]
				public string harmonica_available_version
				{
					get => __pbn__harmonica_available_version ?? "";
					set => __pbn__harmonica_available_version = value;
				}
				public bool ShouldSerializeharmonica_available_version() => __pbn__harmonica_available_version != null;
				public void Resetharmonica_available_version() => __pbn__harmonica_available_version = null;
				private string __pbn__harmonica_available_version;

			}

			/// <summary>
			/// Three required enum members, two required bools, one optional bool, two lists, and
			/// an optional enum at tag 9.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class ExtStateSlow : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// Both lists start empty, so a reading with no entries leaves them empty rather
				/// than null.
				/// </summary>
				public ExtStateSlow()
				{
					output_channels = new global::System.Collections.Generic.List<ExtOutChannelStateSlow>();
					input_channels = new global::System.Collections.Generic.List<ExtInChannelStateSlow>();
				}

				/// <summary>
				/// Tag 1. FanOk is 0, the enum's default, so an instance never assigned a fan state
				/// reports FanOk and, since the member is required, writes 0 for it. The same holds
				/// for power_supply and mains, whose first members are also 0.
				/// </summary>
				[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
				public ExtStateGeneralFan fan { get; set; }

				[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
				public ExtStateGeneralPowerSupply power_supply { get; set; }

				[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
				public ExtStateGeneralMains mains { get; set; }

				/// <summary>
				/// Tag 4 is required, while standby_deep at tag 8 is presence-tracked. The two are
				/// stored separately, and nothing makes one imply the other.
				/// </summary>
				[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
				public bool standby { get; set; }

				[global::ProtoBuf.ProtoMember(8)]
				public bool standby_deep
				{
					get => __pbn__standby_deep ?? default;
					set => __pbn__standby_deep = value;
				}
				public bool ShouldSerializestandby_deep() => __pbn__standby_deep != null;
				public void Resetstandby_deep() => __pbn__standby_deep = null;
				private bool? __pbn__standby_deep;

				[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
				public bool generic_hw_fault { get; set; }

				/// <summary>
				/// Tags 6 and 7 are repeated records whose element types are nested in this class.
				/// </summary>
				[global::ProtoBuf.ProtoMember(6)]
				public global::System.Collections.Generic.List<ExtOutChannelStateSlow> output_channels { get; private set; }

				[global::ProtoBuf.ProtoMember(7)]
				public global::System.Collections.Generic.List<ExtInChannelStateSlow> input_channels { get; private set; }

				/// <summary>
				/// Tag 9. An unset value reads as SupplyTypeAc through both the getter fallback and
				/// DefaultValue. An explicit SupplyTypeAc is still written as 0, because presence,
				/// not value, decides what is written.
				/// </summary>
				[global::ProtoBuf.ProtoMember(9)]
				[global::System.ComponentModel.DefaultValue(supplyType.SupplyTypeAc)]
				public supplyType supply_type
				{
					get => __pbn__supply_type ?? supplyType.SupplyTypeAc;
					set => __pbn__supply_type = value;
				}
				public bool ShouldSerializesupply_type() => __pbn__supply_type != null;
				public void Resetsupply_type() => __pbn__supply_type = null;
				private supplyType? __pbn__supply_type;

				/// <summary>
				/// Six required bools at tags 1 to 6 and one presence-tracked bool at tag 7, so
				/// each element carries at least 12 bytes of content.
				/// </summary>
				[global::ProtoBuf.ProtoContract()]
				public class ExtOutChannelStateSlow : global::ProtoBuf.IExtensible
				{
					private global::ProtoBuf.IExtension __pbn__extensionData;
					global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
						=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

					[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
					public bool pilot_tone_voltage { get; set; }

					[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
					public bool load_monitor { get; set; }

					[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
					public bool load_detect { get; set; }

					[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
					public bool protection { get; set; }

					[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
					public bool protection_thermal_limiting { get; set; }

					[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
					public bool protection_unrecoverable { get; set; }

					[global::ProtoBuf.ProtoMember(7)]
					public bool generic_load_alarm
					{
						get => __pbn__generic_load_alarm ?? default;
						set => __pbn__generic_load_alarm = value;
					}
					public bool ShouldSerializegeneric_load_alarm() => __pbn__generic_load_alarm != null;
					public void Resetgeneric_load_alarm() => __pbn__generic_load_alarm = null;
					private bool? __pbn__generic_load_alarm;

				}

				/// <summary>
				/// A single required bool, so an element is two bytes of content. As a tag 7 entry
				/// it takes four: the key (7 &lt;&lt; 3) | 2 = 58, one length byte, then the two.
				/// </summary>
				[global::ProtoBuf.ProtoContract()]
				public class ExtInChannelStateSlow : global::ProtoBuf.IExtensible
				{
					private global::ProtoBuf.IExtension __pbn__extensionData;
					global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
						=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

					[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
					public bool pilot_tone_detect { get; set; }

				}

				/// <summary>
				/// The values 0 to 3 travel as numbers. 0 is FanOk and is also the value an
				/// unassigned fan member holds.
				/// </summary>
				[global::ProtoBuf.ProtoContract()]
				public enum ExtStateGeneralFan
				{

					[global::ProtoBuf.ProtoEnum(Name = @"FAN_OK")]
					FanOk = 0,
					[global::ProtoBuf.ProtoEnum(Name = @"FAN_SHORT")]
					FanShort = 1,
					[global::ProtoBuf.ProtoEnum(Name = @"FAN_STUCK")]
					FanStuck = 2,
					[global::ProtoBuf.ProtoEnum(Name = @"FAN_BROKEN")]
					FanBroken = 3,
				}

				/// <summary>
				/// Seven states, 0 to 6; MainsOk is 0 and so is what an unassigned mains member
				/// holds.
				/// </summary>
				[global::ProtoBuf.ProtoContract()]
				public enum ExtStateGeneralMains
				{

					[global::ProtoBuf.ProtoEnum(Name = @"MAINS_OK")]
					MainsOk = 0,
					[global::ProtoBuf.ProtoEnum(Name = @"MAINS_WARN")]
					MainsWarn = 1,
					[global::ProtoBuf.ProtoEnum(Name = @"MAINS_ERROR_UV")]
					MainsErrorUv = 2,
					[global::ProtoBuf.ProtoEnum(Name = @"MAINS_ERROR_OV")]
					MainsErrorOv = 3,
					[global::ProtoBuf.ProtoEnum(Name = @"MAINS_ERROR_FUSE")]
					MainsErrorFuse = 4,
					[global::ProtoBuf.ProtoEnum(Name = @"MAINS_ERROR_FAULT")]
					MainsErrorFault = 5,
					[global::ProtoBuf.ProtoEnum(Name = @"MAINS_ERROR_MISSING")]
					MainsErrorMissing = 6,
				}

				/// <summary>
				/// Two states, with PsOk at 0.
				/// </summary>
				[global::ProtoBuf.ProtoContract()]
				public enum ExtStateGeneralPowerSupply
				{

					[global::ProtoBuf.ProtoEnum(Name = @"PS_OK")]
					PsOk = 0,
					[global::ProtoBuf.ProtoEnum(Name = @"PS_OVER_TEMPERATURE")]
					PsOverTemperature = 1,
				}

				/// <summary>
				/// The lowercase type name is kept as it stands. SupplyTypeAc at 0 matches the
				/// default that supply_type uses.
				/// </summary>
				[global::ProtoBuf.ProtoContract()]
				public enum supplyType
				{

					[global::ProtoBuf.ProtoEnum(Name = @"SUPPLY_TYPE_AC")]
					SupplyTypeAc = 0,
					[global::ProtoBuf.ProtoEnum(Name = @"SUPPLY_TYPE_DC")]
					SupplyTypeDc = 1,
					[global::ProtoBuf.ProtoEnum(Name = @"SUPPLY_TYPE_POE")]
					SupplyTypePoe = 2,
				}

			}

			/// <summary>
			/// Holds only the list of DanteRxChannelStatus records, carried at tag 15 of Slows.
			/// </summary>
			[global::ProtoBuf.ProtoContract()]
			public class Dante : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension __pbn__extensionData;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
					=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

				/// <summary>
				/// The list is created here, so a dante_state read from bytes with no entries has
				/// an empty list rather than null.
				/// </summary>
				public Dante()
				{
					dante_rxchannel_states = new global::System.Collections.Generic.List<DanteRxChannelStatus>();
				}
				[global::ProtoBuf.ProtoMember(1)]
				public global::System.Collections.Generic.List<DanteRxChannelStatus> dante_rxchannel_states { get; private set; }

				/// <summary>
				/// is_raw at tag 21 is the only required member. Its key, (21 &lt;&lt; 3) | 0 =
				/// 168, needs two bytes, so every element carries at least three. Tags 15 to 20 are
				/// not declared here and would land in the extension store.
				/// </summary>
				[global::ProtoBuf.ProtoContract()]
				public class DanteRxChannelStatus : global::ProtoBuf.IExtensible
				{
					private global::ProtoBuf.IExtension __pbn__extensionData;
					global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
						=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

					/// <summary>
					/// Tag 1, a string. When unset it reads as the DefaultValue string and is not
					/// written.
					/// </summary>
					[global::ProtoBuf.ProtoMember(1)]
					[global::System.ComponentModel.DefaultValue("")]
					public string channel_name
					{
						get => __pbn__channel_name ?? "";
						set => __pbn__channel_name = value;
					}
					public bool ShouldSerializechannel_name() => __pbn__channel_name != null;
					public void Resetchannel_name() => __pbn__channel_name = null;
					private string __pbn__channel_name;

					/// <summary>
					/// Tags 2 to 6 are uints stored as given. None of them, channel_flags and its
					/// mask included, is decoded into flags or units here.
					/// </summary>
					[global::ProtoBuf.ProtoMember(2)]
					public uint encoding
					{
						get => __pbn__encoding ?? default;
						set => __pbn__encoding = value;
					}
					public bool ShouldSerializeencoding() => __pbn__encoding != null;
					public void Resetencoding() => __pbn__encoding = null;
					private uint? __pbn__encoding;

					[global::ProtoBuf.ProtoMember(3)]
					public uint sample_rate
					{
						get => __pbn__sample_rate ?? default;
						set => __pbn__sample_rate = value;
					}
					public bool ShouldSerializesample_rate() => __pbn__sample_rate != null;
					public void Resetsample_rate() => __pbn__sample_rate = null;
					private uint? __pbn__sample_rate;

					[global::ProtoBuf.ProtoMember(4)]
					public uint pcm_map
					{
						get => __pbn__pcm_map ?? default;
						set => __pbn__pcm_map = value;
					}
					public bool ShouldSerializepcm_map() => __pbn__pcm_map != null;
					public void Resetpcm_map() => __pbn__pcm_map = null;
					private uint? __pbn__pcm_map;

					[global::ProtoBuf.ProtoMember(5)]
					public uint channel_flags
					{
						get => __pbn__channel_flags ?? default;
						set => __pbn__channel_flags = value;
					}
					public bool ShouldSerializechannel_flags() => __pbn__channel_flags != null;
					public void Resetchannel_flags() => __pbn__channel_flags = null;
					private uint? __pbn__channel_flags;

					[global::ProtoBuf.ProtoMember(6)]
					public uint channel_flags_mask
					{
						get => __pbn__channel_flags_mask ?? default;
						set => __pbn__channel_flags_mask = value;
					}
					public bool ShouldSerializechannel_flags_mask() => __pbn__channel_flags_mask != null;
					public void Resetchannel_flags_mask() => __pbn__channel_flags_mask = null;
					private uint? __pbn__channel_flags_mask;

					[global::ProtoBuf.ProtoMember(7)]
					[global::System.ComponentModel.DefaultValue("")]
					public string channel_label
					{
						get => __pbn__channel_label ?? "";
						set => __pbn__channel_label = value;
					}
					public bool ShouldSerializechannel_label() => __pbn__channel_label != null;
					public void Resetchannel_label() => __pbn__channel_label = null;
					private string __pbn__channel_label;

					/// <summary>
					/// Tags 8 to 10 are uints whose zero and absent states read back the same.
					/// </summary>
					[global::ProtoBuf.ProtoMember(8)]
					public uint status
					{
						get => __pbn__status ?? default;
						set => __pbn__status = value;
					}
					public bool ShouldSerializestatus() => __pbn__status != null;
					public void Resetstatus() => __pbn__status = null;
					private uint? __pbn__status;

					[global::ProtoBuf.ProtoMember(9)]
					public uint avail
					{
						get => __pbn__avail ?? default;
						set => __pbn__avail = value;
					}
					public bool ShouldSerializeavail() => __pbn__avail != null;
					public void Resetavail() => __pbn__avail = null;
					private uint? __pbn__avail;

					[global::ProtoBuf.ProtoMember(10)]
					public uint active
					{
						get => __pbn__active ?? default;
						set => __pbn__active = value;
					}
					public bool ShouldSerializeactive() => __pbn__active != null;
					public void Resetactive() => __pbn__active = null;
					private uint? __pbn__active;

					/// <summary>
					/// Tags 11 and 12 are strings. subcribed_device keeps its spelling, and callers
					/// bind to the property name, while the wire uses the tag.
					/// </summary>
					[global::ProtoBuf.ProtoMember(11)]
					[global::System.ComponentModel.DefaultValue("")]
					public string subscribed_channel
					{
						get => __pbn__subscribed_channel ?? "";
						set => __pbn__subscribed_channel = value;
					}
					public bool ShouldSerializesubscribed_channel() => __pbn__subscribed_channel != null;
					public void Resetsubscribed_channel() => __pbn__subscribed_channel = null;
					private string __pbn__subscribed_channel;

					[global::ProtoBuf.ProtoMember(12)]
					[global::System.ComponentModel.DefaultValue("")]
					public string subcribed_device
					{
						get => __pbn__subcribed_device ?? "";
						set => __pbn__subcribed_device = value;
					}
					public bool ShouldSerializesubcribed_device() => __pbn__subcribed_device != null;
					public void Resetsubcribed_device() => __pbn__subcribed_device = null;
					private string __pbn__subcribed_device;

					/// <summary>
					/// Tags 13 and 14 close the first group of members before the gap up to tag 21.
					/// </summary>
					[global::ProtoBuf.ProtoMember(13)]
					public uint flow_id
					{
						get => __pbn__flow_id ?? default;
						set => __pbn__flow_id = value;
					}
					public bool ShouldSerializeflow_id() => __pbn__flow_id != null;
					public void Resetflow_id() => __pbn__flow_id = null;
					private uint? __pbn__flow_id;

					[global::ProtoBuf.ProtoMember(14)]
					public uint slot_id
					{
						get => __pbn__slot_id ?? default;
						set => __pbn__slot_id = value;
					}
					public bool ShouldSerializeslot_id() => __pbn__slot_id != null;
					public void Resetslot_id() => __pbn__slot_id = null;
					private uint? __pbn__slot_id;

					/// <summary>
					/// Tag 21, required and therefore written for every element even when false. It
					/// begins the raw group at tags 21 to 28.
					/// </summary>
					[global::ProtoBuf.ProtoMember(21, IsRequired = true)]
					public bool is_raw { get; set; }

					/// <summary>
					/// Tag 22, a string kept as plain text; the class neither parses nor validates
					/// it.
					/// </summary>
					[global::ProtoBuf.ProtoMember(22)]
					[global::System.ComponentModel.DefaultValue("")]
					public string raw_ip
					{
						get => __pbn__raw_ip ?? "";
						set => __pbn__raw_ip = value;
					}
					public bool ShouldSerializeraw_ip() => __pbn__raw_ip != null;
					public void Resetraw_ip() => __pbn__raw_ip = null;
					private string __pbn__raw_ip;

					/// <summary>
					/// Tags 23 to 27 are uints. raw_port is a uint, so the class itself does not
					/// limit it to any port range.
					/// </summary>
					[global::ProtoBuf.ProtoMember(23)]
					public uint raw_port
					{
						get => __pbn__raw_port ?? default;
						set => __pbn__raw_port = value;
					}
					public bool ShouldSerializeraw_port() => __pbn__raw_port != null;
					public void Resetraw_port() => __pbn__raw_port = null;
					private uint? __pbn__raw_port;

					[global::ProtoBuf.ProtoMember(24)]
					public uint raw_flow_channel_number
					{
						get => __pbn__raw_flow_channel_number ?? default;
						set => __pbn__raw_flow_channel_number = value;
					}
					public bool ShouldSerializeraw_flow_channel_number() => __pbn__raw_flow_channel_number != null;
					public void Resetraw_flow_channel_number() => __pbn__raw_flow_channel_number = null;
					private uint? __pbn__raw_flow_channel_number;

					[global::ProtoBuf.ProtoMember(25)]
					public uint raw_sample_rate
					{
						get => __pbn__raw_sample_rate ?? default;
						set => __pbn__raw_sample_rate = value;
					}
					public bool ShouldSerializeraw_sample_rate() => __pbn__raw_sample_rate != null;
					public void Resetraw_sample_rate() => __pbn__raw_sample_rate = null;
					private uint? __pbn__raw_sample_rate;

					[global::ProtoBuf.ProtoMember(26)]
					public uint raw_media_clock_offset
					{
						get => __pbn__raw_media_clock_offset ?? default;
						set => __pbn__raw_media_clock_offset = value;
					}
					public bool ShouldSerializeraw_media_clock_offset() => __pbn__raw_media_clock_offset != null;
					public void Resetraw_media_clock_offset() => __pbn__raw_media_clock_offset = null;
					private uint? __pbn__raw_media_clock_offset;

					[global::ProtoBuf.ProtoMember(27)]
					public uint raw_encoding
					{
						get => __pbn__raw_encoding ?? default;
						set => __pbn__raw_encoding = value;
					}
					public bool ShouldSerializeraw_encoding() => __pbn__raw_encoding != null;
					public void Resetraw_encoding() => __pbn__raw_encoding = null;
					private uint? __pbn__raw_encoding;

					/// <summary>
					/// Tag 28, the last member; its key, (28 &lt;&lt; 3) | 2 = 226, takes two
					/// bytes.
					/// </summary>
					[global::ProtoBuf.ProtoMember(28)]
					[global::System.ComponentModel.DefaultValue("")]
					public string raw_sourceIp
					{
						get => __pbn__raw_sourceIp ?? "";
						set => __pbn__raw_sourceIp = value;
					}
					public bool ShouldSerializeraw_sourceIp() => __pbn__raw_sourceIp != null;
					public void Resetraw_sourceIp() => __pbn__raw_sourceIp = null;
					private string __pbn__raw_sourceIp;

				}

			}

		}

		/// <summary>
		/// Kind of reading. There is no member at 0, which is why the Readings constructor seeds
		/// Heartbeat. Inside Readings the simple name Type means this enum and hides System.Type
		/// from the imported System namespace, so Type.Heartbeat in the constructor resolves here.
		/// </summary>
		[global::ProtoBuf.ProtoContract()]
		public enum Type
		{

			/// <summary>
			/// 10, 20 and 30 are the wire values. METERS and SLOWS share names with the payload
			/// properties at tags 10 and 20, but 20 and 30 here are enum values, not those tags.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name = @"HEARTBEAT")]
			Heartbeat = 10,
			[global::ProtoBuf.ProtoEnum(Name = @"METERS")]
			Meters = 20,
			[global::ProtoBuf.ProtoEnum(Name = @"SLOWS")]
			Slows = 30,
		}

	}
}

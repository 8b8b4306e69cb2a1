/*
 * Defines a scene as a protobuf-net message: an id, a ulong version, a name and an index, plus
 * per-zone, per-source, per-speaker and per-sub-zone settings. Each per-item class pairs a
 * required uint id with optional values kept in nullable backing fields. The getter returns the
 * DefaultValue while the field is null, ShouldSerializeX lets protobuf-net write the value only
 * once it has been set, and ResetX returns it to unset. This keeps an explicit gain of 1 or mute
 * of false distinct from a value that was never given.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbScene : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Name and all four lists start non-null. Id, Version and Index are value types that stay
        /// at 0.
        /// </summary>
        public pbScene()
        {
            this.Name = "";
            this.Zones = new global::System.Collections.Generic.List<pbSceneZone>();
            this.Sources = new global::System.Collections.Generic.List<pbSceneSource>();
            this.Speakers = new global::System.Collections.Generic.List<pbSceneSpeaker>();
            this.SubZones = new global::System.Collections.Generic.List<pbSceneSubZone>();
        }

        /// <summary>
        /// An Id of 0 here is omitted on write under the implicit zero default. The item classes
        /// below mark their Id IsRequired instead, so it is always written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public ulong Version { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public global::System.Collections.Generic.List<pbSceneZone> Zones { get; private set; }

        [global::ProtoBuf.ProtoMember(5)]
        public global::System.Collections.Generic.List<pbSceneSource> Sources { get; private set; }

        [global::ProtoBuf.ProtoMember(6)]
        public global::System.Collections.Generic.List<pbSceneSpeaker> Speakers { get; private set; }

        [global::ProtoBuf.ProtoMember(7)]
        public uint Index { get; set; }

        /// <summary>
        /// Sub-zones use field 20, well after Index at field 7.
        /// </summary>
        [global::ProtoBuf.ProtoMember(20)]
        public global::System.Collections.Generic.List<pbSceneSubZone> SubZones { get; private set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public class pbSceneSource : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbSceneSource() {
            this.Filters = new global::System.Collections.Generic.List<pbFilters>();
    }
        /// <summary>
        /// Null means Gain was never set or has been reset. In that case the getter reports 1 and
        /// the value is not serialized.
        /// </summary>
        private float? __pbn__Gain;
        private bool? __pbn__Mute;

        /// <summary>
        /// IsRequired makes protobuf-net write Id even when it is 0, so every entry carries the id
        /// it refers to.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2, Name = @"gain")]
        [global::System.ComponentModel.DefaultValue(1F)]
        public float Gain
        {
            // Example: a new instance returns 1 here. After Gain = 1 it still returns 1, but
            // ShouldSerializeGain becomes true, so field 2 is written.
            get { return __pbn__Gain ?? 1F; }
            set { __pbn__Gain = value; }
        }
        /// <summary>
        /// protobuf-net finds this method through its ShouldSerialize naming pattern. When it
        /// returns false, field 2 stays off the wire.
        /// </summary>
        public bool ShouldSerializeGain() => __pbn__Gain != null;
        /// <summary>
        /// Returns Gain to the unset state, so the getter falls back to 1 and nothing is written
        /// for it.
        /// </summary>
        public void ResetGain() => __pbn__Gain = null;

        [global::ProtoBuf.ProtoMember(3, Name = @"mute")]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool Mute
        {
            get { return __pbn__Mute ?? false; }
            set { __pbn__Mute = value; }
        }
        public bool ShouldSerializeMute() => __pbn__Mute != null;
        public void ResetMute() => __pbn__Mute = null;

        /// <summary>
        /// Filters is field 6, with 4 and 5 unused. The constructor creates the list, so entries
        /// can be added right away.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6)]
        public global::System.Collections.Generic.List<pbFilters> Filters { get; private set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public class pbSceneSpeaker : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbSceneSpeaker() { }

        /// <summary>
        /// Each nullable field records whether its value was set. While unset, the getters return 1
        /// for gain, false for mute, 0 for delay and false for polarity.
        /// </summary>
        private float? __pbn__Gain;
        private bool? __pbn__Mute;
        private float? __pbn__Delay;
        private bool? __pbn__Polarity;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2, Name = @"gain")]
        [global::System.ComponentModel.DefaultValue(1F)]
        public float Gain
        {
            get { return __pbn__Gain ?? 1F; }
            set { __pbn__Gain = value; }
        }
        public bool ShouldSerializeGain() => __pbn__Gain != null;
        public void ResetGain() => __pbn__Gain = null;

        [global::ProtoBuf.ProtoMember(3, Name = @"mute")]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool Mute
        {
            get { return __pbn__Mute ?? false; }
            set { __pbn__Mute = value; }
        }
        public bool ShouldSerializeMute() => __pbn__Mute != null;
        public void ResetMute() => __pbn__Mute = null;

        /// <summary>
        /// Delay reads as 0 by default, yet a Delay set explicitly to 0 is still written, because
        /// ShouldSerializeDelay checks for null, not for zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"delay")]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float Delay
        {
            get { return __pbn__Delay ?? default(float); }
            set { __pbn__Delay = value; }
        }
        public bool ShouldSerializeDelay() => __pbn__Delay != null;
        public void ResetDelay() => __pbn__Delay = null;

        [global::ProtoBuf.ProtoMember(5, Name = @"polarity")]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Polarity
        {
            get { return __pbn__Polarity ?? default(bool); }
            set { __pbn__Polarity = value; }
        }
        public bool ShouldSerializePolarity() => __pbn__Polarity != null;
        public void ResetPolarity() => __pbn__Polarity = null;
    }

    [global::ProtoBuf.ProtoContract()]
    public class pbSceneSubZone : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Sub-zone scene entries carry only an id and an optional gain, and there is no Filters
        /// list to set up.
        /// </summary>
        public pbSceneSubZone() { }

        private float? __pbn__Gain;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2, Name = @"gain")]
        [global::System.ComponentModel.DefaultValue(1F)]
        public float Gain
        {
            get { return __pbn__Gain ?? 1F; }
            set { __pbn__Gain = value; }
        }
        public bool ShouldSerializeGain() => __pbn__Gain != null;
        public void ResetGain() => __pbn__Gain = null;
    }

    [global::ProtoBuf.ProtoContract()]
    public class pbSceneZone : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbSceneZone() {
            this.Filters = new global::System.Collections.Generic.List<pbFilters>();
        }

        /// <summary>
        /// activeSource follows the same null-means-unset scheme as gain and mute and reads as 0
        /// until it is set.
        /// </summary>
        private float? __pbn__Gain;
        private bool? __pbn__Mute;
        private uint? __pbn__activeSource;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2, Name = @"gain")]
        [global::System.ComponentModel.DefaultValue(1F)]
        public float Gain
        {
            get { return __pbn__Gain ?? 1F; }
            set { __pbn__Gain = value; }
        }
        public bool ShouldSerializeGain() => __pbn__Gain != null;
        public void ResetGain() => __pbn__Gain = null;

        [global::ProtoBuf.ProtoMember(3, Name = @"mute")]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool Mute
        {
            get { return __pbn__Mute ?? false; }
            set { __pbn__Mute = value; }
        }
        public bool ShouldSerializeMute() => __pbn__Mute != null;
        public void ResetMute() => __pbn__Mute = null;

        [global::ProtoBuf.ProtoMember(6)]
        public global::System.Collections.Generic.List<pbFilters> Filters { get; private set; }

        /// <summary>
        /// An activeSource set to 0 on purpose is kept distinct from an unset one: only the unset
        /// case leaves field 7 unwritten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint activeSource
        {
            get { return __pbn__activeSource ?? default(uint); }
            set { __pbn__activeSource = value; }
        }
        /// <summary>
        /// The lower-case a follows the property name, because protobuf-net matches ShouldSerialize
        /// and Reset methods to the exact member name.
        /// </summary>
        public bool ShouldSerializeactiveSource() => __pbn__activeSource != null;
        public void ResetactiveSource() => __pbn__activeSource = null;

        /// <summary>
        /// This uint array has no IsPacked, so each value is written as its own field-8 entry. It
        /// is null on a new instance.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, Name = @"activeSourceByPriority")]
        public  uint[] activeSourceByPriorities { get; set; }
    }
}

/*
 * Root message of a server configuration, collecting zones, sources, speakers, sub-zones, event
 * handlers and triggers, several device lists, knobs and an optional redundancy block, along with
 * version, id and password strings. Serializing one pbConfiguration writes the whole tree in a
 * single protobuf-net pass. The constructor fills every string with an empty string and every list
 * with an empty list; Redundancy is the only reference member left null. Members are matched on
 * the wire by their ProtoMember number, so those numbers must stay fixed for stored or exchanged
 * data to read back.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract]
    public class pbConfiguration : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Fields met while reading that this class does not declare are kept here and written out
        /// again, so they survive a read-write round trip.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbConfiguration()
        {
            // The DefaultValue of these strings is the empty string, so an empty value is omitted
            // when writing, and a missing field reads back as the empty string set here rather
            // than null.
            this.Version = "";
            this.Id = "";
            this.Password = "";
            this.Zones = new global::System.Collections.Generic.List<pbZone>();
            this.Sources = new global::System.Collections.Generic.List<pbSource>();
            this.Speakers = new global::System.Collections.Generic.List<pbSpeaker>();
            this.EventsHandlers = new global::System.Collections.Generic.List<pbEventsHandler>();
            this.EventsTriggers = new global::System.Collections.Generic.List<pbEventsTrigger>();
            this.SubZones = new global::System.Collections.Generic.List<pbSubZone>();
            this.VersionId = "";
            this.Devices = new global::System.Collections.Generic.List<pbDevice>();
            this.Knobs = new global::System.Collections.Generic.List<pbKnob>();
            this.WallMountDevices = new global::System.Collections.Generic.List<pbWallMountDevice>();
            this.ViewHostDevices = new global::System.Collections.Generic.List<pbViewHostDevice>();
            this.VersoDevices = new global::System.Collections.Generic.List<pbVersoDevice>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Version
        {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Id
            {
                get; set;
            }

        /// <summary>
        /// Field 64 sits well past the other numbers. The number, not the declaration order, is
        /// what identifies Password on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(64)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Password
        {
            get; set;
        }

        /// <summary>
        /// List properties have private setters, so outside code fills the list created by the
        /// constructor instead of replacing it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public global::System.Collections.Generic.List<pbZone> Zones
        {
            get; private set;
        }

        [global::ProtoBuf.ProtoMember(4)]
        public global::System.Collections.Generic.List<pbSource> Sources
        {
            get; private set;
        }

        [global::ProtoBuf.ProtoMember(5)]
        public global::System.Collections.Generic.List<pbSpeaker> Speakers
        {
            get; private set;
        }

        [global::ProtoBuf.ProtoMember(6, Name = @"EventsHandler")]
        public global::System.Collections.Generic.List<pbEventsHandler> EventsHandlers
        {
            get; private set;
        }

        [global::ProtoBuf.ProtoMember(7, Name = @"EventsTrigger")]
        public global::System.Collections.Generic.List<pbEventsTrigger> EventsTriggers
        {
            get; private set;
        }

        /// <summary>
        /// Zero is the implicit default, so an EventPort of 0 is not written and an absent field
        /// reads as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8)]
        public uint EventPort
        {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(20)]
        public bool DeployWithServer
        {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(21)]
        public global::System.Collections.Generic.List<pbSubZone> SubZones
        {
            get; private set;
        }

        [global::ProtoBuf.ProtoMember(65)]
        [global::System.ComponentModel.DefaultValue("")]
        public string VersionId
        {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(50)]
        public global::System.Collections.Generic.List<pbDevice> Devices
        {
            get; private set;
        }

        [global::ProtoBuf.ProtoMember(51)]
        public global::System.Collections.Generic.List<pbKnob> Knobs
        {
            get; private set;
        }

        [global::ProtoBuf.ProtoMember(52)]
        public global::System.Collections.Generic.List<pbWallMountDevice> WallMountDevices
        {
            get; private set;
        }

        [global::ProtoBuf.ProtoMember(53)]
        public global::System.Collections.Generic.List<pbViewHostDevice> ViewHostDevices
        {
            get; private set;
        }

        /// <summary>
        /// Left null by the constructor. While it is null nothing is written for field 54, and
        /// after a read it stays null unless the message carried a redundancy block.
        /// </summary>
        [global::ProtoBuf.ProtoMember(54)]
        public pbRedundancy Redundancy
        {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(55)]
        public global::System.Collections.Generic.List<pbVersoDevice> VersoDevices
        {
            get; private set;
        }
    }
}

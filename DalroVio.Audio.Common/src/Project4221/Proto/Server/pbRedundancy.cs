/*
 * Defines the optional redundancy block of a configuration. pbRedundancy holds a list of
 * pbRedundancyPriority entries, and each entry pairs a uint id with a pbRedundancyServerType.
 * pbConfiguration refers to the block at field 54.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;


namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbRedundancyPriority : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Both members are value types, so there is nothing to set up.
        /// </summary>
        public pbRedundancyPriority() { }

        [global::ProtoBuf.ProtoMember(1)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public pbRedundancyServerType Type { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public class pbRedundancy : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbRedundancy()
        {
            // Starting with an empty list lets callers append priorities directly, and the private
            // setter keeps the list from being swapped out.
            this.Priorities = new global::System.Collections.Generic.List<pbRedundancyPriority>();
        }

        [global::ProtoBuf.ProtoMember(1, Name = @"Priority")]
        public global::System.Collections.Generic.List<pbRedundancyPriority> Priorities { get; private set; }
    }
}

/*
 * Defines the protobuf-net contract types for audio entity status messages, plus an exception for
 * reporting conversion errors. A pbAudioEntityStatus holds identifiers, a root pbBlockStatus,
 * lists of child and feature block statuses, and lists of string pairs. Each pbBlockStatus maps
 * string keys to pbValue. A pbValue is a one-of: a scalar, a point, bytes, a nested block status,
 * or a pbDictionary. A pbDictionary is itself a one-of over typed maps whose values can again be
 * pbValue or pbBlockStatus, so the data can nest to any depth. StatusConversionException builds a
 * slash-separated location as callers prepend path segments to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Numerics;
using DalroVio.Audio.Entities.Status.Proto;
using ProtoBuf;

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Holds exactly one typed map at a time. Field numbers are grouped by key kind: 10–13 for string
  /// keys, 20–23 for int keys, and 30–33 for the Guid cases. The Guid cases reuse the string-keyed
  /// map types, so their keys are plain strings and only the field number tells them apart.
  /// </summary>
  [ProtoContract()]
  public class pbDictionary :
    global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Unknown fields read during deserialization are kept here, so protobuf-net can write them
    /// back out when the object is serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// One shared slot for every case of the Items one-of. Its Discriminator is the field number of
    /// the case last assigned, or 0 when none has been set.
    /// </summary>
    private global::ProtoBuf.DiscriminatedUnionObject __pbn__Items;
    /// <summary>
    /// Explicit IExtensible implementation that protobuf-net calls to reach the stored extension
    /// data. It passes createIfMissing through to Extensible.GetExtensionObject.
    /// </summary>
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(10)]
    public pbStringValueDictionary StringValueDictionary
    {
      get
      {
        // Returns null whenever a different case is active, rather than throwing, so a null result
        // does not by itself mean the map is empty.
        if ( !__pbn__Items.Is(10) )
          return null;
        return (pbStringValueDictionary)__pbn__Items.Object;
      }
      // Assigning any case overwrites the shared slot, which silently discards whichever
      // dictionary was held before.
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(10, value);
    }
    /// <summary>
    /// protobuf-net calls this to decide whether to write field 10. Since only the active case
    /// returns true, at most one Items field appears in the output.
    /// </summary>
    public bool ShouldSerializeStringValueDictionary()
      => __pbn__Items.Is(10);
    /// <summary>
    /// Clears the slot only if case 10 is current. If another case is active, it is left untouched.
    /// </summary>
    public void ResetStringValueDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 10);

    [global::ProtoBuf.ProtoMember(11)]
    public pbStringStringDictionary StringStringDictionary
    {
      get
      {
        if ( !__pbn__Items.Is(11) )
          return null;
        return (pbStringStringDictionary)__pbn__Items.Object;
      }
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(11, value);
    }
    public bool ShouldSerializeStringStringDictionary()
      => __pbn__Items.Is(11);
    public void ResetStringStringDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 11);

    [global::ProtoBuf.ProtoMember(12)]
    public pbStringBlockStatusDictionary StringBlockStatusDictionary
    {
      get
      {
        if ( !__pbn__Items.Is(12) )
          return null;
        return (pbStringBlockStatusDictionary)__pbn__Items.Object;
      }
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(12, value);
    }
    public bool ShouldSerializeStringBlockStatusDictionary()
      => __pbn__Items.Is(12);
    public void ResetStringBlockStatusDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 12);

    [global::ProtoBuf.ProtoMember(13)]
    public pbStringInt32Dictionary StringIntDictionary
    {
      get
      {
        if ( !__pbn__Items.Is(13) )
          return null;
        return (pbStringInt32Dictionary)__pbn__Items.Object;
      }
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(13, value);
    }
    public bool ShouldSerializeStringIntDictionary()
      => __pbn__Items.Is(13);
    public void ResetStringIntDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 13);

    [global::ProtoBuf.ProtoMember(20)]
    public pbInt32ValueDictionary IntValueDictionary
    {
      get
      {
        if ( !__pbn__Items.Is(20) )
          return null;
        return (pbInt32ValueDictionary)__pbn__Items.Object;
      }
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(20, value);
    }
    public bool ShouldSerializeIntValueDictionary()
      => __pbn__Items.Is(20);
    public void ResetIntValueDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 20);

    [global::ProtoBuf.ProtoMember(21)]
    public pbInt32StringDictionary IntStringDictionary
    {
      get
      {
        if ( !__pbn__Items.Is(21) )
          return null;
        return (pbInt32StringDictionary)__pbn__Items.Object;
      }
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(21, value);
    }
    public bool ShouldSerializeIntStringDictionary()
      => __pbn__Items.Is(21);
    public void ResetIntStringDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 21);

    [global::ProtoBuf.ProtoMember(22)]
    public pbInt32BlockStatusDictionary IntBlockStatusDictionary
    {
      get
      {
        if ( !__pbn__Items.Is(22) )
          return null;
        return (pbInt32BlockStatusDictionary)__pbn__Items.Object;
      }
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(22, value);
    }
    public bool ShouldSerializeIntBlockStatusDictionary()
      => __pbn__Items.Is(22);
    public void ResetIntBlockStatusDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 22);

    [global::ProtoBuf.ProtoMember(23)]
    public pbInt32Int32Dictionary IntIntDictionary
    {
      get
      {
        if ( !__pbn__Items.Is(23) )
          return null;
        return (pbInt32Int32Dictionary)__pbn__Items.Object;
      }
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(23, value);
    }
    public bool ShouldSerializeIntIntDictionary()
      => __pbn__Items.Is(23);
    public void ResetIntIntDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 23);

    /// <summary>
    /// Same type as StringValueDictionary, but it travels as field 30. A message read with field 30
    /// fills only this property, so consumers must check ItemsCase to tell the two apart.
    /// </summary>
    [global::ProtoBuf.ProtoMember(30)]
    public pbStringValueDictionary GuidValueDictionary
    {
      get
      {
        if ( !__pbn__Items.Is(30) )
          return null;
        return (pbStringValueDictionary)__pbn__Items.Object;
      }
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(30, value);
    }
    public bool ShouldSerializeGuidValueDictionary()
      => __pbn__Items.Is(30);
    public void ResetGuidValueDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 30);

    /// <summary>
    /// Same type as StringStringDictionary, but carried on field 31.
    /// </summary>
    [global::ProtoBuf.ProtoMember(31)]
    public pbStringStringDictionary GuidStringDictionary
    {
      get
      {
        if ( !__pbn__Items.Is(31) )
          return null;
        return (pbStringStringDictionary)__pbn__Items.Object;
      }
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(31, value);
    }
    public bool ShouldSerializeGuidStringDictionary()
      => __pbn__Items.Is(31);
    public void ResetGuidStringDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 31);

    /// <summary>
    /// Same type as StringBlockStatusDictionary, but carried on field 32.
    /// </summary>
    [global::ProtoBuf.ProtoMember(32)]
    public pbStringBlockStatusDictionary GuidBlockStatusDictionary
    {
      get
      {
        if ( !__pbn__Items.Is(32) )
          return null;
        return (pbStringBlockStatusDictionary)__pbn__Items.Object;
      }
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(32, value);
    }
    public bool ShouldSerializeGuidBlockStatusDictionary()
      => __pbn__Items.Is(32);
    public void ResetGuidBlockStatusDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 32);

    /// <summary>
    /// Same type as StringIntDictionary, but carried on field 33.
    /// </summary>
    [global::ProtoBuf.ProtoMember(33)]
    public pbStringInt32Dictionary GuidIntDictionary
    {
      get
      {
        if ( !__pbn__Items.Is(33) )
          return null;
        return (pbStringInt32Dictionary)__pbn__Items.Object;
      }
      set => __pbn__Items = new global::ProtoBuf.DiscriminatedUnionObject(33, value);
    }
    public bool ShouldSerializeGuidIntDictionary()
      => __pbn__Items.Is(33);
    public void ResetGuidIntDictionary()
      => global::ProtoBuf.DiscriminatedUnionObject.Reset(ref __pbn__Items, 33);
    /// <summary>
    /// Enum values equal the field numbers, so casting the union's Discriminator maps straight to a
    /// case name. None (0) means nothing has been assigned.
    /// </summary>
    public enum ItemsOneofCase
    {
      None = 0,
      StringValueDictionary = 10,
      StringStringDictionary = 11,
      StringBlockStatusDictionary = 12,
      StringIntDictionary = 13,
      IntValueDictionary = 20,
      IntStringDictionary = 21,
      IntBlockStatusDictionary = 22,
      IntIntDictionary = 23,
      GuidValueDictionary = 30,
      GuidStringDictionary = 31,
      GuidBlockStatusDictionary = 32,
      GuidIntDictionary = 33,
    }
    /// <summary>
    /// For example, setting IntIntDictionary makes the discriminator 23, which reads as
    /// IntIntDictionary. A later ResetIntIntDictionary brings it back to None.
    /// </summary>
    public ItemsOneofCase ItemsCase
      => (ItemsOneofCase) __pbn__Items.Discriminator;

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// One registry value of a <see cref="pbBlockStatus"/>: a scalar, a <see cref="pbPoint"/> or a nested
  /// <see cref="pbDictionary"/>, one case at a time. The cases and their field numbers are not given by the
  /// sources (numbered in order).
  /// </summary>
  [ProtoContract()]
  public class pbValue :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// This union type keeps int, double and bool inline in 64-bit storage and uses its object
    /// reference for strings, messages and byte arrays. Every case of Value shares this one slot.
    /// </summary>
    private global::ProtoBuf.DiscriminatedUnion64Object __pbn__Value;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Assigning any of the eight cases replaces whatever the slot held before.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    public string StringValue
    {
      get
      {
        // Unlike the message and bytes cases, this returns "" rather than null when another case
        // is active. "" can therefore mean either an empty string or no string at all, and only
        // ValueCase separates them.
        if ( !__pbn__Value.Is(1) )
          return "";
        return (string)__pbn__Value.Object;
      }
      set => __pbn__Value = new global::ProtoBuf.DiscriminatedUnion64Object(1, value);
    }
    public bool ShouldSerializeStringValue()
      => __pbn__Value.Is(1);
    public void ResetStringValue()
      => global::ProtoBuf.DiscriminatedUnion64Object.Reset(ref __pbn__Value, 1);

    [global::ProtoBuf.ProtoMember(2)]
    public int Int32Value
    {
      get
      {
        // Returns 0 when another case is active, so a stored 0 and an absent int look the same
        // here. Check ValueCase to tell them apart.
        return __pbn__Value.Is(2) ? __pbn__Value.Int32 : default;
      }
      set => __pbn__Value = new global::ProtoBuf.DiscriminatedUnion64Object(2, value);
    }
    public bool ShouldSerializeInt32Value()
      => __pbn__Value.Is(2);
    public void ResetInt32Value()
      => global::ProtoBuf.DiscriminatedUnion64Object.Reset(ref __pbn__Value, 2);

    [global::ProtoBuf.ProtoMember(3)]
    public double DoubleValue
    {
      get
      {
        // Returns 0.0 when DoubleValue is not the active case.
        return __pbn__Value.Is(3) ? __pbn__Value.Double : default;
      }
      set => __pbn__Value = new global::ProtoBuf.DiscriminatedUnion64Object(3, value);
    }
    public bool ShouldSerializeDoubleValue()
      => __pbn__Value.Is(3);
    public void ResetDoubleValue()
      => global::ProtoBuf.DiscriminatedUnion64Object.Reset(ref __pbn__Value, 3);

    [global::ProtoBuf.ProtoMember(4)]
    public bool BoolValue
    {
      get
      {
        // Returns false when BoolValue is not the active case, so a stored false and no value read
        // the same.
        return __pbn__Value.Is(4) ? __pbn__Value.Boolean : default;
      }
      set => __pbn__Value = new global::ProtoBuf.DiscriminatedUnion64Object(4, value);
    }
    public bool ShouldSerializeBoolValue()
      => __pbn__Value.Is(4);
    public void ResetBoolValue()
      => global::ProtoBuf.DiscriminatedUnion64Object.Reset(ref __pbn__Value, 4);

    [global::ProtoBuf.ProtoMember(5)]
    public pbPoint PointValue
    {
      get
      {
        // Returns null unless a point is the active case.
        if ( !__pbn__Value.Is(5) )
          return null;
        return (pbPoint)__pbn__Value.Object;
      }
      set => __pbn__Value = new global::ProtoBuf.DiscriminatedUnion64Object(5, value);
    }
    public bool ShouldSerializePointValue()
      => __pbn__Value.Is(5);
    public void ResetPointValue()
      => global::ProtoBuf.DiscriminatedUnion64Object.Reset(ref __pbn__Value, 5);

    [global::ProtoBuf.ProtoMember(6)]
    public pbDictionary DictionaryValue
    {
      get
      {
        // A nested dictionary, whose values may again be pbValue. This is one of the two ways a
        // value recurses into further structure.
        if ( !__pbn__Value.Is(6) )
          return null;
        return (pbDictionary)__pbn__Value.Object;
      }
      set => __pbn__Value = new global::ProtoBuf.DiscriminatedUnion64Object(6, value);
    }
    public bool ShouldSerializeDictionaryValue()
      => __pbn__Value.Is(6);
    public void ResetDictionaryValue()
      => global::ProtoBuf.DiscriminatedUnion64Object.Reset(ref __pbn__Value, 6);

    [global::ProtoBuf.ProtoMember(7)]
    public pbBlockStatus BlockStatusValue
    {
      get
      {
        // Lets a value hold a whole block status, with its own Id and Registry. Together with
        // DictionaryValue, this makes status data tree-shaped.
        if ( !__pbn__Value.Is(7) )
          return null;
        return (pbBlockStatus)__pbn__Value.Object;
      }
      set => __pbn__Value = new global::ProtoBuf.DiscriminatedUnion64Object(7, value);
    }
    public bool ShouldSerializeBlockStatusValue()
      => __pbn__Value.Is(7);
    public void ResetBlockStatusValue()
      => global::ProtoBuf.DiscriminatedUnion64Object.Reset(ref __pbn__Value, 7);

    [global::ProtoBuf.ProtoMember(8)]
    public byte[] BytesValue
    {
      get
      {
        if ( !__pbn__Value.Is(8) )
          return null;
        // Returns null unless bytes are the active case.
        return (byte[])__pbn__Value.Object;
      }
      set => __pbn__Value = new global::ProtoBuf.DiscriminatedUnion64Object(8, value);
    }
    public bool ShouldSerializeBytesValue()
      => __pbn__Value.Is(8);
    public void ResetBytesValue()
      => global::ProtoBuf.DiscriminatedUnion64Object.Reset(ref __pbn__Value, 8);

    /// <summary>
    /// Values equal the field numbers 1–8, so ValueCase is a direct cast of the discriminator. None
    /// (0) means the value was never assigned.
    /// </summary>
    public enum ValueOneofCase
    {
      None = 0,
      StringValue = 1,
      Int32Value = 2,
      DoubleValue = 3,
      BoolValue = 4,
      PointValue = 5,
      DictionaryValue = 6,
      BlockStatusValue = 7,
      BytesValue = 8,
    }
    /// <summary>
    /// Read this before any getter when absence matters, because the scalar getters return defaults
    /// instead of signalling a missing value.
    /// </summary>
    public ValueOneofCase ValueCase
      => (ValueOneofCase) __pbn__Value.Discriminator;

  }
}
namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Values by string (or GUID text) key (a case of <see cref="pbDictionary"/>). The field number is not given by the sources.
  /// </summary>
  [ProtoContract()]
  public class pbStringValueDictionary :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Marked as a protobuf map, so each entry goes on the wire as a key/value pair. The property
    /// is get-only and initialized, so it is never null, and deserialization adds into this same
    /// instance.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::ProtoBuf.ProtoMap()]
    public Dictionary<string, pbValue> Items { get; }
      = new Dictionary<string, pbValue>();

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Strings by string (or GUID text) key (a case of <see cref="pbDictionary"/>). The field number is not given by the sources.
  /// </summary>
  [ProtoContract()]
  public class pbStringStringDictionary :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Keys are plain strings, even when this type is reached through the Guid case of
    /// pbDictionary.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::ProtoBuf.ProtoMap()]
    public Dictionary<string, string> Items { get; }
      = new Dictionary<string, string>();

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Block statuses by string (or GUID text) key (a case of <see cref="pbDictionary"/>). The field number is not given by the sources.
  /// </summary>
  [ProtoContract()]
  public class pbStringBlockStatusDictionary :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Each entry's value is a full block status, so this map nests whole registries under string
    /// keys.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::ProtoBuf.ProtoMap()]
    public Dictionary<string, pbBlockStatus> Items { get; }
      = new Dictionary<string, pbBlockStatus>();

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Integers by string (or GUID text) key (a case of <see cref="pbDictionary"/>). The field number is not given by the sources.
  /// </summary>
  [ProtoContract()]
  public class pbStringInt32Dictionary :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Integer values keyed by string. Like the other maps here, it is get-only and filled in
    /// place.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::ProtoBuf.ProtoMap()]
    public Dictionary<string, int> Items { get; }
      = new Dictionary<string, int>();

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Values by integer key (a case of <see cref="pbDictionary"/>). The field number is not given by the sources.
  /// </summary>
  [ProtoContract()]
  public class pbInt32ValueDictionary :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Integer-keyed counterpart of pbStringValueDictionary. It is carried only through the
    /// IntValueDictionary case.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::ProtoBuf.ProtoMap()]
    public Dictionary<int, pbValue> Items { get; }
      = new Dictionary<int, pbValue>();

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Strings by integer key (a case of <see cref="pbDictionary"/>). The field number is not given by the sources.
  /// </summary>
  [ProtoContract()]
  public class pbInt32StringDictionary :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Integer keys with string values, filled in place on deserialization.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::ProtoBuf.ProtoMap()]
    public Dictionary<int, string> Items { get; }
      = new Dictionary<int, string>();

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Block statuses by integer key (a case of <see cref="pbDictionary"/>). The field number is not given by the sources.
  /// </summary>
  [ProtoContract()]
  public class pbInt32BlockStatusDictionary :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Integer keys whose values are whole block statuses.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::ProtoBuf.ProtoMap()]
    public Dictionary<int, pbBlockStatus> Items { get; }
      = new Dictionary<int, pbBlockStatus>();

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Integers by integer key (a case of <see cref="pbDictionary"/>). The field number is not given by the sources.
  /// </summary>
  [ProtoContract()]
  public class pbInt32Int32Dictionary :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Integer keys and integer values, stored on the single map field 1.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::ProtoBuf.ProtoMap()]
    public Dictionary<int, int> Items { get; }
      = new Dictionary<int, int>();

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// A pair of doubles carried by pbValue's PointValue case.
  /// </summary>
  [ProtoContract()]
  public class pbPoint :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1)]
    public double X { get; set; }

    [global::ProtoBuf.ProtoMember(2)]
    public double Y { get; set; }

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Two strings with no further structure. pbAudioEntityStatus uses lists of these for Groups,
  /// Speakers, Zones and SubZones.
  /// </summary>
  [ProtoContract()]
  public class pbStringPair :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// DefaultValue("") tells protobuf-net not to write an empty string. The "" initializer makes a
    /// missing field read back as "" rather than null.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::System.ComponentModel.DefaultValue("")]
    public string First { get; set; } = "";

    [global::ProtoBuf.ProtoMember(2)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Second { get; set; } = "";

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// A named node of status data: an Id plus a registry of values. Any value may itself contain
  /// another pbBlockStatus or a dictionary of them.
  /// </summary>
  [ProtoContract()]
  public class pbBlockStatus :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Defaults to "", which protobuf-net omits when writing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Id { get; set; } = "";

    /// <summary>
    /// Get-only and initialized, so it is never null. Registry entries are added to this same
    /// instance when a message is read.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    [global::ProtoBuf.ProtoMap()]
    public Dictionary<string, pbValue> Registry { get; }
      = new Dictionary<string, pbValue>();

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Carries only identification fields: an int Version and ten strings, each defaulting to "".
  /// Unlike pbAudioEntityStatus, it carries no block status data.
  /// </summary>
  [ProtoContract()]
  public class pbAudioRemoteEntityStatus :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1)]
    public int Version { get; set; }

    /// <summary>
    /// The string fields 2–11 all default to "", so empty identifiers are left out of the
    /// serialized message.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Id { get; set; } = "";

    [global::ProtoBuf.ProtoMember(3)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name { get; set; } = "";

    [global::ProtoBuf.ProtoMember(4)]
    [global::System.ComponentModel.DefaultValue("")]
    public string UniqueId { get; set; } = "";

    [global::ProtoBuf.ProtoMember(5)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ModelId { get; set; } = "";

    [global::ProtoBuf.ProtoMember(6)]
    [global::System.ComponentModel.DefaultValue("")]
    public string CommunicationId { get; set; } = "";

    [global::ProtoBuf.ProtoMember(7)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ProtocolId { get; set; } = "";

    [global::ProtoBuf.ProtoMember(8)]
    [global::System.ComponentModel.DefaultValue("")]
    public string LinkId { get; set; } = "";

    [global::ProtoBuf.ProtoMember(9)]
    [global::System.ComponentModel.DefaultValue("")]
    public string RemoteableEntityId { get; set; } = "";

    [global::ProtoBuf.ProtoMember(10)]
    [global::System.ComponentModel.DefaultValue("")]
    public string EntityGuid { get; set; } = "";

    [global::ProtoBuf.ProtoMember(11)]
    [global::System.ComponentModel.DefaultValue("")]
    public string EasySwapId { get; set; } = "";

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Top-level status of an audio entity. It uses field numbers 1–4 for identity, 10–12 for block
  /// statuses and 20–23 for the string-pair lists, leaving gaps between the groups.
  /// </summary>
  [ProtoContract()]
  public class pbAudioEntityStatus :
    global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension
    global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1)]
    public int Version { get; set; }

    [global::ProtoBuf.ProtoMember(2)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Id { get; set; } = "";

    [global::ProtoBuf.ProtoMember(3)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name { get; set; } = "";

    [global::ProtoBuf.ProtoMember(4)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ModelId { get; set; } = "";

    /// <summary>
    /// Has no initializer, unlike the list members, so it is null when the message omits field 10.
    /// Readers must check it before use.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10)]
    public pbBlockStatus Status { get; set; }

    /// <summary>
    /// Repeated field that protobuf-net fills in place. It is empty, not null, when the message has
    /// no entries.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11)]
    public List<pbBlockStatus> ChildrenStatus { get; }
      = new List<pbBlockStatus>();

    /// <summary>
    /// Same shape as ChildrenStatus but on field 12, so the two lists stay separate on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(12)]
    public List<pbBlockStatus> FeaturesStatus { get; }
      = new List<pbBlockStatus>();

    /// <summary>
    /// Each entry is a pbStringPair. This code does not say what First and Second hold.
    /// </summary>
    [global::ProtoBuf.ProtoMember(20)]
    public List<pbStringPair> Groups { get; }
      = new List<pbStringPair>();

    [global::ProtoBuf.ProtoMember(21)]
    public List<pbStringPair> Speakers { get; }
      = new List<pbStringPair>();

    [global::ProtoBuf.ProtoMember(22)]
    public List<pbStringPair> Zones { get; }
      = new List<pbStringPair>();

    [global::ProtoBuf.ProtoMember(23)]
    public List<pbStringPair> SubZones { get; }
      = new List<pbStringPair>();

  }
}

namespace DalroVio.Audio.Entities.Status.Proto
{
  /// <summary>
  /// Carries a location inside a status tree in addition to the message. The path is built by
  /// callers prepending one segment at a time after the exception has been created.
  /// </summary>
  public sealed class StatusConversionException : Exception
  {
    /// <summary>
    /// Example: a base message "Bad value" with segments entity, registry and gain gives "Bad value
    /// at 'entity/registry/gain'". With no segments, the base message is returned unchanged.
    /// </summary>
    public override string Message
      => m_path.Any() ? $"{base.Message} at '{Path}'" : base.Message;

    /// <summary>
    /// Returns "" when no segment has been added. Each segment appears exactly as given, so a
    /// segment containing "/" cannot be told apart from two segments.
    /// </summary>
    public string Path
      => string.Join("/", m_path);

    /// <summary>
    /// Segments run outermost-first. Because each new one is inserted at the front, the first
    /// segment added ends up last.
    /// </summary>
    readonly List<string> m_path = new List<string>();

    public StatusConversionException(string message) : base(message) {}
    public StatusConversionException(string message, Exception innerException)
      : base(message, innerException) {}

    /// <summary>
    /// Inserts at index 0. Calling it with "gain", then "registry", then "entity" yields the path
    /// entity/registry/gain. This changes the exception in place, so every holder of the instance
    /// sees the longer path.
    /// </summary>
    public void PrependPathSegment(string segment)
      => m_path.Insert(0, segment);
  }
}

/*
 * Builds Nota preset data from a Flexa component tree, using NotaMemoryMap to link memory areas
 * with component paths. GenerateClientSpareArea allocates the client-area byte buffer and fills it
 * with locking modes and passwords, the empty client spare from its component, and a zeroed hidden
 * spare. TryGetNotaValueForComponent instead returns one component's value as a typed result
 * through ConvertValue. Both paths normalise component state through getValidComponentState. The
 * class is static and keeps no state between calls, and InitAllProperties separately fills null
 * properties of an object graph.
 */
using System;
using System.Collections;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Nota.MemoryMap;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Audio.Models.Flexa;
using Project4221.Proto.NotaPreset;
using DalroVio.Entities;
using System.Linq;
using DalroVio.Audio.Common.Extensions;

namespace DalroVio.Audio.Models.Flexa.Nota.Helpers
{
    public static class ProtobufHelper
    {
        /// <summary>
        /// Gives up silently if the area has no component key or the Flexa has no component at that
        /// path. Otherwise the bytes land at the area's address minus targetStartAddress; e.g. an
        /// area at 112 in a buffer starting at 100 is written from index 12.
        /// </summary>
        private static void getAndWriteMemoryAreaInArray(Flexa flexa, byte[] target, uint targetStartAddress, MemoryAreaDetailed area)
        {
            string componentPath = NotaMemoryMap.Map.ToArmoniaKey(area);

            if (componentPath == null)
            {
                return;
            }

            IComponent component = flexa.GetComponentFromPath(componentPath);

            if (component == null)
            {
                return;
            }

            var value = getValidComponentState(component);

            byte[] areaData = area.GetBytes(value);

            writeBytesInArray(target, area.StartAddress - targetStartAddress, areaData, 0, area.Size);
        }

        /// <summary>
        /// Decoding comes first, so encodable components yield their decoded value. A signal source
        /// is reduced to its AbsoluteId. A component editing a signal source has its value replaced
        /// by the edited source's AbsoluteId, or -1 when nothing is being edited.
        /// </summary>
        private static object getValidComponentState(IComponent component)
        {
            object o;
            if (component is IEncodableComponent encodableComponent)
            {
                o = encodableComponent.DecodeValue(component.State);
            }
            else
            {
                o = component.State;
            }

            if (o is ISignalSource signalSource)
            {
                o = signalSource.AbsoluteId;
            }
            else
            {
                if (component is IEditableComponent<ISignalSource> editablesignalSourceComponent)
                {
                    o = editablesignalSourceComponent.EditableState?.AbsoluteId ?? -1;
                }
                
            }

            return o;
        }

        /// <summary>
        /// Copies source[i] to target[targetStartPosition + i] for i from sourceStartIndex up to
        /// sourceCount, exclusive. Every call here passes 0, so it copies the first sourceCount
        /// bytes. An index outside either array throws IndexOutOfRangeException.
        /// </summary>
        private static void writeBytesInArray(byte[] target, uint targetStartPosition, byte[] source, uint sourceStartIndex, uint sourceCount)
        {
            for (uint i = sourceStartIndex; i < sourceCount; i++)
            {
                uint start = i + targetStartPosition;
                target[start] = source[i];
            }
        }

        /// <summary>
        /// Works in two stages: the area's data type decides the intermediate value, then toType
        /// decides the conversion. Exceptions from parsing or Convert are not caught.
        /// </summary>
        public static object ConvertValue(object value, Type toType, MemoryAreaDetailed area)
        {
            object fromValue;
            switch (area.DataType)
            {
                case MemoryAreaDetailed.Types.String:
                case MemoryAreaDetailed.Types.PillarboxText:
                    // Text areas become UTF-8 bytes, so a uint[] target gets one element per byte.
                    fromValue = DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.ValueBytesExtensions.GetBytes(value, System.Text.Encoding.UTF8);
                    break;
                case MemoryAreaDetailed.Types.MACAddress:
                   // Expects decimal numbers separated by spaces and keeps at most area.Size
                   // bytes; e.g. "10 20 30" with Size 2 gives bytes 10 and 20. The Take is
                   // deferred, so the parsing happens only when the uint[] conversion enumerates
                   // it.
                   fromValue = value.ToString().Split(' ').Select(c => Convert.ToByte(int.Parse(c))).Take((int)area.Size); 
                    break;
                case MemoryAreaDetailed.Types.SInt8:
                case MemoryAreaDetailed.Types.UInt8:
                case MemoryAreaDetailed.Types.SInt16:
                case MemoryAreaDetailed.Types.UInt16:
                case MemoryAreaDetailed.Types.SInt32:
                case MemoryAreaDetailed.Types.UInt32:
                case MemoryAreaDetailed.Types.SInt64:
                case MemoryAreaDetailed.Types.UInt64:
                case MemoryAreaDetailed.Types.Int8Percent:
                case MemoryAreaDetailed.Types.Bool:
                case MemoryAreaDetailed.Types.Float:
                case MemoryAreaDetailed.Types.Double:
                case MemoryAreaDetailed.Types.DSPIndex:
                    fromValue = value;
                    break;
                default:
                    // Any area type not listed is rejected before a target type is considered.
                    throw new ArgumentOutOfRangeException();
            }

            if (toType == typeof (uint[]))
            {
                return ((IEnumerable) fromValue).Select<uint>(Convert.ToUInt32).ToArray();
            }

            if (toType == typeof (uint))
            {
                return Convert.ToUInt32(fromValue);
            }

            if (toType == typeof (int))
            {
                return Convert.ToInt32(fromValue);
            }
            if (toType == typeof (short))
            {
                return Convert.ToInt16(fromValue);
            }

            if (toType == typeof (ushort))
            {
                return Convert.ToUInt16(fromValue);
            }

            if (toType == typeof (float))
            {
                return Convert.ToSingle(fromValue);
            }

            if (toType == typeof (double))
            {
                return Convert.ToDouble(fromValue);
            }

            if (toType == typeof (string))
            {
                return fromValue.ToString();
            }

            if (toType == typeof (sbyte))
            {
                return Convert.ToSByte(fromValue);
            }

            if (toType == typeof (byte))
            {
                return Convert.ToByte(fromValue);
            }

            if (toType == typeof (bool))
            {
                return Convert.ToBoolean(fromValue);
            }

            if (toType == typeof (DanteRoutingType))
            {
                // Unboxing to int needs a boxed int; any other boxed type throws
                // InvalidCastException.
                return (DanteRoutingType) (int) (fromValue);
            }


            throw new NotSupportedException($"Type {toType} not supported"); 
        }

        /// <summary>
        /// Replaces preset.clientArea.data with a fresh zeroed buffer the size of the client area.
        /// Every write offset is an area's address minus the client area's start address.
        /// </summary>
        public static void GenerateClientSpareArea(Flexa flexa, NonVolatileParameters preset)
        {
            preset.clientArea.data = new byte[NotaMemoryMap.Map.ClientArea.Size];
            uint clientAreaStartAddress = NotaMemoryMap.Map.ClientArea.StartAddress;
            var lockingAreas = NotaMemoryMap.GetLockingAreas();

            foreach (var lockingArea in lockingAreas)
            {
                // Picks the first locking-capable block whose block path matches the area's
                // LockingId. When there is none, the mode and password bytes stay zero.
                var lockingBlock = flexa.FindBlocks(x => x is ISupportLockProcessArea && x.GetBlockPath() == lockingArea.LockingId).FirstOrDefault() as ISupportLockProcessArea;

                if (lockingBlock != null)
                {
                    byte[] lockingPassword = lockingArea.Password.GetBytes(lockingBlock.GetValidCode());
                    byte[] raw_m_LockingMode = lockingArea.Mode.GetBytes(lockingBlock.LockingState.EditableLocking);

                    writeBytesInArray(preset.clientArea.data, lockingArea.Mode.StartAddress - clientAreaStartAddress, raw_m_LockingMode, 0, lockingArea.Mode.Size);
                    writeBytesInArray(preset.clientArea.data, lockingArea.Password.StartAddress - clientAreaStartAddress, lockingPassword, 0, lockingArea.Password.Size);
                }
            }

            getAndWriteMemoryAreaInArray(flexa, preset.clientArea.data, clientAreaStartAddress, NotaMemoryMap.Map.ClientArea.ClientSpare.EmptyClientSpare.EmptyClientSpare);
            // The hidden spare is written last with a new zero array, so it ends up zero whatever
            // earlier writes put there.
            writeBytesInArray(preset.clientArea.data, NotaMemoryMap.Map.ClientArea.HiddenClientSpare.StartAddress - clientAreaStartAddress, new byte[NotaMemoryMap.Map.ClientArea.HiddenClientSpare.Size], 0, NotaMemoryMap.Map.ClientArea.HiddenClientSpare.Size);
        }

        /// <summary>
        /// Uses only public writable properties and returns the same object so calls can be
        /// chained.
        /// </summary>
        public static T InitAllProperties<T>(T obj)
        {
            var properties = obj.GetType().GetProperties().Where(x => x.CanWrite);

            foreach (var property in properties)
            {
                var type = property.PropertyType;

                object value;

                // Null strings are set to empty; strings that already have a value are kept.
                if (type == typeof (string) && property.GetValue(obj) == null)
                {
                    // Only a null string gets replaced; strings that already hold a value fall
                    // into the skip branch below.
                    value = string.Empty;
                }
                else if (type.IsArray || property.GetValue(obj) != null)
                {
                    // Arrays and non-null values are left as they are. Value-type properties never
                    // read as null, so they always land here.
                    continue;
                }
                else
                {
                    // Needs a public parameterless constructor on the property type, or Activator
                    // throws.
                    value = Activator.CreateInstance(type);
                }

                // recursive:
                InitAllProperties(value);

                property.SetValue(obj, value);
            }

            return obj;
        }

        /// <summary>
        /// Returns false with default(T) when the path has no Nota memory area or no component.
        /// When it does return a value, T must be a type ConvertValue supports, or the
        /// NotSupportedException propagates.
        /// </summary>
        public static bool TryGetNotaValueForComponent<T>(this Flexa flexa, string flexaBlockId, out T value)
        {
            MemoryAreaDetailed memoryArea = NotaMemoryMap.Map.ToMemoryArea(flexaBlockId);


            if (memoryArea == null)
            {
                value = default(T);
                return false;
            }

            IComponent component = flexa.GetComponentFromPath(flexaBlockId);

            if (component == null)
            {
                value = default(T);
                return false;
            }

            var rawValue = getValidComponentState(component);

            // The cast succeeds because ConvertValue returns exactly typeof(T) for every type it
            // supports.
            value = (T) ConvertValue(rawValue, typeof (T), memoryArea);

            return true;
        }
    }
}

/*
 * Moves values between a Flexa component model and the word arrays of a Mezzo preset, using
 * MezzoMemoryMap.Map to pair memory areas with component paths. GenerateClientSpareArea allocates
 * the preset's client spare array, writes locking mode and password bytes for each locking area
 * that has a matching block, then copies three more areas through getAndWriteMemoryAreaInArray.
 * TryGetMezzoValueForComponent reads the other way: it normalizes a component's state with
 * getValidComponentState and coerces it with ConvertValue. InitAllProperties fills null writable
 * properties of an object graph by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using static DalroVio.Mathematics.ConversionHelper;
using Project4221.Proto.MezzoPreset;

namespace DalroVio.Audio.Models.Flexa.Mezzo.Helpers;

public static class ProtobufHelper
{
    /// <summary>
    /// Returns without writing when the area has no component path or the path has no component.
    /// The offset is relative to the target array's start address, so an area at 0x110 with size 4
    /// written into an array starting at 0x100 fills elements 16 to 19.
    /// </summary>
    private static void getAndWriteMemoryAreaInArray(Flexa flexa, uint[] target, uint targetStartAddress,
        MemoryAreaDetailed area)
    {
        string? id = MezzoMemoryMap.Map.ToArmoniaKey(area);
        if (id is null) return;

        IComponent? component = flexa.GetComponentFromPath(id);
        if (component is null) return;

        object? validComponentState = getValidComponentState(component);

        byte[] componentBytes = area.GetBytes(validComponentState);

        writeBytesInArray(target, area.StartAddress - targetStartAddress, componentBytes, 0, area.Size);
    }

    /// <summary>
    /// Encodable components are decoded first. A signal source becomes its AbsoluteId, and an
    /// editable signal source component with no editable state yields -1.
    /// </summary>
    private static object? getValidComponentState(IComponent component)
    {
        object? value;
        if (component is IEncodableComponent encodableComponent)
            value = encodableComponent.DecodeValue(component.State);
        else value = component.State;

        if (value is ISignalSource type)
            value = type.AbsoluteId;
        else if (component is IEditableComponent<ISignalSource> component1)
            value = component1.EditableState?.AbsoluteId ?? -1;

        return value;
    }

    /// <summary>
    /// Each byte takes one uint element. The loop bound is an absolute source index, so with
    /// sourceStartIndex 0 exactly sourceCount bytes are copied. The source must hold that many
    /// bytes, and the target must reach targetStartPosition + sourceCount.
    /// </summary>
    private static void writeBytesInArray(uint[] target, uint targetStartPosition, byte[] source, uint sourceStartIndex,
        uint sourceCount)
    {
        for (uint c = sourceStartIndex; c < sourceCount; c++)
        {
            uint madd = c + targetStartPosition;
            target[madd] = source[c];
        }
    }

    /// <summary>
    /// Text area types become UTF-8 bytes. For the StringWithSpaceByte type, space-separated
    /// decimal tokens become bytes, so "1 2 3" with an area size of 2 gives bytes 1 and 2. Every
    /// other listed type passes through unchanged before the final Convert call picks the target
    /// type.
    /// </summary>
    public static object? ConvertValue(object value, Type toType, MemoryAreaDetailed area)
    {
        object newValue;
        switch (area.DataType)
        {
            case MemoryAreaDetailed.Types.UnicodeUtf8:
            case MemoryAreaDetailed.Types.AsciiUtf8:
                newValue = value.GetBytes(Encoding.UTF8);
                break;
            case MemoryAreaDetailed.Types.StringWithSpaceByte:
                // int.Parse throws on any token that is not a number, including the empty token
                // produced by doubled spaces.
                newValue = value.ToString().Split(' ').Select((c) => Convert.ToByte(int.Parse(c)))
                    .Take((int)area.Size);
                break;
            case MemoryAreaDetailed.Types.None:
            case MemoryAreaDetailed.Types.Bool:
            case MemoryAreaDetailed.Types.Char:
            case MemoryAreaDetailed.Types.UChar:
            case MemoryAreaDetailed.Types.Short:
            case MemoryAreaDetailed.Types.UShort:
            case MemoryAreaDetailed.Types.Int:
            case MemoryAreaDetailed.Types.UInt:
            case MemoryAreaDetailed.Types.Long:
            case MemoryAreaDetailed.Types.ULong:
            case MemoryAreaDetailed.Types.Float:
            case MemoryAreaDetailed.Types.Double:
            case MemoryAreaDetailed.Types.Enum:
            case MemoryAreaDetailed.Types.Binary:
                newValue = value;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Requires newValue to be a sequence; each element is converted with Convert.ToUInt32.
        if (toType == typeof(uint[])) return ((IEnumerable)newValue).Select<uint>(Convert.ToUInt32).ToArray();
        if (toType == typeof(uint)) return Convert.ToUInt32(newValue);
        if (toType == typeof(int)) return Convert.ToInt32(newValue);
        if (toType == typeof(short)) return Convert.ToInt16(newValue);
        if (toType == typeof(ushort)) return Convert.ToUInt16(newValue);
        if (toType == typeof(float)) return Convert.ToSingle(newValue);
        if (toType == typeof(double)) return Convert.ToDouble(newValue);
        if (toType == typeof(string)) return newValue.ToString();
        if (toType == typeof(sbyte)) return Convert.ToSByte(newValue);
        if (toType == typeof(byte)) return Convert.ToByte(newValue);
        if (toType == typeof(bool)) return Convert.ToBoolean(newValue);

        throw new NotSupportedException($"Type {toType} not supported");
    }

    /// <summary>
    /// Assigning a new array replaces any client spare data already in the preset and starts every
    /// element at zero.
    /// </summary>
    public static void GenerateClientSpareArea(Flexa flexa, Project4221.Proto.MezzoPreset.Preset preset)
    {
        uint startClientSpare = MezzoMemoryMap.Map.Info.ReadWriteClientArea.ClientSpare.StartAddress;
        preset.data.info.clientArea.clientSpare =
            new uint[MezzoMemoryMap.Map.Info.ReadWriteClientArea.ClientSpare.Size];
        foreach (BaseLockingArea lockingArea in MezzoMemoryMap.GetLockingAreas())
        {
            // Takes the first block that implements ISupportLockProcessArea and whose path equals
            // the locking id. Locking areas with no such block are skipped and stay zero.
            ISupportLockProcessArea? component =
                (ISupportLockProcessArea?)flexa.FindBlocks(x =>
                        x is ISupportLockProcessArea && x.GetBlockPath() == lockingArea.LockingId)
                    .FirstOrDefault();
            if (component is not null)
            {
                // Addresses are made relative to the client spare start before writing, so both
                // fields land at their offsets inside the array.
                byte[] password = lockingArea.Password.GetBytes(component.GetValidCode());
                byte[] mode = lockingArea.Mode.GetBytes(component.LockingState.EditableLocking);
                writeBytesInArray(preset.data.info.clientArea.clientSpare,
                    lockingArea.Mode.StartAddress - startClientSpare, mode, 0, lockingArea.Mode.Size);

                writeBytesInArray(preset.data.info.clientArea.clientSpare,
                    lockingArea.Password.StartAddress - startClientSpare, password, 0, lockingArea.Password.Size);
            }
        }

        // These writes run after the locking loop, so they take effect last wherever their ranges
        // share elements with the locking fields.
        getAndWriteMemoryAreaInArray(flexa, preset.data.info.clientArea.clientSpare, startClientSpare,
            MezzoMemoryMap.Map.Info.ReadWriteClientArea.ClientSpare.LineOutputConfig.ConnectedAmplifierGain);
        getAndWriteMemoryAreaInArray(flexa, preset.data.info.clientArea.clientSpare, startClientSpare,
            MezzoMemoryMap.Map.Info.ReadWriteClientArea.ClientSpare.LineOutputConfig.LineOutMode);
        getAndWriteMemoryAreaInArray(flexa, preset.data.info.clientArea.clientSpare, startClientSpare,
            MezzoMemoryMap.Map.Info.ReadWriteClientArea.ClientSpare.EmptyClientSpare.EmptyClientSpare);
    }


    /// <summary>
    /// Arrays and properties that already hold a value are left alone. A null string becomes empty,
    /// and any other null property gets an instance from Activator.CreateInstance, which needs a
    /// parameterless constructor.
    /// </summary>
    public static T InitAllProperties<T>(T obj)
    {
        foreach (PropertyInfo propertyInfo in obj!.GetType().GetProperties().Where(x => x.CanWrite))
        {
            Type? type = propertyInfo.PropertyType;
            object? value;
            // Null strings are set to empty; strings that already hold a value are kept.
            if (type == typeof(string) && propertyInfo.GetValue(obj) is null)
            {
                value = string.Empty;
            }
            else if (type.IsArray || propertyInfo.GetValue(obj) is not null)
            {
                continue;
            }
            else
            {
                value = Activator.CreateInstance(type);
            }

            // Recursing before the assignment fills the new object's own null properties first, so
            // nested objects are complete when attached. Existing objects are never visited.
            InitAllProperties(value);

            propertyInfo.SetValue(obj, value);
        }

        return obj;
    }

    /// <summary>
    /// Returns false with a default value when the path maps to no memory area or to no component.
    /// Otherwise the normalized state is converted to T through the area's data type.
    /// </summary>
    public static bool TryGetMezzoValueForComponent<T>(this Flexa flexa, string flexaBlockId, out T value)
    {
        MemoryAreaDetailed? area = MezzoMemoryMap.Map.ToMemoryArea(flexaBlockId);
        if (area is null)
        {
            value = default;
            return false;
        }

        IComponent? component = flexa.GetComponentFromPath(flexaBlockId);
        if (component is null)
        {
            value = default;
            return false;
        }

        object? validState = getValidComponentState(component);


        value = (T)ConvertValue(validState, typeof(T), area);
        return true;
    }
}

/*
 * Writes a text file listing the editable settings of a Flexa. Each line holds three quoted,
 * semicolon-separated fields: the lowercased component path, the value, and a type tag. Each
 * candidate component from GetPteFileValidComponents that is not restricted is read through its
 * decoded state if it is encodable, or its raw state otherwise. The value's runtime type then
 * decides the tag and how the value is formatted, and any unmatched value drops that component. An
 * exception is logged and gives false, and a file started before the failure stays partly written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DalroVio.Extensions;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa.Helpers
{
    public static class PTEFileHelper
    {
        /// <summary>
        /// File.CreateText creates the output file or empties an existing one, so earlier content
        /// is always replaced.
        /// </summary>
        public static bool ExportPteSetValuesFile(this Flexa flexa, string output)
        {
            try
            {
                using (var sw = File.CreateText(output))
                {
                    foreach (var c in flexa.GetPteFileValidComponents().Where(x => !x.IsRestricted()))
                    {
                        var path = c.GetComponentPath();

                        object value = c is IEncodableEditableComponent encodable ? encodable.DecodedEditableState : c.RawEditableState;

                        flexaKeyValueType kvt;
                        // Type patterns are tried in order and the first match wins; a value of
                        // another type, such as byte or decimal, reaches default and its component
                        // is left out of the file.
                        switch (value)
                        {
                            case int:
                            case short:
                            case long:
                                kvt = flexaKeyValueType.Int;
                                break;
                            case uint:
                            case ushort:
                            case ulong:
                                kvt = flexaKeyValueType.UInt;
                                break;
                            case double:
                            case float:
                                kvt = flexaKeyValueType.Double;
                                // Invariant formatting keeps "." as the decimal separator, so 1.5
                                // is written as 1.5 even under a comma-decimal culture.
                                value = Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                                break;
                            case bool:
                                kvt = flexaKeyValueType.Boolean;
                                break;
                            case string:
                                kvt = flexaKeyValueType.String;
                                break;
                            case ISignalSource x:
                                // A signal source is written as its AbsoluteId number, not as an
                                // object.
                                value = x.AbsoluteId;
                                kvt = flexaKeyValueType.Int;
                                break;
                            case System.Enum x:
                                // An enum is written as its numeric value narrowed to int, tagged
                                // Int like other integers.
                                value = (int)x.ConvertTo<long>();
                                kvt = flexaKeyValueType.Int;
                                break;

                            case IEnumerable<double> x:
                                kvt = flexaKeyValueType.DoubleArray;
                                // Example: {1.5, -2} becomes "1.5 -2", one space between items.
                                value = string.Join(' ', x.Select(x => x.ToString(CultureInfo.InvariantCulture)));
                                break;
                            // Among null values, only an editable signal-source component with no
                            // source assigned still gets a line.
                            case null:
                                // either restricted or to be ignored component type.
                                if (c is not IEditableComponent<ISignalSource>)
                                    continue;

                                value = -1;//Currently it will set it to disabled.
                                kvt = flexaKeyValueType.Int;
                                break;
                            default:
                                continue;
                        }

                        // Example line: "main/gain";"1.5";"Double". The tag is the enum member
                        // name, so the file reader depends on these names.
                        sw.WriteLine($"\"{path.ToLowerInvariant()}\";\"{value}\";\"{kvt}\"");

                    }
                    // Returning inside the using disposes the writer, which flushes everything to
                    // disk before true is seen.
                    return true;
                }
            }
            catch (Exception e)
            {
                e.LogAsError();
                return false;
            }
        }

        /// <summary>
        /// Member names are written verbatim as the third field, so renaming one changes the file
        /// format.
        /// </summary>
        private enum flexaKeyValueType { Undefined, String, Int, UInt, Double, Boolean, DoubleArray }

    }
}

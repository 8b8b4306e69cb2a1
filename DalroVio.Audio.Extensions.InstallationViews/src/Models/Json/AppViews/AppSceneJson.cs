/*
 * Scene entry that adds an index to the base control. The base-typed IsEqual casts its argument,
 * so a null or non-scene argument is unequal; otherwise it compares Index, Id and Name.
 */
using System;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.AppViews
{
    public class AppSceneJson : AppControlJson, DalroVio.Interfaces.IValuesEquatable<AppSceneJson>
    {
        public uint Index { get; set; }

        public override bool IsEqual(AppControlJson other)
        {
            return IsEqual(other as AppSceneJson);
        }

        public bool IsEqual(AppSceneJson other)
        {
            return other != null
                   && other.Index == Index
                   && base.IsEqual(other);
        }
    }
}

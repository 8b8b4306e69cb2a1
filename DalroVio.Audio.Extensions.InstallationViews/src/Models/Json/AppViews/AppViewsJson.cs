/*
 * Top-level app views document: a list of views plus a hash marked to be left out of hashing.
 * Equality compares only the view lists, so records that differ only in Hash count as equal.
 */
using System.Collections.Generic;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using DalroVio.Interfaces;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.AppViews
{
    public class AppViewsJson : IValuesEquatable<AppViewsJson>
    {
        public List<AppViewJson> AppViews { get; set; }
        [IgnoreInHash]
        public string Hash { get; set; }

        public bool IsEqual(AppViewsJson other)
        {
            return AppViews.IsEqual(other.AppViews);
        }
    }
}

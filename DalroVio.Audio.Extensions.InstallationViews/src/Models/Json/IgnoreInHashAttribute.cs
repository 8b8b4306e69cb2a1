using System;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json
{
    /// <summary>
    /// Marks a JSON property as live state that is left out when the view hash is calculated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class IgnoreInHashAttribute : Attribute
    {
    }
}

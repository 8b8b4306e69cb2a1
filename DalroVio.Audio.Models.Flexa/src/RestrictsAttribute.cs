using System;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Marks the property that tells whether a block is restricted by another block or feature.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RestrictsAttribute : Attribute
    {
    }
}

using System;

namespace DalroVio.Audio.Models.Flexa.Attributes
{
    /// <summary>
    /// Marks a component whose value is tied to another block of the device: the block type named
    /// here sets it as well.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class LinkedByBlockAttribute : Attribute
    {
        public LinkedByBlockAttribute(Type blockType)
        {
            BlockType = blockType;
        }

        /// <summary>
        /// The type of the block that also sets the marked component.
        /// </summary>
        public Type BlockType { get; }
    }
}

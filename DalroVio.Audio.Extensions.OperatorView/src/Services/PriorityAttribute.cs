/*
 * Marks an interface with an integer priority that is fixed when the attribute is constructed.
 */
using System;
using System.ComponentModel;

namespace DalroVio.Audio.Extensions.OperatorView.Services
{
    [AttributeUsage(AttributeTargets.Interface)][ImmutableObject(true)]
    public sealed class PriorityAttribute : Attribute
    {
        public int Priority { get; private set; }

        public PriorityAttribute(int priority)
        {
            Priority = priority;
        }
    }
}

using System;

namespace DalroVio.Audio.Protocols.Adau
{
    /// <summary>
    /// Marks a protocol handler method that turns an Adau reply into operations, with the reply it
    /// handles.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class AdauOperationHandlerAttribute : Attribute
    {
        public AdauMessageCommand Command { get; }

        public AdauOperationHandlerAttribute(AdauMessageCommand command)
        {
            Command = command;
        }
    }
}

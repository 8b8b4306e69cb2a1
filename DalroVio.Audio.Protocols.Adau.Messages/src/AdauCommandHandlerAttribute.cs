using System;
using DalroVio.Network.Loggers;

namespace DalroVio.Audio.Protocols.Adau
{
    /// <summary>
    /// Marks a protocol handler method that turns a command into Adau requests, with the logged
    /// command it handles.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class AdauCommandHandlerAttribute : Attribute
    {
        public AdauLogCommand Command { get; }

        public AdauCommandHandlerAttribute(AdauLogCommand command)
        {
            Command = command;
        }
    }
}

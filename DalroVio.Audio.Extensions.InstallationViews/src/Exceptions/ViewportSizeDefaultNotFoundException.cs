/*
 * Exception that carries, when the second constructor is used, the ViewportDevice that was
 * involved.
 */
using System;
using DalroVio.Audio.Extensions.InstallationViews.Enums;

namespace DalroVio.Audio.Extensions.InstallationViews.Exceptions
{
    public class ViewportSizeDefaultNotFoundException : Exception
    {
        /// <summary>
        /// Set only by the second constructor. With the first it keeps the enum's default value.
        /// </summary>
        public ViewportDevice Device { get; private set; }

        public ViewportSizeDefaultNotFoundException(string message) : base(message)
        {
        }

        public ViewportSizeDefaultNotFoundException(string message, ViewportDevice device) : base(message) =>
            Device = device;
    }
}

/*
 * Static helpers that describe where an event comes from: a name, a source type and optional
 * details. Each is taken from an interface the target may implement, with a fixed fallback when it
 * does not.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using DalroVio.Audio;
using DalroVio.Events.Enums;
using DalroVio.Interfaces;

namespace DalroVio.Events.Helper
{
    public static class Helper
    {
        #region Methods

        /// <summary>
        /// Returns the entry assembly's product name, or its
        /// name if the product name could not be exctracted. If nothing
        /// works, the name of the assembly file is returned.
        /// </summary>
        private static String getExecutingAssemblyProductName()
        {
            Assembly oAssembly;

            // GetEntryAssembly may return null or throw; both cases fall back to the literal
            // Application.
            try
            {
                oAssembly = Assembly.GetEntryAssembly();
            }
            catch
            {
                oAssembly = null;
            }

            if (oAssembly == null)
            {
                return "Application";
            }

            // Falls back from the file's product name to the assembly's simple name to the file
            // name; the value is recomputed on every call.
            return FileVersionInfo.GetVersionInfo(oAssembly.Location).ProductName ??
                oAssembly.GetName().Name ?? Path.GetFileName(oAssembly.Location);
        }

        /// <summary>
        /// Extracts the event source from an object. If it implements
        /// <see cref="IProvideName"/>, the name is returned, otherwise the
        /// product name of the running application is returned.
        /// </summary>
        public static String FormatEventSource(object target)
        {
            // A null target is not an IProvideName, so it also gets the application product name.
            IProvideName provider = target as IProvideName;

            if (provider != null)
            {
                return provider.Name;
            }

            return getExecutingAssemblyProductName();
        }

        /// <summary>
        /// Extracts the event source type from an object. If it implements
        /// <see cref="IProvideEventSourceType"/>, the type is returned, otherwise
        /// <see cref="EventType.Software"/> is returned.
        /// </summary>
        public static EventType FormatEventSourceType(object target)
        {
            // Null or non-implementing targets yield EventType.Software.
            Interfaces.IProvideEventSourceType provider = target as Interfaces.IProvideEventSourceType;

            if (provider != null)
            {
                return provider.EventType;
            }
            return EventType.Software;
        }

        /// <summary>
        /// Extracts the event extra infor from an object. If it implements
        /// <see cref="IDetailedEventSource"/>, the source details is returned, otherwise
        /// string.empty is returned.
        /// </summary>
        public static string FormatEventSourceDetails(object target)
        {
            // Null or non-implementing targets yield an empty string.
            IDetailedEventSource provider = target as IDetailedEventSource;

            if (provider != null)
            {
                return provider.GetEventSourceDetails();
            }
            return string.Empty;
        }
        #endregion
    }
}

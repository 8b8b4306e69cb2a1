using System;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Plugins;
using DalroVio.Entities.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Windows.InstanceAware;

namespace Armonia.Common
{
    /// <summary>
    /// Defines a specialized application managing audio systems of the Armonia Universe
    /// </summary>
    public abstract class AudioSuiteApplication : InstanceAwareApplication, IAudioPluginHost, IEntityModelPluginHost,
        IProtocolHandlerPluginHost, IEntitySystemProvider<AudioSystem>
    {
        /// <summary>
        /// Gets the current application
        /// </summary>
        public static new AudioSuiteApplication Current => (AudioSuiteApplication)System.Windows.Application.Current;
        
        /// <summary>
        /// Provides the version of the application
        /// </summary>
        public abstract Version Version { get; }

        /// <summary>
        /// Provides the friendly name of the application
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Provided the friendly name of the just build revision
        /// </summary>
        public string Revision => Version.Revision.ToString();

        /// <summary>
        /// Provided the friendly name of the just builded version
        /// </summary>
        public virtual string FullVersion => $"{Version.Major}.{Version.Minor}.{Version.Build}";

        /// <summary>
        /// Provides the friendly name of the application
        /// </summary>
        public string FullName => $"{Name} {FullVersion} by {Company}";

        /// <summary>
        /// Provides the name of the company
        /// </summary>
        public abstract string Company { get; }

        /// <summary>
        /// Provides the audio system of the application
        /// </summary>
        public abstract AudioSystem AudioSystem { get; }

        /// <summary>
        /// Provides the log writers the plugins write their messages to
        /// </summary>
        public abstract ILogWriterManager LogManager { get; }

        /// <summary>
        /// Provides the base path of the application
        /// </summary>
        public abstract string BasePath { get; }

        /// <summary>
        /// Provides the path in which plugins are located
        /// </summary>
        public abstract string PluginsDirectory { get; }
        
        /// <summary>
        /// Provides the file description of the application
        /// </summary>
        public virtual string Description => string.Empty;

        /// <summary>
        /// Provides the copyright of the application
        /// </summary>
        public virtual string Copyright => string.Empty;

        /// <summary>
        /// Provides the trademarks of the application
        /// </summary>
        public virtual string Trademarks => string.Empty;

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected AudioSuiteApplication(uint serviceHostPort) : base(serviceHostPort)
        {
        }

        /// <summary>
        /// The explicit interface members below route every plugin-host service through the one
        /// AudioSystem instance. If AudioSystem is null, each of them throws
        /// NullReferenceException.
        /// </summary>
        EntityModelManager IEntityModelPluginHost.ModelManager => AudioSystem.ModelManager;

        /// <summary>
        /// Goes through the communication manager, so that must also be set before plugins ask for
        /// protocols.
        /// </summary>
        ProtocolManager IProtocolHandlerPluginHost.ProtocolManager => AudioSystem.CommunicationManager.ProtocolManager;

        /// <summary>
        /// The untyped and typed EntitySystem both return the same object.
        /// </summary>
        BaseEntitySystem IEntitySystemProvider.EntitySystem => AudioSystem;

        AudioSystem IEntitySystemProvider<AudioSystem>.EntitySystem => AudioSystem;
    }
}

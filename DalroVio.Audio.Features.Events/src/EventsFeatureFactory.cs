/*
 * Supplies the single shared factory that builds EventsFeature objects, and it only extends
 * AudioSystem items. It returns a fixed name and reads the plugin Guid and description from the
 * PluginInformationAttribute on EventsFeaturePlugin. It also holds the file names for the event
 * log and notification settings. _SignalSave raises the internal parameterless _Shutdown event for
 * whatever handlers have subscribed.
 */
using System;
using DalroVio.Extensions;
using DalroVio.Audio;
using DalroVio.Audio.Entities.Features;

namespace DalroVio.Audio.Features.Events
{
    public class EventsFeatureFactory : FeatureFactory
    {
		/// <summary> EventsFeatureFactory singleton instance. </summary>
        public static EventsFeatureFactory Instance
        {
            get
            {
				return Instancer._Instance;
            }
        }

		#region Internals

        internal event SignalShutdownEventHandler _Shutdown;
		
		internal delegate void SignalShutdownEventHandler();

		/// <summary>
		/// Holds the one instance that Instance returns. Because the constructor is internal, code
		/// outside this assembly cannot make another.
		/// </summary>
		private static class Instancer
		{
		   internal static readonly EventsFeatureFactory _Instance = new EventsFeatureFactory();
		}

		#endregion

		/// <summary>
		/// Creates a new EventsFeatureFactory instance; use <see cref="Instance"/> property instead.
		/// </summary>
		internal EventsFeatureFactory() : base(new Guid("FD3FF6C7-7F8A-4807-BF0A-56CF721EC66F"))
		{
		}
       
        public override bool CanExtend(IFeatureable item)
        {
            return item is Windows.AudioSystem;
        }

        
		public string EventLogPath 
		{
 			get { return m_EventLogPath; }
			internal set { m_EventLogPath = value; }
		}
		
		public string NotificationSettingsPath 
		{
 			get { return m_NotificationSettingsPath; }
			internal set { m_NotificationSettingsPath = value; }
		}
		
		
		
        public override string Name
        {
            get { return "Events"; }
        }

        public override Guid PluginGuid
        {
			get { return typeof(EventsFeaturePlugin).GetAttributeValue<Plugins.PluginInformationAttribute,Guid>(attribute => attribute.Guid); }
		}

        public override string Description
        {
			get { return typeof(EventsFeaturePlugin).GetAttributeValue<Plugins.PluginInformationAttribute,string>(attribute => attribute.Description); }
		}
		
		/// <summary>
		/// Default relative file names; the internal setters can replace them.
		/// </summary>
		private string m_EventLogPath = @"EventsRegister.xaml" ;
		private string m_NotificationSettingsPath = @"EventsSettings.xaml" ;
		
		
        /// <summary>
        /// Every call returns a new EventsFeature bound to this factory; the item argument is not
        /// used.
        /// </summary>
        protected override Feature GenerateFeature(IFeatureable item)
        {
            return new EventsFeature(this);
        }

		internal void _SignalSave()
		{
			// Copying the delegate to a local means an unsubscribe between the null check and the
			// call cannot turn it into a null invocation.
			var handler = this._Shutdown;
			if (handler != null)
				handler();
		}
    }
}

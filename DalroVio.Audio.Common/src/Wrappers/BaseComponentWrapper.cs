/*
 * Wraps remote components as bindable objects that raise property-change notifications.
 * BaseEditableComponentWrapper<T> keeps one editable component, reads and writes Value through
 * either its multi view or its plain state, and raises a Value change only when the property it
 * reads changes. The delay, gain and shading wrappers fix T to double and add an optional overall
 * provider. LineMutesComponentsWrapper owns a main mute and a list of output mutes: each
 * LineMuteWrapper calls back into its parent on a value change so AllOutputMuted is recomputed. On
 * disposal the wrappers drop their references, and the editable wrapper also detaches its handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using IProvideOverallMute = DalroVio.Audio.Common.Interfaces.IProvideOverallMute;

namespace DalroVio.Audio.Common.Wrappers
{
    /// <summary>
    /// Exposes a remote editable component's state as Value; when the component is also a multi
    /// component, its BaseEditableState is used instead of EditableState.
    /// </summary>
    public class BaseEditableComponentWrapper<T> : BaseSelectableComponentWrapper 
     {
        #region Public properties

        /// <summary>
        /// Set once in the constructor and cleared to null on disposal, after which Value reads
        /// default(T) and writes are dropped.
        /// </summary>
        public IEditableComponent<T> Component { get; private set; }

        /// <summary>
        /// Holds the same object as Component when it also implements the multi interface,
        /// otherwise null. It decides both which state Value uses and which property name counts as
        /// a Value change.
        /// </summary>
        public IEditableMultiComponent<T> MultiComponent { get; private set; }
        
        public T Value
        {
            get
            {
                // Locals guard against the properties being set to null by disposal between the
                // check and the use.
                var multi = MultiComponent;
                if (multi != null)
                    return MultiComponent.BaseEditableState;
                var component = Component;
                return component != null ? component.EditableState : default(T);
            }
            set
            {
                var multi = MultiComponent;
                // The multi branch returns early, so a component that implements both interfaces
                // only has BaseEditableState assigned, never EditableState.
                if (multi != null)
                {
                    multi.BaseEditableState = value;
                    return;
                }
                var component = Component;
                // After disposal both references are null, so an assignment here is silently
                // ignored.
                if (component != null)
                    component.EditableState = value;
            }
        }

        #endregion

        #region Constructors

        public BaseEditableComponentWrapper(IEditableComponent<T> referenceComponent, int globalIndex, bool isVisible, int size)
            : base(globalIndex, isVisible, size)
        {
            Component = referenceComponent;
            // The as cast yields null for a plain editable component, which selects the
            // EditableState path everywhere else in this class.
            MultiComponent = referenceComponent as IEditableMultiComponent<T>;
            // The handler is attached to the passed-in object. Disposal detaches it through
            // Component, which refers to the same object.
            referenceComponent.PropertyChanged += m_referenceMute_PropertyChanged;
        }

        public BaseEditableComponentWrapper(IEditableComponent<T> referenceComponent, int globalIndex)
            : this(referenceComponent, globalIndex, true, 1) { }

        #endregion

        #region Event Handling

        private void m_referenceMute_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            
            // Only the property that Value actually reads triggers a Value change, which depends
            // on whether the component is a multi component.
            if (MultiComponent == null)
            {
                if(e.PropertyName=="EditableState")
                    OnValueChanged();
            }
            else
            {
                if(e.PropertyName=="BaseEditableState")
                    OnValueChanged();
            }
        }

        #endregion

        #region Overridables

        protected override void DisposeManagedResources()
        {
            // Unsubscribe before clearing Component, since it is needed for the detach.
            Component.PropertyChanged -= m_referenceMute_PropertyChanged;
            Component = null;
            MultiComponent = null;
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Virtual so that subclasses can act before the notification is raised; LineMuteWrapper
        /// recomputes its parent's AllOutputMuted here.
        /// </summary>
        protected virtual void OnValueChanged()
        {
            OnPropertyChanged("Value");
        }

        #endregion
	}

    /// <summary>
    /// Holds a damping control without subscribing to it, so disposal only needs to clear the
    /// reference.
    /// </summary>
    public class DampingControlComponentWrapper : BaseSelectableComponentWrapper
    {
        #region Public Properties

        public IDampingControl DampingControl { get; private set; }

        private bool m_isDampingControlSupported;

        /// <summary>
        /// Whether the damping control can be used on this line now.
        /// </summary>
        public bool IsDampingControlSupported
        {
            get => m_isDampingControlSupported;
            // IsDampingControlSupported is set from outside this class and raises a change only
            // when the value actually differs.
            set
            {
                if (m_isDampingControlSupported == value)
                    return;
                m_isDampingControlSupported = value;
                OnPropertyChanged(nameof(IsDampingControlSupported));
            }
        }

        #endregion

        #region Constructors

        public DampingControlComponentWrapper(IDampingControl dampingControl, int globalIndex, bool isVisible, int size)
            : base(globalIndex, isVisible, size)
        {
            DampingControl = dampingControl;
        }


        #endregion

        #region Overridables

        protected override void DisposeManagedResources()
        {
            DampingControl = null;
            base.DisposeManagedResources();
        }

        #endregion
    }

    /// <summary>
    /// ProvideDelay returns Component itself, so it also becomes null after disposal.
    /// </summary>
    public class DelayComponentWrapper : BaseEditableComponentWrapper<double>, IProvideDelay
    {
        #region Public properties

        public IEditableComponent<double> ProvideDelay { get { return Component; } }

        public IProvideOverallDelay OverallDelayProvider { get; private set; }       

        #endregion

        #region Constructors


        /// <summary>
        /// Chains with a null overall delay provider, so callers must allow OverallDelayProvider to
        /// be null.
        /// </summary>
        public DelayComponentWrapper(IEditableComponent<double> delay, int globalIndex, bool isVisible, int size)
            : this(delay, null, globalIndex, isVisible, size)
        {
        }

        public DelayComponentWrapper(IEditableComponent<double> delay, IProvideOverallDelay overallDelayProvider, int globalIndex, bool isVisible, int size)
            : base(delay, globalIndex, isVisible, size)
        {
            OverallDelayProvider = overallDelayProvider;
        }
        #endregion
    }

    public class GainComponentWrapper : BaseEditableComponentWrapper<double>, IProvideGain
    {
        #region Public properties

        /// <summary>
        /// Exposes the same component that backs Value; writing through either one changes the same
        /// remote state.
        /// </summary>
        public IEditableComponent<double> ProvideGain { get { return Component; } }

        public IProvideOverallGain OverallGainProvider { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Chains with a null overall gain provider.
        /// </summary>
        public GainComponentWrapper(IEditableComponent<double> gain, int globalIndex, bool isVisible, int size)
            : this(gain, null, globalIndex, isVisible, size)
        {
        }

        public GainComponentWrapper(IEditableComponent<double> gain, IProvideOverallGain overallGainProvider, int globalIndex, bool isVisible, int size)
            : base(gain, globalIndex, isVisible, size)
        {
            OverallGainProvider = overallGainProvider;
        }
        #endregion
	}

    public class AutoSetupComponentWrapper : BaseSelectableComponentWrapper
    {
        public ISupportAutoSetup Autosetuppable { get; private set; }

        #region Constructors


        /// <summary>
        /// Keeps no subscription on the supporter, so disposal only clears Autosetuppable.
        /// </summary>
        public AutoSetupComponentWrapper(ISupportAutoSetup supporter, int globalIndex, bool isVisible, int size)
            : base(globalIndex, isVisible, size)
        {
            Autosetuppable = supporter;
            // The auto-setup supporter is also the item selected through this wrapper.
            ItemToSelect = supporter;
        }


        #endregion


        #region Overridables
        protected override void DisposeManagedResources()
        {
            Autosetuppable = null;
            base.DisposeManagedResources();
        }
        #endregion
    }

    /// <summary>
    /// Groups a main mute with per-output mutes and keeps AllOutputMuted in step with the output
    /// mutes.
    /// </summary>
    public class LineMutesComponentsWrapper:BaseSelectableComponentWrapper
    {
        /// <summary>
        /// A boolean editable wrapper that reports every Value change to its Parent before raising
        /// its own notification.
        /// </summary>
        public class LineMuteWrapper : BaseEditableComponentWrapper<bool>
		{
            #region Public Properties
            /// <summary>
            /// Assigned by the owning LineMutesComponentsWrapper constructor and cleared when this
            /// wrapper is disposed.
            /// </summary>
            public LineMutesComponentsWrapper Parent { get; set; }
            public Object ComponentParent { get; set; }

            #endregion
               
            #region Constructors
            public LineMuteWrapper(IEditableComponent<bool> referenceComponent, int globalIndex, bool isVisible, int size) 
                : base(referenceComponent, globalIndex, isVisible, size)
            {
              
            }

            public LineMuteWrapper(IEditableComponent<bool> referenceComponent, int globalIndex)
                : this(referenceComponent, globalIndex, true, 1)
            {
             
            }

            /// <summary>
            /// Uses global index 0, visible, and size 1.
            /// </summary>
            public LineMuteWrapper(IEditableComponent<bool> referenceComponent)
                : this(referenceComponent, 0, true, 1)
            {
             
            }
            #endregion

            #region Overridables

            protected override void DisposeManagedResources()
            {
                Parent = null;
                base.DisposeManagedResources();
            }
            #endregion

            /// <summary>
            /// Parent must be set before any value change arrives, or this throws; the parent
            /// wrapper assigns it in its constructor. The main mute also triggers a re-evaluation,
            /// although it is not part of the result.
            /// </summary>
            protected override void OnValueChanged()
            {
                Parent.evaluateAllOutputMuted();
                base.OnValueChanged();
            }
        }

        private bool m_allOutputMuted;
        /// <summary>
        /// Stored as an int and cast to and from Orientation in OutputMutesOrientation, so the
        /// comparison in the setter is done on the numeric value.
        /// </summary>
        private int m_outputMutesOrientation;
        public LineMuteWrapper MainMute { get; private set; }

        public IProvideOverallMute OverallMuteProvider { get; private set; }
        
        public IReadOnlyList<LineMuteWrapper> OutputMutes { get; private set; }

		public bool AllOutputMuted
		{
			get { return m_allOutputMuted; }
			set
			{
				if (m_allOutputMuted == value)
					return;

				m_allOutputMuted = value;
				OnPropertyChanged("AllOutputMuted");
			}
		}

		public Orientation OutputMutesOrientation
		{
			get { return (Orientation)m_outputMutesOrientation; }
			set
			{
				if (m_outputMutesOrientation == (int)value)
					return;

				m_outputMutesOrientation = (int)value;
				OnPropertyChanged("OutputMutesOrientation");
			}
		}

		#region Constructors
		/// <summary>
		/// Uses global index 0, visible, and size 1.
		/// </summary>
		public LineMutesComponentsWrapper(IEditableComponent<bool> mainMute, IProvideOverallMute overallMuteProvider, IEnumerable<LineMuteWrapper> outputMutes)
			: this(mainMute, overallMuteProvider, outputMutes, 0) { }
		public LineMutesComponentsWrapper(IEditableComponent<bool> mainMute, IProvideOverallMute overallMuteProvider, IEnumerable<LineMuteWrapper> outputMutes, int globalIndex)
			: this(mainMute, overallMuteProvider, outputMutes, globalIndex, true, 1) { }
		public LineMutesComponentsWrapper(IEditableComponent<bool> mainMute, IProvideOverallMute overallMuteProvider, IEnumerable<LineMuteWrapper> outputMutes, int globalIndex, bool isVisible, int size) 
            : base(globalIndex, isVisible, size)
		{
            // The main mute is created here, while output mutes come in already built and only get
            // their Parent assigned.
            MainMute = new LineMuteWrapper(mainMute, globalIndex, isVisible, size)
			           {
			               Parent = this,
			           };
			OverallMuteProvider = overallMuteProvider;
			// The incoming sequence is enumerated exactly once into a list, so a lazy sequence is
			// not re-run. Later evaluations see this fixed set of wrappers.
			var list = new List<LineMuteWrapper>();
			foreach (var mute in outputMutes)
			{
				// Parent must be set on every output mute before any of them changes value;
				// otherwise its OnValueChanged would fail on a null Parent.
				mute.Parent = this;
				list.Add(mute);
			}
			OutputMutes = list;


		    // Sets the initial state, because value changes before construction were not observed.
		    evaluateAllOutputMuted();
		}

		

        #endregion


		/// <summary>
		/// Example: output mutes true, true, false give false. When the third becomes true, its
		/// OnValueChanged calls this method first, so AllOutputMuted becomes true and is raised
		/// before that child's own Value notification.
		/// </summary>
		private void evaluateAllOutputMuted()
		{
		    // Only the output mutes count; with no output mutes, All returns true, so
		    // AllOutputMuted is true.
		    AllOutputMuted = OutputMutes.All(x => x.Value);
		}


		#region Overridables

		/// <summary>
		/// Disposes the child wrappers, which this wrapper owns, including the passed-in output
		/// mutes.
		/// </summary>
		protected override void DisposeManagedResources()
		{
            // Disposing MainMute detaches its component handler and clears its Parent. The output
            // mutes are disposed the same way, so this wrapper must not be used for muting after
            // disposal.
            MainMute.Dispose();
			foreach (var outputMute in OutputMutes)
				outputMute.Dispose();
            base.DisposeManagedResources();
        }
        #endregion
    }

    /// <summary>
    /// Shading shares IProvideOverallGain with the gain wrapper rather than using a separate
    /// provider type.
    /// </summary>
    public class ShadingComponentWrapper : BaseEditableComponentWrapper<double>, IProvideShading
    {
        #region Public properties

        public IEditableComponent<double> ProvideShading { get { return Component; } }

        public IProvideOverallGain OverallGainProvider { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Chains with a null overall gain provider, so OverallGainProvider may be null.
        /// </summary>
        public ShadingComponentWrapper(IEditableComponent<double> shading, int globalIndex, bool isVisible, int size)
            : this(shading, null, globalIndex, isVisible, size)
        {
        }

        public ShadingComponentWrapper(IEditableComponent<double> shading, IProvideOverallGain overallGainProvider, int globalIndex, bool isVisible, int size)
            : base(shading, globalIndex, isVisible, size)
		{
            OverallGainProvider = overallGainProvider;
        }
        #endregion
    }


}

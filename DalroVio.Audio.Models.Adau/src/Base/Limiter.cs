using System.Collections.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// Base of the limiters of an Adau channel: enable, threshold, hold and release time, each sent to
    /// the device by the derived limiter when its editable state changes. The state details come from
    /// the derived limiter (its descriptors), the lock state from the module's locking data.
    /// </summary>
    public abstract class Limiter : FeatureableDynamicComponentContainer, ISimpleLockableComponentContainer
    {
        private bool m_Exist = true;
        private LockingType m_Locking;

        protected Limiter()
            : base(null, null, null)
        {
        }

        public AdauBasedChannel Channel { get; private set; }

        public RemoteableComponent.WithCommand<bool> Enable { get; private set; }
        public ThresholdComponent Threshold { get; private set; }
        public RemoteableComponent.WithCommand<double> HoldTime { get; private set; }
        public RemoteableComponent.WithCommand<double> ReleaseTime { get; private set; }

        /// <summary>
        /// Whether the preset's DSP program holds this limiter; its components follow it.
        /// </summary>
        public bool Exist
        {
            get => m_Exist;
            set
            {
                if (m_Exist == value)
                {
                    return;
                }

                m_Exist = value;
                foreach (var component in GetLimiterComponents())
                {
                    component.Exist = value;
                }

                OnPropertyChanged(nameof(Exist));
            }
        }

        public LockingType Locking
        {
            get => m_Locking;
            set
            {
                if (m_Locking != value)
                {
                    m_Locking = value;
                    OnPropertyChanged(nameof(Locking));
                }
            }
        }

        internal void _Initialize(AdauBasedChannel channel)
        {
            Channel = channel;
            SetParent(channel);
            InitializeComponents();
        }

        internal void _LinkDown()
        {
            foreach (var component in GetLimiterComponents())
            {
                if (component is IRemoteableComponent remoteable)
                {
                    remoteable.InvalidateRemoteState();
                }
            }
        }

        protected virtual void InitializeComponents()
        {
            Enable = new RemoteableComponent.WithCommand<bool>(this, GetEnableStateDetails(), OnResynchronizeEnable, nameof(Enable));
            Threshold = new ThresholdComponent(this, GetThresholdStateDetails(), OnResynchronizeThreshold);
            HoldTime = new RemoteableComponent.WithCommand<double>(this, GetHoldTimeStateDetails(), OnResynchronizeHoldTime, nameof(HoldTime));
            ReleaseTime = new RemoteableComponent.WithCommand<double>(this, GetReleaseTimeStateDetails(), OnResynchronizeReleaseTime, nameof(ReleaseTime));

            foreach (var component in GetLimiterComponents())
            {
                component.Exist = m_Exist;
                AddComponent(component);
            }
        }

        /// <summary>
        /// The components this limiter owns (the derived limiter adds its own).
        /// </summary>
        protected virtual IEnumerable<IComponent> GetLimiterComponents()
        {
            if (Enable != null) yield return Enable;
            if (Threshold != null) yield return Threshold;
            if (HoldTime != null) yield return HoldTime;
            if (ReleaseTime != null) yield return ReleaseTime;
        }

        protected abstract BooleanStateDetails GetEnableStateDetails();
        protected abstract NumericalChangeableStateDetails GetThresholdStateDetails();
        protected abstract NumericalChangeableStateDetails GetHoldTimeStateDetails();
        protected abstract NumericalChangeableStateDetails GetReleaseTimeStateDetails();

        protected abstract void OnResynchronizeEnable(bool value);
        protected abstract void OnResynchronizeThreshold(double value);
        protected abstract void OnResynchronizeHoldTime(double value);
        protected abstract void OnResynchronizeReleaseTime(double value);

        /// <summary>
        /// The threshold component: its state details are the numerical range the limiter settings
        /// (PeakLimiter.GetSettings, RMSLimiter.GetSettings) read the maximum of.
        /// </summary>
        public sealed class ThresholdComponent : RemoteableComponent.WithCommand<double>
        {
            internal ThresholdComponent(IComponentContainer container, NumericalChangeableStateDetails stateDetails, InvokeCommandCallback<double> invokeCommand)
                : base(container, stateDetails, invokeCommand, nameof(Threshold))
            {
            }

            public new NumericalChangeableStateDetails StateDetails => (NumericalChangeableStateDetails)base.StateDetails;
        }
    }
}

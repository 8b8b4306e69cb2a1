/*
 * Base for read-only remote components whose incoming values pass through an encode function and
 * whose readers can see a decoded form. Both conversion functions start as identity and can be
 * replaced through the public fields. The constructor registers the component with a
 * DynamicComponentContainer when given one.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using static DalroVio.Mathematics.ConversionHelper;

namespace DalroVio.Audio.Common.Components
{
    public abstract class StandardRemoteComponent<T> : RemoteComponent<T>
    {
        protected string m_defaultControlTextPropertyName = "control";

        /// <summary>
        /// Public delegate fields; setting either to null makes DecodedRemoteState or
        /// UpdateRemoteState throw NullReferenceException.
        /// </summary>
        public ConversionFunction<T> DecodeValue;
        public ConversionFunction<T> EncodeValue;

        public T DecodedRemoteState
        {
            get
            {
                return this.DecodeValue(this.RemoteState);
            }
        }

        public string DefaultControlTextPropertyName
        {
            get
            {
                return m_defaultControlTextPropertyName;
            }
            set
            {
                m_defaultControlTextPropertyName = value;
            }
        }

        public string ControlText
        {
            get
            {
                // Falls back to the localized text for the default property key, "control" unless
                // changed, when no description is set.
                return m_Description ?? GetNullValueText(DefaultControlTextPropertyName);
            }
        }

        public IBlock Parent
        {
            get
            {
                return (IBlock)base.Container;
            }
        }


        protected StandardRemoteComponent(IComponentContainer container, IStateDetails<T> stateDetails, string name) : 
            base(container, stateDetails, name)
        {
            this.DecodeValue = StandardRemoteComponent<T>.defaultDecodeValue;
            this.EncodeValue = StandardRemoteComponent<T>.defaultEncodeValue;
            // Unlike the command bases, registration here has no opt-out flag.
            if (!(container is DynamicComponentContainer))
                return;
            ((DynamicComponentContainer)container).AddComponent(this);
        }

        private static T defaultDecodeValue(T value)
        {
            return value;
        }

        private static T defaultEncodeValue(T value)
        {
            return value;
        }

        protected override string GetNullValueText(string property)
        {
            return Localization.Helper.GetLocalizedString<T>(this, this.LocalizationId, property);
        }

        public string GetLocalizedText(string property)
        {
            return this.GetNullValueText(property);
        }

        public override bool UpdateRemoteState(T value)
        {
            // The value is encoded before the base stores it, so RemoteState holds the encoded
            // form and DecodedRemoteState applies DecodeValue to it.
            return base.UpdateRemoteState(this.EncodeValue(value));
        }
    }
}

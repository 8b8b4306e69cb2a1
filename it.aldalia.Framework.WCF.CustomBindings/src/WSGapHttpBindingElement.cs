/*
 * Configuration element that reads a maxClockSkew attribute along with the standard wsHttpBinding
 * attributes and moves it between configuration and binding. OnApplyConfiguration copies the
 * configured value onto a WSGapHttpBinding, while InitializeFrom copies it back from an existing
 * binding into the element. When the attribute is missing, its default is ten minutes.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;
using System.ServiceModel.Security.Tokens;
using System.ServiceModel.Description;
using System.Configuration;
using System.Transactions;
using System.Globalization;


namespace it.aldalia.Framework.WCF.CustomBindings
{
    public class WSGapHttpBindingElement : WSHttpBindingElement
    {
        public WSGapHttpBindingElement(string configurationName)
            : base(configurationName)
        {
        }
        
        public WSGapHttpBindingElement() 
            : this(null)
        {
        }

        protected override Type BindingElementType
        {
            get { return typeof(WSGapHttpBinding); }
        }
        
        /// <summary>
        /// The configuration system converts the string default "00:10:00" into a TimeSpan of ten
        /// minutes.
        /// </summary>
        [ConfigurationProperty(WSGapHttpConfigurationStrings.MaxClockSkew, DefaultValue = WSGapHttpDefaults.DefaultMaxClockSkew)]
        public TimeSpan MaxClockSkew
        {
            get { return (TimeSpan)base[WSGapHttpConfigurationStrings.MaxClockSkew]; }
            set { base[WSGapHttpConfigurationStrings.MaxClockSkew] = value; }
        }
        
        protected override ConfigurationPropertyCollection Properties
        {
            get
            {
                ConfigurationPropertyCollection properties = base.Properties;
                // Registers the attribute beside the inherited ones, so the configuration reader
                // accepts maxClockSkew instead of treating it as unknown.
                properties.Add(new ConfigurationProperty(WSGapHttpConfigurationStrings.MaxClockSkew, typeof(TimeSpan), WSGapHttpDefaults.DefaultMaxClockSkew));
                return properties;
            }
        }

        protected override void InitializeFrom(Binding binding)
        {
            base.InitializeFrom(binding);
            // A binding of any other type makes this cast throw, so callers must pass a
            // WSGapHttpBinding.
            WSGapHttpBinding ushbBinding = (WSGapHttpBinding)binding;
            this.MaxClockSkew = ushbBinding.MaxClockSkew;
        }

        protected override void OnApplyConfiguration(Binding binding)
        {
            base.OnApplyConfiguration(binding);

            if (binding == null)
            {
                throw new ArgumentNullException("binding");
            }

            // A plain WSHttpBinding has no MaxClockSkew, so only this binding type can receive the
            // setting.
            if (!(binding is WSGapHttpBinding))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture,
                    "Invalid type for binding. Expected type: {0}. Type passed in: {1}.",
                    typeof(WSGapHttpBinding).AssemblyQualifiedName,
                    binding.GetType().AssemblyQualifiedName));
            }

            WSGapHttpBinding binding2 = (WSGapHttpBinding)binding;
            binding2.MaxClockSkew = this.MaxClockSkew;
        }
    }
}

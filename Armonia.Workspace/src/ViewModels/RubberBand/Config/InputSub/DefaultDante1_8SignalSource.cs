/*
 * Declares the built-in default signal sources, one class per input kind. Each class passes a
 * fixed identifier, its parent container and a channel offset to its base class. Each overrides
 * Description to join the localized "Default" text, a space and a localized kind name. The two
 * digital classes for channels 1–8 share a base class and an offset of 0, and differ only in
 * IsAes67Source. Each description is read from the localization manager on every get, so it
 * follows the current resource strings.
 */
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Localization;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
    public class DefaultDante1_8SignalSource : DigitalSignalSource
    {
        #region Properties

        /// <summary>
        /// For example, the resources "Default" and "Dante" produce the description "Default
        /// Dante".
        /// </summary>
        public override string Description => string.Concat(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Default), " ", LocalizationManager.GetResource<string>(AudioCommonTextKeys.Dante));

        #endregion

        #region Constructors

        public DefaultDante1_8SignalSource(IComponentContainer parent)
            : base("defDante1-8", parent, 0)
        {
            // This flag is the only thing that separates this source from the AES67 1–8 default,
            // which has the same base class and the same offset.
            IsAes67Source = false;
        }

        #endregion
    }

    public class DefaultAes67_1_8SignalSource : DigitalSignalSource
    {
        public override string Description => string.Concat(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Default), " ", LocalizationManager.GetResource<string>(AudioCommonTextKeys.Aes67));

        public DefaultAes67_1_8SignalSource(IComponentContainer parent)
            : base("defAes67_1-8", parent, 0)
        {
            // This true value is what separates this source from the Dante 1–8 default, which uses
            // the same offset of 0.
            IsAes67Source = true;
        }
    }
    public class DefaultDante9_16SignalSource : DigitalSignalSource
    {
        public override string Description => string.Concat(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Default), " ", LocalizationManager.GetResource<string>(AudioCommonTextKeys.Dante));

        public DefaultDante9_16SignalSource(IComponentContainer parent) 
            : base("defDante9-16", parent, 8)
        {
            IsAes67Source = false;
        }
    }

    public class DefaultAes1_8SignalSource : AES3SignalSource
    {
        public override string Description => string.Concat(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Default), " ", LocalizationManager.GetResource<string>(AudioCommonTextKeys.Aes3));

        public DefaultAes1_8SignalSource(IComponentContainer parent)
            : base("defAes1-8", parent, 0)
        {
        }
    }

    public class DefaultUSB1_8SignalSource : USBSignalSource
    {
        public override string Description => string.Concat(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Default), " ", LocalizationManager.GetResource<string>(AudioCommonTextKeys.USB));

        public DefaultUSB1_8SignalSource(IComponentContainer parent)
            : base("defUsb1-8", parent, 0)
        {
        }
    }

    public class DefaultAnalog1_8SignalSource : AES3SignalSource
    {
        public override string Description => string.Concat(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Default), " ", LocalizationManager.GetResource<string>(AudioCommonTextKeys.Analog));

        public DefaultAnalog1_8SignalSource(IComponentContainer parent)
            : base("defAnalog1-8", parent, 0)
        {
        }
    }
}

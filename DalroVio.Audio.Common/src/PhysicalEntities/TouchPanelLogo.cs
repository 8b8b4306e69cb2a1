/*
 * Describes a touch panel logo choice through its id, display name, image source and type, and
 * offers three shared built-in choices. It saves and restores these values through the status
 * registry. GetStatus stores the id, name and type, plus the image file's bytes for a custom logo.
 * SetStatus reads them back and, for a custom logo, turns the stored bytes into a cached image
 * file path.
 */
using System;
using System.IO;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Localization;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Windows.Globalization;
using DalroVio.Controls.Helpers;

namespace DalroVio.Audio.Common.PhysicalEntities
{
    public class TouchPanelLogo : IStatusAware
    {
        public static TouchPanelLogo NoLogo { get; private set; }

        public static TouchPanelLogo DefaultLogo { get; private set; }

        public static TouchPanelLogo NameOnlyLogo { get; private set; }

        public Guid Id { get; private set; }

        public string? Name { get; private set; }

        public string? ImageSource { get; private set; }

        public TouchPanelLogoType Type { get; private set; }

        /// <summary>
        /// Each built-in logo gets a localized name, the description of its type as image source,
        /// and a fresh Guid, so their ids differ from one run to the next.
        /// </summary>
        static TouchPanelLogo()
        {
            NoLogo = new TouchPanelLogo(LocalizationManager.GetResource<string>(AudioCommonTextKeys.None), TouchPanelLogoType.None.GetDescription(), TouchPanelLogoType.None);
            DefaultLogo = new TouchPanelLogo(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Default), TouchPanelLogoType.Default.GetDescription(), TouchPanelLogoType.Default);
            NameOnlyLogo = new TouchPanelLogo(LocalizationManager.GetResource<string>(AudioCommonTextKeys.NameOnly), TouchPanelLogoType.NameOnly.GetDescription(), TouchPanelLogoType.NameOnly);
        }

        /// <summary>
        /// Leaves every property at its default value, ready to be filled through SetStatus.
        /// </summary>
        public TouchPanelLogo() {}

        public TouchPanelLogo(string name, string imageSource, TouchPanelLogoType type)
        {
            Id = Guid.NewGuid();
            Name = name;
            ImageSource = imageSource;
            Type = type;
        }

        #region IStatusAware implementation

        /// <summary>
        /// Only the file's contents are saved, never the path itself, and a custom logo whose file
        /// is missing is saved without image data. The operation argument is not used.
        /// </summary>
        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Undefined)
        {
            var status = new BaseStatus();
            status.Registry[nameof(Id)] = Id;
            status.Registry[nameof(Name)] = Name;
            status.Registry[nameof(Type)] = Type;
            if (Type == TouchPanelLogoType.Custom)
            {
                var imagePath = ImageSource;
                if (!string.IsNullOrWhiteSpace(imagePath) && File.Exists(imagePath)) 
                {
                    status.Registry.Add("ImageBytes", File.ReadAllBytes(imagePath));
                }
            }
            return status;
        }

        /// <summary>
        /// Id and Type are cast straight from the registry, so both entries must be present with
        /// those types. For other logo types ImageSource keeps its current value, while a custom
        /// logo gets a path from ImagesCacheManager for the saved bytes.
        /// </summary>
        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
        {
            Id = (Guid)status.Registry[nameof(Id)];
            Name = status.Registry[nameof(Name)] as string;
            Type = (TouchPanelLogoType)status.Registry[nameof(Type)];

            if(Type == TouchPanelLogoType.Custom)
            {
                status.RestoreProperty<byte[]>("ImageBytes", value => {
                    ImageSource = ImagesCacheManager.Instance.GetImageFilePath(value!);
                });
            }
        }

        #endregion
    }
}

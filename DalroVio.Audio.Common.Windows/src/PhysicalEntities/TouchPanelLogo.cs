/*
 * Represents a touch panel logo by id, display name, image path and kind, with three shared
 * built-in instances, and saves or restores itself through BaseStatus. Built-in kinds get a fixed
 * id equal to the kind's name, while a custom logo's id is the SHA-1 of its image file. When
 * saved, a custom logo carries its image bytes; on restore those bytes go to the image cache, and
 * the file path the cache returns becomes ImageSource.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Windows.PhysicalEntities.Enums;
using DalroVio.Encryption;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Utilities;
using System;
using System.IO;

namespace DalroVio.Audio.Common.Windows.PhysicalEntities
{
    public class TouchPanelLogo : IStatusAware
    {
        public static TouchPanelLogo NoLogo { get; private set; }
        public static TouchPanelLogo DefaultLogo { get; private set; }
        public static TouchPanelLogo NameOnlyLogo { get; }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public string ImageSource { get; private set; }
        public TouchPanelLogoType Type { get; private set; }


        static TouchPanelLogo()
        {
            // The built-in instances take their names from localized resources and their image
            // sources from the enum's Description attributes.
            NoLogo = new TouchPanelLogo(LocalizationManager.GetResource<string>(AudioCommonTextKeys.ScreenOff), TouchPanelLogoType.None.GetDescription(), TouchPanelLogoType.None);
            DefaultLogo = new TouchPanelLogo(LocalizationManager.GetResource<string>(AudioCommonTextKeys.DefaultLogo), TouchPanelLogoType.Default.GetDescription(), TouchPanelLogoType.Default);
            NameOnlyLogo = new TouchPanelLogo(LocalizationManager.GetResource<string>(AudioCommonTextKeys.NameOnly), TouchPanelLogoType.NameOnly.GetDescription(), TouchPanelLogoType.NameOnly);
        }


        /// <summary>
        /// Leaves every property unset, with Type at NameOnly, for SetStatus to fill in.
        /// </summary>
        public TouchPanelLogo()
        {

        }


        public TouchPanelLogo(string name, string imageSource, TouchPanelLogoType type)
        {
            switch (type)
            {
                case TouchPanelLogoType.NameOnly:
                    Id = nameof(TouchPanelLogoType.NameOnly);
                    break;

                case TouchPanelLogoType.Custom:
                    // Reads the whole file at construction, so imageSource must be a readable file
                    // path. Two files with identical bytes get the same id.
                    Id = CryptoHelper.CalculateSHA1(File.ReadAllBytes(imageSource));
                    break;

                case TouchPanelLogoType.Default:
                    Id = nameof(TouchPanelLogoType.Default);
                    break;

                case TouchPanelLogoType.None:
                    Id = nameof(TouchPanelLogoType.None);
                    break;

                default:
                    // Reached for any value outside the four declared kinds.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            Name = name;
            ImageSource = imageSource;
            Type = type;
        }


        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Default)
        {
            var status = new BaseStatus
            {
                Registry =
                {
                    [nameof(Id)] = Id,
                    [nameof(Name)] = Name,
                    [nameof(Type)] = Type
                }
            };

            var imagePath = ImageSource;
            // Only a custom logo whose file still exists carries its bytes. Built-in kinds save
            // only their id, name and type.
            if (Type == TouchPanelLogoType.Custom && !string.IsNullOrWhiteSpace(imagePath) && File.Exists(imagePath))
            {
                status.Registry.Add("ImageBytes", File.ReadAllBytes(imagePath));
            }

            return status;
        }


        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Default)
        {
            // A null stored id falls back to "Default". Name becomes null if the stored value is
            // not a string, and the Type cast throws if the stored value cannot be unboxed to
            // TouchPanelLogoType.
            Id = status.Registry[nameof(Id)]?.ToString() ?? nameof(TouchPanelLogoType.Default);
            Name = status.Registry[nameof(Name)] as string;
            Type = (TouchPanelLogoType)status.Registry[nameof(Type)];

            // The id is kept as stored rather than recomputed from the bytes. For the other kinds,
            // ImageSource is left unchanged.
            if (Type == TouchPanelLogoType.Custom)
            {
                status.RestoreProperty<byte[]>("ImageBytes", value =>
                {
                    var imagePath = ImagesCacheManager.Instance.GetImageFilePath(value);
                    this.ImageSource = imagePath;
                });
            }
        }
    }
}

/*
 * Labels one channel of a source from two bound values, the channel layout and the channel's
 * zero-based index. Mono sources always get the Mono text. Stereo layouts name index 0 Left and
 * index 1 Right. Multichannel sources get a one-based channel number. Every other case, including
 * an exception while reading the values or looking up texts, leaves the target unchanged.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using Globalization;
    using Models.Localization;
    using global::System;
    using global::System.Windows.Data;
    using global::System.Globalization;

    using DalroVio.Entities.Enums;

    public class SourceChannelTypeAndIndexToLabelMultiConverter : IMultiValueConverter
    {
        #region Instancer

        private static class Instancer
        {
            internal static readonly SourceChannelTypeAndIndexToLabelMultiConverter _Instance =
                new SourceChannelTypeAndIndexToLabelMultiConverter();
        }

        public static SourceChannelTypeAndIndexToLabelMultiConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Public Methods

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two values are required.
            if (values == null || values.Length != 2)
                return Binding.DoNothing;
            try
            {
                // The cast accepts null or a boxed SourceChannelsTypeEnum. Any other type throws
                // and is caught below.
                var sourceChannelType = (SourceChannelsTypeEnum?)values[0];
                int index;
                // The index is parsed from its text, so both ints and numeric strings work. A null
                // index throws on ToString and is caught.
                if (!int.TryParse(values[1].ToString(), out index))
                    return Binding.DoNothing;

                if (sourceChannelType.HasValue)
                    switch (sourceChannelType.Value)
                    {
                        // Mono ignores the index.
                        case SourceChannelsTypeEnum.Mono:
                            return LocalizationManager.GetResource<String>(TextKeysAudioModels.Mono);
                        case SourceChannelsTypeEnum.Stereo:
                        // StereoPhase shares the stereo labels. Indices other than 0 and 1 get no
                        // label.
                        case SourceChannelsTypeEnum.StereoPhase:
                            if (index == 0)
                                return LocalizationManager.GetResource<String>(TextKeysAudioModels.Left);
                            if (index == 1)
                                return LocalizationManager.GetResource<String>(TextKeysAudioModels.Right);
                            else
                                return Binding.DoNothing;
                        case SourceChannelsTypeEnum.MultiChannel:
                            // The zero-based index is shown one-based, so index 3 fills the Ch
                            // format with 4.
                            return String.Format(LocalizationManager.GetResource<String>(TextKeysAudioModels.Ch), index + 1);
                    }
                        
                // Reached for a null layout or an enum value without a case.
                return Binding.DoNothing;
            }
            catch (Exception)
            {
                // Any exception ends as DoNothing, so a failed lookup never surfaces in the
                // binding.
                return Binding.DoNothing;
            }
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

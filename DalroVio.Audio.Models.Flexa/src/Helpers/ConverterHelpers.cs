/*
 * Builds display labels and source texts for audio inputs and processing lines. When the owning
 * model supports an audio player, the line at PlayerProcessingLineId and the one after it are
 * shown as the player's left and right channels instead of a number.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Helpers;

public static class ConverterHelpers
{
    public static string GetDisplayName(ISignalInput signalInput, string displayIdPrefix = "")
    {
        if (signalInput.RootEntity?.Model is ISupportAudioPlayer AES67DeviceModel)
        {
            int playerLeftId = AES67DeviceModel.PlayerProcessingLineId;
            if (signalInput.ID == playerLeftId)
                return "L";

            // The right channel is the next index, so a player ID of 8 gives L at 8 and R at 9.
            int playerRightId = playerLeftId + 1;
            if (signalInput.ID == playerRightId)
                return "R";
        }

        // IDs are zero-based, so ID 4 with the prefix "Ch" yields "Ch5".
        return displayIdPrefix + (signalInput.ID + 1);
    }

    public static string GetDisplayName(ISignalProcessingLine processingLine, string displayIdPrefix = "")
    {
        if (processingLine.RootEntity?.Model is ISupportAudioPlayer AES67DeviceModel)
        {
            int playerLeftId = AES67DeviceModel.PlayerProcessingLineId;
            // Matches on GlobalIndex, where the input overload uses ID.
            if (processingLine.GlobalIndex == playerLeftId)
                return "L";

            int playerRightId = playerLeftId + 1;
            if (processingLine.GlobalIndex == playerRightId)
                return "R";
        }

        return displayIdPrefix + (processingLine.GlobalIndex + 1);
    }

    public static string GetSourceDescription(ISignalSource signalSource, ISignalProcessingLine signalProcessingLine)
    {
        // The player check runs before the null check on the source, so player lines get their
        // label even when signalSource is null.
        if (signalProcessingLine?.RootEntity?.Model is ISupportAudioPlayer AES67DeviceModel)
        {
            int playerLeftId = AES67DeviceModel.PlayerProcessingLineId;
            if (signalProcessingLine.GlobalIndex == playerLeftId)
                return "Audio player left";

            int playerRightId = playerLeftId + 1;
            if (signalProcessingLine.GlobalIndex == playerRightId)
                return "Audio player right";
        }

        if (signalSource is null)
            return LocalizationManager.GetResource<string>(AudioCommonTextKeys.None);

        return signalSource.Description;
    }

    /// <summary>
    /// Adds a fixed 18 to the value, so -18 becomes 0.
    /// </summary>
    public static double NormalizeDbToDbuValue(double value) => value + 18;
}

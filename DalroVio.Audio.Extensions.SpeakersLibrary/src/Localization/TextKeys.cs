/*
 * Exposes fixed key strings through read-only static properties, each returning the same literal
 * on every read, with no shared state or required call order.
 */
namespace DalroVio.Audio.Extensions.SpeakersLibrary.Localization;

public static class TextKeys
{
    public static string ResourcesDefaultUserPathLabel  => "OPTIONITEM_DefaultUserPathLabel";
    /// <summary>
    /// These two keys differ only in their final digit.
    /// </summary>
    public static string ResourcesAdditionalPath1       => "OPTIONITEM_AdditionalPath1";
    public static string ResourcesAdditionalPath2       => "OPTIONITEM_AdditionalPath2";

    public static string OptionTitle                    => "OPTIONITEM_OptionPanelTitle";

    public static string ResourcesSubfolders            => "OPTIONITEM_Subfolders";
    public static string ResourcesChoose                => "OPTIONITEM_Choose";

}

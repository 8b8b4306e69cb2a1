/*
 * Looks up the unique ids of the basic, advanced and array group models and caches them in static
 * fields. It queries the plugin host's model manager the first time each id is read.
 * GetModelUniqueId picks one of the three from an integer.
 */
using DalroVio.Audio.Windows;
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Grouping;
using System.Linq;
using DalroVio.Utilities;

namespace DalroVio.Audio.Models.Groups;

public static class GroupUniqueIds
{
    private static string m_advancedGroup;
    private static string m_arrayGroup;
    private static string m_basicGroup;

    public static string BasicGroup
    {
        get
        {
            // First throws InvalidOperationException when no group model of this type exists; the
            // cache then stays null, so the next read queries again.
            return m_basicGroup ?? (m_basicGroup =
                PIoC.Get<IAudioPluginHost>().AudioSystem.ModelManager.GetModels()
                    .OfType<IGroupModel>().First(x => x.GroupType == GroupModelType.BasicGroup).UniqueId);
        }
    }

    public static string AdvancedGroup
    {
        get
        {
            return m_advancedGroup ?? (m_advancedGroup =
                PIoC.Get<IAudioPluginHost>().AudioSystem.ModelManager.GetModels()
                    .OfType<IGroupModel>().First(x => x.GroupType == GroupModelType.AdvancedGroup).UniqueId);
        }
    }

    public static string ArrayGroup
    {
        get
        {
            return m_arrayGroup ?? (m_arrayGroup =
                PIoC.Get<IAudioPluginHost>().AudioSystem.ModelManager.GetModels()
                    .OfType<IGroupModel>().First(x => x.GroupType == GroupModelType.ArrayGroup).UniqueId);
        }
    }

    /// <summary>
    /// 0 maps to basic, 1 to advanced and 2 to array. Every other value, including negatives, falls
    /// back to the advanced group.
    /// </summary>
    public static string GetModelUniqueId(int groupType)
    {
        switch (groupType)
        {
            case 0:
                return BasicGroup;
            case 1:
                return AdvancedGroup;
            case 2:
                return ArrayGroup;
        }
        return AdvancedGroup;
    }
}

/*
 * Lists four lock and unlock field kinds, in group and single forms.
 */
namespace DalroVio.Audio.Features.PresetManager
{
    public enum FieldType
    {
        GroupLock,
        GroupUnLock,
        SingleLock,
        SingleUnlock
    }
}

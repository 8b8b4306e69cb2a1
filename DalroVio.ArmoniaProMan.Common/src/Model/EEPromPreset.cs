/*
 * A preset entry holding a name and a lock flag, with an empty constructor and one that sets both
 * values.
 */
namespace DalroVio.ArmoniaProMan.Common.Model
{
    public class EEPromPreset
    {
        public string PresetName { get; set; }

        public bool IsLocked { get; set; }

        public EEPromPreset()
        {
            
        }

        public EEPromPreset(string presetName, bool isLocked)
        {
            IsLocked = isLocked;
            PresetName = presetName;
        }
    }
}

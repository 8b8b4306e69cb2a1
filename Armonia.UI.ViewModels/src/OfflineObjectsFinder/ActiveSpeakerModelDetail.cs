/*
 * Represents an active speaker entry in the offline objects finder. Its search text puts the
 * device model name before its own name, and its filter also matches against its own name.
 */
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;

namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
    public class ActiveSpeakerModelDetail : ModelDetail
    {
        public override string SearchDisplayName => DeviceModel.Name + " - " + Name;

        public ActiveSpeakerModelDetail(string name, IEntityModel deviceModel) : base(name, deviceModel)
        { }

        public ActiveSpeakerModelDetail(string name, IEntityModel deviceModel, AudioSystemStatusEntity newDefaultPreset)
            : base(name, deviceModel, newDefaultPreset)
        { }

        public override bool FilterMatch(string filter)
        {
            return base.FilterMatch(filter) || Name.ToLower().Contains(filter.ToLower());
        }
    }
}

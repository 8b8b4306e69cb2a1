/*
 * Leaf entry of the finder tree, tied to a device model and, optionally, to a default preset.
 */
using Armonia.UI.OfflineObjectsFinder;
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;

namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
    public class ModelDetail : ModelComponent, IModelDetail
    {
        public IEntityModel DeviceModel { get; }
        public AudioSystemStatusEntity NewDefaultPreset { get; private set; }

        public ModelDetail(string name, IEntityModel deviceModel) : base(name)
        {
            DeviceModel = deviceModel;
        }

        public ModelDetail(string name, IEntityModel deviceModel, AudioSystemStatusEntity newDefaultPreset) : this(name, deviceModel)
        {
            NewDefaultPreset = newDefaultPreset;
        }

        public override int CompareTo(IModelComponent other)
        {
            // Two details are ordered first by their device model's SortingIndex, so index 1 comes
            // before index 2 whatever the names are. Equal indexes, or a comparison with a node
            // that is not a detail, fall back to the name order of ModelComponent.
            if (other is ModelDetail model)
            {
                int sortingTypeCompare = this.DeviceModel.SortingIndex.CompareTo(model.DeviceModel.SortingIndex);

                if (sortingTypeCompare != 0)
                    return sortingTypeCompare;
            }

            return base.CompareTo(other);
        }

        public virtual bool FilterMatch(string filter)
        {
            // Matching is a case-insensitive substring test on the model's name, category and
            // short name. A null filter throws here.
            var filterLower = filter.ToLower();

            return DeviceModel.Name.ToLower().Contains(filterLower)
                   || DeviceModel.Category.ToLower().Contains(filterLower)
                   || DeviceModel.ShortName.ToLower().Contains(filterLower);
        }
    }
}

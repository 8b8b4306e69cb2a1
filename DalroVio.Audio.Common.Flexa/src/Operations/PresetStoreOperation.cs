using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class PresetStoreOperation : BasePresetManagementOperation
    {
        public bool IsSucceded { get; private set; }

        /// <summary>
        /// Whether the store succeeded is fixed at construction.
        /// </summary>
        public PresetStoreOperation(bool isSucceded) : base()
        {
            IsSucceded = isSucceded;
        }
    }
}

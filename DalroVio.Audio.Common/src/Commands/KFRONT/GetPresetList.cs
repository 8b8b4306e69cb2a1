using DalroVio.Audio.Common.Operations.KFRONT;
using DalroVio.Entities;
using DalroVio.Network;

namespace DalroVio.Audio.Common.Commands.KFRONT
{
    /// <summary>
    /// Command to get the available presets in the device including their names
    /// </summary>
    public class GetPresetList : AggregatedCommand
    {
        private readonly MemoryTypeEnum m_Storage;
        private bool m_CommandsAdded;
                
        /// <summary>
        /// Get the storage area where the preset is stored.
        /// </summary>
        public MemoryTypeEnum Storage => m_Storage;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetPresetList" /> class.
        /// </summary>
        /// <param name="storage">The storage area where to read the preset.</param>
        public GetPresetList(MemoryTypeEnum storage) : base(new GetAvailablePresets(storage))
        {
            // The list starts with a single availability query. A name query is added for each
            // returned id only once that query succeeds.
            m_SetBusyState = true;
            m_Storage = storage;
            m_CommandsAdded = false;
        }

        /// <inheritdoc />
        public override string CommandId
        {
            get { return base.CommandId + m_Storage; }
        }

        /// <inheritdoc />
        protected override void OnInnerCommandSucceeded(Command command, Operation operation)
        {
            // This flag stops the name queries from being added more than once if another
            // availability response arrives.
            if(!m_CommandsAdded)
                switch (operation)
                {
                    case UpdateAvailablePreset response:
                        {
                            GetAvailablePresets cmd = (GetAvailablePresets)command;
                            // A null id list adds nothing but still sets the flag. The aggregate
                            // then ends with only the availability query.
                            if (response.PresetIds != null)
                            {
                                foreach (var id in response.PresetIds)
                                {
                                    // Each reported id becomes one GetPresetName for the same
                                    // storage. Duplicate ids would add duplicate queries.
                                    Add(new GetPresetName(cmd.Storage, id));
                                }
                            }
                            m_CommandsAdded = true;
                        }
    
                        break;
                }
        }
    }
}

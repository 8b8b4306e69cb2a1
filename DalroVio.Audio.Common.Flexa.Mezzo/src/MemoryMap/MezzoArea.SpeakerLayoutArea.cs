/*
 * Lays out the speaker layout area as two contiguous child areas: a routing configuration that
 * holds one width-4 entry, and a speaker settings area whose three sub-area properties are
 * declared in this partial class. Each child is built with this as its parent and with bounds from
 * CalculateChildAddress, and is then registered through AddField.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{ 
    public partial class MezzoArea
    {
        #region Area Class: SpeakerLayoutArea

        
        /// <summary>
        /// Describes the Speaker
        /// </summary>
        public partial class SpeakerLayoutArea : MemoryAreaDetailed
        { 
            public RoutingConfigurationArea RoutingConfiguration { get; private set; } 
            public SpeakerSettingsArea SpeakerSettings { get; private set; } 
            public SpeakerLayoutArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
            {
                // Routing covers 0x5000 to 0x5004, which is four units for its single width-4
                // field, and SpeakerSettings begins at 0x5004, exactly where routing ends.
                RoutingConfiguration = AddField(new RoutingConfigurationArea(this, CalculateChildAddress(0x5000), CalculateChildAddress(0x5004)));
                // 0x62F4 − 0x5004 = 0x12F0, so the settings area spans 4848 units.
                SpeakerSettings = AddField(new SpeakerSettingsArea(this, CalculateChildAddress(0x5004), CalculateChildAddress(0x62F4)));
            }

            #region Area Class: RoutingConfigurationArea

            public class RoutingConfigurationArea : MemoryAreaDetailed
            { 
                public MemoryAreaDetailed Routing { get; private set; }  
                public RoutingConfigurationArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                {
                    // Uses the ISP4XSharkRoutingType entry type rather than a plain integer, under
                    // the key flexa.internalrouting.configuration.
                    Routing = AddField(4, Types.ISP4XSharkRoutingType, "flexa.internalrouting.configuration");
                }
            }
            #endregion
            #region Area Class: SpeakerSettingsArea

            public partial class SpeakerSettingsArea : MemoryAreaDetailed
            { 
                /// <summary>
                /// The three sub-area properties have private setters, so only code inside
                /// SpeakerSettingsArea can assign them.
                /// </summary>
                public SpeakerDescriptionArea SpeakerDescription { get; private set; } 
                public BrandNameArea BrandName { get; private set; } 
                public FamilyNameArea FamilyName { get; private set; } 
            }
            #endregion
        }
        #endregion
    }
}

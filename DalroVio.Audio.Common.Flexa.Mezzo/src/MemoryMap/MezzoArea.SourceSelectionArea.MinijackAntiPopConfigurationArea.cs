/*
 * Defines the minijack anti-pop configuration inside the source selection area. Its constructor
 * registers a four-unit EnableArea child and then reserves space with AddSpace, while EnableArea
 * registers one width-1 UIntType noise-gate entry for each of the source indices 0 to 3.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea
    {
        public partial class SourceSelectionArea
        { 
            public partial class MinijackAntiPopConfigurationArea : MemoryAreaDetailed
            { 
                public MinijackAntiPopConfigurationArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                {
                    // The child spans CalculateChildAddress(0x2500) up to
                    // CalculateChildAddress(0x2504), which is four units and matches the four
                    // width-1 entries that EnableArea registers.
                    Enable = AddField(new EnableArea(this, CalculateChildAddress(0x2500), CalculateChildAddress(0x2504)));
                    // Five AddSpace(16) calls reserve 80 units in total after the enable block and
                    // create no properties.
                    AddSpace(16);
                    AddSpace(16);
                    AddSpace(16);
                    AddSpace(16);
                    AddSpace(16);
                }

                #region Field Class: EnableArea
             
                public class EnableArea : MemoryAreaDetailed
                { 
                    public MemoryAreaDetailed EnableCH1 { get; private set; }
                    public MemoryAreaDetailed EnableCH2 { get; private set; }
                    /// <summary>
                    /// The entries for sources 2 and 3 are still registered, so keys for all four
                    /// source indices 0 to 3 stay in the layout.
                    /// </summary>
                    public MemoryAreaDetailed DeprecatedEnableCH3 { get; private set; }
                    public MemoryAreaDetailed DeprecatedEnableCH4 { get; private set; }
         
                    public EnableArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                    { 
                        EnableCH1 = AddField(1, Types.UIntType, "flexa.inputsource.0.sourceselector.noisegateenable");
                        EnableCH2 = AddField(1, Types.UIntType, "flexa.inputsource.1.sourceselector.noisegateenable");
                        DeprecatedEnableCH3 = AddField(1, Types.UIntType, "flexa.inputsource.2.sourceselector.noisegateenable");
                        DeprecatedEnableCH4 = AddField(1, Types.UIntType, "flexa.inputsource.3.sourceselector.noisegateenable");
                    }
          
                }
        
                #endregion

            }

        }
    }
}

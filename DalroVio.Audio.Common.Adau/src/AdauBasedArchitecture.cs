using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Adau.Commands.DSP;

namespace DalroVio.Audio.Common.Adau
{
    using Adau;
    using Entities;

    /// <summary>
    /// Helper class about available resources for input and outputs based on the model/device.
    /// The instance is a matrisx of all possibile configurations. Each row is for input resources and each column is for output resources
    /// </summary>
    static public class AdauBasedArchitecture
    {
        #region Properties
       
        /// <summary>
        /// Each entry is an (inputs, outputs) pair, and the list is indexed by the integer value of
        /// an AdauBasedConfig. Reordering or inserting entries therefore changes what every config
        /// value means. Pairs go up in outputs and then in inputs, for example (1,1) at index 0 and
        /// (2,4) at index 6.
        /// </summary>
        public static readonly List<Pair<int, int>> InputsOutputs = new List<Pair<int, int>>
                                                                        {
                                                                            new Pair<int, int>(1, 1), 
                                                                            new Pair<int, int>(1, 2), 
                                                                            new Pair<int, int>(1, 3), 
                                                                            new Pair<int, int>(1, 4), 
                                                                            new Pair<int, int>(2, 2),
                                                                            new Pair<int, int>(2, 3),
                                                                            new Pair<int, int>(2, 4) 
                                                                        };

        /// <summary>
        /// This is the last pair, (2, 4). It stays the largest only while the list is kept in
        /// ascending order.
        /// </summary>
        public static readonly Pair<int, int> MaxInputsOutputs = InputsOutputs.Last();
        #endregion

#region Methods
        /// <summary>
        /// Get the total number of channels based on configuration rows. Use this method to get the total number of input or output channels based on configurations
        /// </summary>
        /// <param name="configs"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        static public int ChannelsTotalNumber(AdauBasedConfig[] configs, bool output = true)
        {
            // An empty configs array gives 0. A config value outside 0..6 makes the indexer throw
            // ArgumentOutOfRangeException.
            var total = 0;
            foreach (var cfg in configs)
            {
                // This adds up outputs by default and inputs when output is false. For example,
                // configs mapping to (1,2) and (2,4) give 6 outputs or 3 inputs.
                if(output)
                    total += InputsOutputs[(int)cfg].Second;
                else
                    total += InputsOutputs[(int)cfg].First;
                
            }

            return total;
        }
        #endregion
    }
}

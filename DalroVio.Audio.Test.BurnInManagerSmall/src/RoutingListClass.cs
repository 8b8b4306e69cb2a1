using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// Content of a routing file: the phases a DUT must pass, in order.
    /// </summary>
    [Serializable]
    public class RoutingListClass
    {
        public List<BurnIn_Routing> GetRoutingListClass { get; set; }

        public RoutingListClass()
        {
            GetRoutingListClass = new List<BurnIn_Routing>();
        }
    }
}

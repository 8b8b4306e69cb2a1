/*
 * Marker attribute with no data; only its presence on a target carries meaning.
 */
using System;

namespace DalroVio.ArmoniaProMan.Common.CustomAttribute
{
    public class DenyEnergySaveSDPWS : System.Attribute
    {
        public DenyEnergySaveSDPWS() : base()
        {

        }
    }
}

/*
 * Marker attribute carrying no data, recognised only by its type.
 */
namespace DalroVio.ArmoniaProMan.Common.CustomAttribute
{
    public class DisableExternalGainAttribute : System.Attribute
    {
        public DisableExternalGainAttribute() : base()
        {

        }
    }
}

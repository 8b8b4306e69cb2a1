/*
 * Carries an on/off value, optionally tied to a control Id.
 */
namespace DalroVio.Audio.Extensions.InstallationViews.Server.Models
{
    public class PowerControlValues
    {
        public uint? Id { get; set; }
        public bool Value { get; set; }
    }
}

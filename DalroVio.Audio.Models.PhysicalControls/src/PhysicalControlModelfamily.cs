/*
 * Defines the device family for physical controls, identified by a fixed GUID, with a lazily
 * created shared instance.
 */
using DalroVio.Entities;
namespace DalroVio.Audio.Models.PhysicalControls
{
    public class PhysicalControlModelfamily : DeviceFamily
    {
        private static PhysicalControlModelfamily m_istance;
        public static PhysicalControlModelfamily Istance
        {
            get { return m_istance ?? (m_istance = new PhysicalControlModelfamily());}
        }
        public PhysicalControlModelfamily() : base("{BC6650EC-99C5-4516-8159-4181EE6D1BA0}", null)
        {
            Description = "A physical control";
        }
    }
}

/*
 * Makes existence a settable flag on an object that raises property-changed notifications.
 */
using System.ComponentModel;

namespace DalroVio.Entities.Components
{
    public interface IExist : INotifyPropertyChanged
    {
        bool Exist
        {
            get;
            set;
        }
    }
}

/*
 * Receives two parameterless callbacks, one named for children status being set and one for it
 * starting.
 */
namespace DalroVio.Entities;

public interface INotifyChildreStatusSet
{
    void onChildrenStatusSet();
    void onChildrenStatusStarted();
}

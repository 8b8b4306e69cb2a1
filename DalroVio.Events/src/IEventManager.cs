namespace DalroVio.Events;

using System.Collections.Generic;
using DalroVio.Collections.ObjectModel;
using DalroVio.Events.Logging;
using DalroVio.Events.Models;

/// <summary>
/// Tracks the events of the monitored objects: the ones active now and the history of raises and
/// clears.
/// </summary>
public interface IEventManager
{
    SimpleReadOnlyObservableCollection<ActivatedEventData> ActiveEvents { get; }

    SimpleReadOnlyObservableCollection<EventLogEntry> EventRegistry { get; }

    void RegisterEventDefinition(EventDefinition eventDefinition);

    void RegisterEventDefinition(IEnumerable<EventDefinition> eventDefinitions);

    void RegisterEventDefinition(IEventDefinitionProvider provider);

    List<string> GetRegisteredEventsId();

    void SetEventLogPath(string newPath);

    void StartMonitoring(object target);

    void StopMonitoring(object target);

    void RemoveAllActiveEventsRelativeToTarget(object target);

    void ClearLogRegister();

    void ClearActiveEvents();

    void SignalShutdown();
}

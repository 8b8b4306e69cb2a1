namespace DalroVio.Events;

using System.Collections.Generic;

/// <summary>
/// An object (device model, feature, system) that declares the events it can raise.
/// </summary>
public interface IEventDefinitionProvider
{
    IEnumerable<EventDefinition> GetEventDefinitions();
}

/*
 * Describes an editable component over several merged editable components, exposing base and
 * merged states and a preview built from a given base state.
 */
using System.Collections.Generic;

namespace DalroVio.Entities.Components;

public interface IEditableMultiComponent : IEditableComponent
{
    IEnumerable<IEditableComponent> MergedComponents { get; }

    object BaseEditableState { get; set; }

    object MergedEditableState { get; }

    /// <summary>
    /// Callers typed as this interface see this get-only EditableState; the inherited setter stays
    /// reachable through IEditableComponent.
    /// </summary>
    new object EditableState { get; }

    object PreviewEditableState(object baseState);
}

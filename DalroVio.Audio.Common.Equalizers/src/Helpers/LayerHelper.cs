using System.Linq;

using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Equalizers.Helpers;

/// <summary>
/// Helper for the methods available in <see cref="ILayer"/> operations <see cref="ILayer.ToggleSwitchAB"/> and <see cref="ILayer.CopyCurrentToSecondStatus"/>
/// </summary>
public static class LayerHelper
{
	/// <summary>
	/// Check if alternative state is set and holds filter settings.
	/// </summary>
	public static bool AreStatusesInConflict(ILayer layer)
	{
		// Both slots must exist; a layer without them cannot store or select an alternative
		// setting, so the call fails instead of returning false.
		if (layer.SecondStatus is null || layer.IsSelectedSecondStatus is null)
		{
			throw new System.Exception("Not available when the layer is in read-only mode.");
		}

		// An empty spare slot holds nothing that could be overwritten, so there is no conflict.
		if (layer.SecondStatus.EditableState is null)
		{
			return false;
		}

		var statusRegistry = layer.SecondStatus.EditableState.Registry;
		var filterKey      = "Filters";

		// Matches by prefix and ignores case, so any key starting with "Filters", such as
		// "filters.1", counts as filter settings.
		if (statusRegistry.Keys.Any(key => key.StartsWith(filterKey, System.StringComparison.OrdinalIgnoreCase)))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Copy current state of the layer's equalizer to the alternative state.
	/// </summary>
	/// <exception cref="System.Exception">
	/// Layer 'isSelected' info is not available
	/// - this could mean the block is in read-only mode.
	/// </exception>
	public static void CopyCurrentToSecondStatus(ILayer layer)
	{
		if (layer.SecondStatus is null || layer.IsSelectedSecondStatus is null)
		{
			throw new System.Exception("Not available when the layer is in read-only mode.");
		}

		var filtersEditableState = layer.GetStatus();

		// The slot values are stored in the registry too; remove them so the copy does not carry
		// the A/B bookkeeping into the spare slot.
		filtersEditableState.Registry.Remove(layer.IsSelectedSecondStatus.Name.ToLower());
		filtersEditableState.Registry.Remove(layer.SecondStatus.Name.ToLower());

		layer.SecondStatus.EditableState = filtersEditableState;
	}

	/// <summary>
	/// Toggle switch between current and alternative states.
	/// </summary>
	/// <exception cref="System.Exception">
	/// Layer 'isSelected' info is not available
	/// - this could mean the block is in read-only mode.
	/// </exception>
	public static void ToggleSwitchAB(ILayer layer)
	{
		if (layer.SecondStatus is null || layer.IsSelectedSecondStatus is null)
		{
			throw new System.Exception("Not available when the layer is in read-only mode.");
		}

		// Marks the root as busy for the whole switch; the finally block always clears the flag,
		// even if a step throws.
		var isSetting = layer.RootElement() as IHandleIsSettingStatus;

		try
		{
			isSetting?.SetIsSettingStatus(true);

			LogManager.WriteInformation($"Switching layer config {(layer.IsSelectedSecondStatus.EditableState ? "B -> A" : "A -> B")}");

			var fromStatus = layer.SecondStatus.EditableState;
			// Captured before SetStatus or Reset changes the layer, so the spare slot receives the
			// setting being left.
			var toStatus   = layer.GetStatus(StatusOperation.Future);

			// An empty spare slot means B was never stored; the layer falls back to its defaults
			// instead of applying null.
			if (fromStatus is not null)
			{
				toStatus.Registry.Remove(layer.IsSelectedSecondStatus.Name.ToLower());
				fromStatus.Registry.Remove(layer.IsSelectedSecondStatus.Name.ToLower());
				toStatus.Registry.Remove(layer.SecondStatus.Name.ToLower());
				fromStatus.Registry.Remove(layer.SecondStatus.Name.ToLower());

				layer.SetStatus(fromStatus, StatusOperation.Future);
			}
			else
			{
				layer.Reset();
			}

			layer.SecondStatus.EditableState             = toStatus;
			// Flipped last, after both settings are exchanged, so the flag always matches the
			// setting now in use.
			layer.IsSelectedSecondStatus.EditableState = !layer.IsSelectedSecondStatus.EditableState;
		}
		finally
		{
			isSetting?.SetIsSettingStatus(false);
		}
	}
}

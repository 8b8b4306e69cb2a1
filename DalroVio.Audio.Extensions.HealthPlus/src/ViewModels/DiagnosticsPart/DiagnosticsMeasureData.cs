/*
 * Base record for a diagnostics measurement that holds the item id, result and time stamp. It
 * turns them to and from a BaseStatus registry keyed by property names, and derived records extend
 * both directions with their own keys.
 */
using DalroVio.Entities;
using System;

#nullable enable

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;

public abstract record class DiagnosticsMeasureData(string ItemId, DiagnosticsMeasureResult Result,
    DateTime TimeStamp)
{
    protected static void GetInfoFromStatus(BaseStatus status, out string itemId,
        out DiagnosticsMeasureResult result, out DateTime timeStamp)
    {
        itemId = (string)status.Registry[nameof(ItemId)];
        result = (DiagnosticsMeasureResult)(Int32)status.Registry[nameof(Result)];
        timeStamp = (DateTime)status.Registry[nameof(TimeStamp)];
    }

    public virtual BaseStatus GetStatus() => new()
    {
        Registry =
        {
            [nameof(ItemId)] = ItemId,
            [nameof(Result)] = (Int32)Result,
            [nameof(TimeStamp)] = TimeStamp
        }
    };
}

using System;

namespace DalroVio.Audio.Extensions.EQCurves.Model;

/// <summary>
/// Helpers for the items of the curves list.
/// </summary>
public static class ListItemsUtilities
{
    /// <summary>
    /// The wrapper the math panel shows for a list item: a folder wrapper (with wrappers of its
    /// sub-items) for a folder, a curve wrapper for a curve.
    /// </summary>
    public static BaseMathWrapper GetMathWrapper(this BaseListItem item)
    {
        switch (item)
        {
            case FolderListItem folder:
                return new MathFolderWrapper(folder);
            case CurveListItem curve:
                return new MathCurveWrapper(curve);
            default:
                throw new ArgumentException("No math wrapper for a list item of type " + item?.GetType().Name, nameof(item));
        }
    }
}

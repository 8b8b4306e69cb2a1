using System.ComponentModel;

namespace DalroVio.Collections;

/// <summary>
/// Enumeration of the strategies used to resolve starvation of lower priority items
/// </summary>
public enum StarvationResolutionStrategy : byte
{
    /// <summary>
    /// Stored as a byte with explicit values; the Description text is each strategy's display
    /// label.
    /// </summary>
    [Description("Bubble to the highest priority")]
    BubbleToHighestPriority = 0,

    [Description("Bubble to the higher priority available")]
    BubbleToHigherPriority = 1,

    [Description("Bubble to the next priority")]
    BubbleToNextPriority = 2,

    [Description("Raise the priority by one level for each threshold waited")]
    AgePenalty = 3
}

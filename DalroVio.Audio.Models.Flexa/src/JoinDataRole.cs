using System;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Role of a way (or of a routing cell) in how the internal routing joins ways: bridged,
    /// grouped or independent, and where the cell sits in the drawn group. A cell may combine
    /// roles (a source that is also a junction), so each role is one bit; Unassigned is none.
    /// No value is given by the sources: one bit each in the order the callers first meet them.
    /// </summary>
    [Flags]
    public enum JoinDataRole
    {
        Unassigned = 0,
        BottomRC = 1 << 0,
        TopRC = 1 << 1,
        Src = 1 << 2,
        Sink = 1 << 3,
        Junction = 1 << 4,
        BridgeMaster = 1 << 5,
        IndependentFirst = 1 << 6,
        IndipendentLast = 1 << 7,
        Generic = 1 << 8,
        Left = 1 << 9,
        Right = 1 << 10,
        Mono = 1 << 11,
        Slave = 1 << 12,
        Reference = 1 << 13,
        LeftDualPortion = 1 << 14,
        LeftTriPortion = 1 << 15,
        Single = 1 << 16,
    }
}

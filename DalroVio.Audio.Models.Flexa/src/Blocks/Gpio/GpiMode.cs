/*
 * A long-backed flag set in which each named member takes its own bit, from bit 0 up to bit 31, so
 * members combine with bitwise OR; None, being zero, means no bit is set.
 */
using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Blocks.Gpio
{
    [Flags]
    public enum GpiMode : long
    {
        None = 0,
        HandledBy4221 = (1 << 0),
        StandbyTrigger = (1 << 1),
        Vca1 = (1 << 2),
        Vca2 = (1 << 3),
        Vca3 = (1 << 4),
        Vca4 = (1 << 5),
        Vca5 = (1 << 6),
        Vca6 = (1 << 7),
        Vca7 = (1 << 8),
        Vca8 = (1 << 9),
        Mute1 = (1 << 10),
        Mute2 = (1 << 11),
        Mute3 = (1 << 12),
        Mute4 = (1 << 13),
        Mute5 = (1 << 14),
        Mute6 = (1 << 15),
        Mute7 = (1 << 16),
        Mute8 = (1 << 17),
        VcaMaster = (1 << 18),
        MutePolarity = (1 << 19),
        SsForce1 = (1 << 20),
        SsForce2 = (1 << 21),
        SsForce3 = (1 << 22),
        SsForce4 = (1 << 23),
        SsForce5 = (1 << 24),
        SsForce6 = (1 << 25),
        SsForce7 = (1 << 26),
        SsForce8 = (1 << 27),
        SsForcePolarity = (1 << 28),
        SsForcePriority1 = (1 << 29),
        SsForcePriority2 = (1 << 30),
        /// <summary>
        /// Written with 1L because 1 &lt;&lt; 31 on an int gives int.MinValue, which would
        /// sign-extend into every upper bit of the long.
        /// </summary>
        SsForcePriority3 = (1L << 31),
    }
}

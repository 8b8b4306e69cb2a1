/*
 * Maps raw single-byte device readings through fixed linear formulas, e.g. attenuation byte 10
 * gives -10.0 and back.
 */
using System;

namespace DalroVio.Audio.Network.Protocols.RCP;

public static class QDConverter
{
    public static byte ToTemperature(byte value) => (byte)Math.Round(0.422 * value + 20.7);

    public static double ToOutputAttenuation(byte value) => (2.0 * value) - 30.0;
    public static byte FromOutputAttenuation(double value) => (byte)((value + 30.0) / 2);
}

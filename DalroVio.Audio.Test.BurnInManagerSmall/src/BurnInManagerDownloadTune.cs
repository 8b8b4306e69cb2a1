/*
 * Sets the J-Link programming time limit, in milliseconds, which the DSP programming loop splits
 * into fixed polls.
 */
using DalroVio.Audio.Test.Measurement;
using System.Security.Cryptography;
using static System.Windows.Forms.DataFormats;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    partial class BurnInManager
    {
        const int JLINKPROGRAM_TIMEOUTMS = 40000;
    }
}

/*
 * Exception thrown when a crossover uses the hybrid FIR alignment.
 */
using System;

namespace DalroVio.Audio.Windows
{
    public class HybridFirMissingException : Exception
    {
        public HybridFirMissingException()
        {
        }
    }
}

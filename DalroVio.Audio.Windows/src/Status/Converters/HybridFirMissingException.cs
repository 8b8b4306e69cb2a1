/*
 * Exception type that carries nothing beyond the defaults of Exception.
 */
using System;

namespace DalroVio.Audio.Windows.Status.Converters;

public class HybridFirMissingException : Exception
{
    public HybridFirMissingException()
    {
        
    }
}

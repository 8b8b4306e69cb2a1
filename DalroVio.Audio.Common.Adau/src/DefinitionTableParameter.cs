/*
 * Pairs two UInt16 values, Address and Parameters, which the constructor sets once and which
 * cannot change afterwards.
 */
using System;

namespace DalroVio.Audio.Common.Adau
{
    public class DefinitionTableParameter
    {
        public UInt16 Address { get; private set; }
        public UInt16 Parameters { get; private set; }

        public DefinitionTableParameter(UInt16 address, UInt16 parameters)
        {
            Address = address;
            Parameters = parameters;
        }
    }
}

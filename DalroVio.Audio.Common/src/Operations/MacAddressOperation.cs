/*
 * Operation that carries a PhysicalAddress, assigned once in the constructor and stored as given.
 */
using DalroVio.Entities;
using System.Net.NetworkInformation;

namespace DalroVio.Audio.Common.Operations
{
    public class MacAddressOperation : Operation
    {
        public PhysicalAddress PhysicalAddress { get; }

        public MacAddressOperation(PhysicalAddress pa)
        {
            PhysicalAddress = pa;
        }
    }
}

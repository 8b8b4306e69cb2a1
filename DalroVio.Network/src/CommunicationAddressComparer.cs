/*
 * Orders CommunicationAddress values for sorting, sending both the generic and the untyped
 * comparisons through one null-aware rule.
 */
using System.Collections;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Communication;

namespace DalroVio.Network
{
    public class CommunicationAddressComparer : IComparer<CommunicationAddress>, IComparer
    {
        public int Compare(object x, object y)
        {
            // Arguments of any other type turn into null here, so they sort like null addresses.
            return Compare(x as CommunicationAddress, y as CommunicationAddress);
        }

        public int Compare(CommunicationAddress x, CommunicationAddress y)
        {
            // A null x sorts first, and two nulls are equal; otherwise x.CompareTo decides, even
            // when y is null.
            return x is null ? (y is null ? 0 : -1) : x.CompareTo(y);
        }
    }
}

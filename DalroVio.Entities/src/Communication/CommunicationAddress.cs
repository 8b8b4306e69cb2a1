/*
 * Wraps an address object and classifies it at construction as an IP address, a serial address or
 * unknown. Equality and hashing use both the wrapped address and that classification. Ordering
 * first ranks by kind, Unknown before SerialPort before IpAddress, and only compares the addresses
 * themselves when both have the same kind. A null address sorts before every non-null one.
 */
using System;
using System.Collections;
using System.Net;
using DalroVio.Extensions;

namespace DalroVio.Entities.Communication
{
    public class CommunicationAddress: IComparable<CommunicationAddress>, IComparable, IEquatable<CommunicationAddress>
    {
        /// <summary>
        /// Wraps a null address, so its kind is Unknown and ToString gives an empty string; any
        /// other CommunicationAddress(null) compares equal to it.
        /// </summary>
        public static CommunicationAddress Empty = new CommunicationAddress(null);
        public object Address { get; }
        public CommunicationAddressType AddressType { get; }

        public CommunicationAddress(object address)
        {
            // Classification depends only on the runtime type of the argument; a string, or
            // anything else, becomes Unknown.
            if (address is IPAddress)
            {
                this.AddressType = CommunicationAddressType.IpAddress;
            }
            else if (address is SerialAddress)
            {
                this.AddressType = CommunicationAddressType.SerialPort;
            }
            else
            {
                this.AddressType = CommunicationAddressType.Unknown;
            }
            this.Address = address;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact same runtime type, so a subclass instance is never equal to a
            // base instance through this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return this.Equals((CommunicationAddress)obj);
        }

        public override int GetHashCode()
        {
            // Combines the address hash with the kind; for a null address this comes down to 0 ^
            // (int)AddressType.
            return ((this.Address != null ? this.Address.GetHashCode() : 0) * 397) ^ ((int)this.AddressType);
        }

        public override string ToString()
        {
            return (Address?.ToString() ?? string.Empty);
        }

        public static bool operator ==(CommunicationAddress x, CommunicationAddress y)
        {
            if (x is not null)
            {
                return x.Equals(y);
            }
            return y is null;
        }

        public static bool operator !=(CommunicationAddress x, CommunicationAddress y)
        {
            return !(x == y);
        }

        public static bool operator <(CommunicationAddress x, CommunicationAddress y)
        {
            // A null left operand throws, while a null right operand gives false, because
            // CompareTo(null) returns 1.
            if (x is null)
            {
                throw new ArgumentNullException(nameof(x));
            }
            return x.CompareTo(y) < 0;
        }

        public static bool operator >(CommunicationAddress x, CommunicationAddress y)
        {
            // Defined as the negation of <=, so it also throws on a null left operand, and x >
            // null is true.
            return !(x <= y);
        }

        public static bool operator <=(CommunicationAddress x, CommunicationAddress y)
        {
            if (x is null)
            {
                throw new ArgumentNullException(nameof(x));
            }
            return x.CompareTo(y) <= 0;
        }

        public static bool operator >=(CommunicationAddress x, CommunicationAddress y)
        {
            // Defined as the negation of <, so x >= null is true.
            return !(x < y);
        }

        public int CompareTo(object obj)
        {
            // An object that is not a CommunicationAddress becomes null through the as cast, so
            // this instance sorts after it instead of throwing.
            return this.CompareTo(obj as CommunicationAddress);
        }

        public int CompareTo(CommunicationAddress other)
        {
            if (other is null)
            {
                return 1;
            }
            CommunicationAddressType addressType = this.AddressType;
            CommunicationAddressType type = other.AddressType;
            // Different kinds are ranked without looking at the addresses: IpAddress is the
            // greatest and Unknown the least.
            if (addressType != type)
            {
                if (addressType == CommunicationAddressType.IpAddress)
                {
                    return 1;
                }
                if (type == CommunicationAddressType.IpAddress)
                {
                    return -1;
                }
                if (addressType == CommunicationAddressType.Unknown)
                {
                    return -1;
                }
                if (type == CommunicationAddressType.Unknown)
                {
                    return 1;
                }
                // Reached only when the kinds differ and neither one is IpAddress or Unknown.
                return 0;
            }
            switch (this.AddressType)
            {
                case CommunicationAddressType.IpAddress:
                    return ((IPAddress)this.Address).Compare((IPAddress)other.Address);
                case CommunicationAddressType.SerialPort:
                    return ((SerialAddress)this.Address).CompareTo((SerialAddress)other.Address);
                case CommunicationAddressType.Unknown:
                    // Comparer.Default treats two nulls as equal and null as less than a value,
                    // and it throws ArgumentException when neither object implements IComparable.
                    return Comparer.Default.Compare(this.Address, other.Address);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public bool Equals(CommunicationAddress other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The static object.Equals compares the addresses by value when their type overrides
            // Equals, as IPAddress does.
            return Equals(this.Address, other.Address) && this.AddressType == other.AddressType;
        }
    }
}

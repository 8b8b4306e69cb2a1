/*
 * Marker attribute carrying no data; only its presence on a member counts.
 */
using System;

namespace DalroVio.WebSDK.Attributes;

public class SubCircualReferenceAttribute : Attribute
{
    public SubCircualReferenceAttribute()
    {
    }
}

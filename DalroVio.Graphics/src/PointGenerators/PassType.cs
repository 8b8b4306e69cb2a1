/*
 * Lists two byte-backed pass scales, each with a display name from its Description attribute.
 */
using System.ComponentModel;

namespace DalroVio.Graphics.PointGenerators;

public enum PassType : byte
{
    [Description("Linear")]
    Linear = 0,
    [Description("Logarithmic")]
    Logarithmic = 1
}

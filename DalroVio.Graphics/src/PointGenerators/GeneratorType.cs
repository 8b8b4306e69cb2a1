/*
 * Names seven curve shapes, stored as fixed byte values 0 to 6.
 */
namespace DalroVio.Graphics.PointGenerators;

public enum GeneratorType : byte
{
    Linear = 0,
    Cosinusoidal = 1,
    Sinusoidal = 2,
    Exponential = 3,
    Logarithmic = 4,
    Gaussian = 5,
    Polynomial = 6
}

/*
 * Carries no data beyond what BaseOperation provides.
 */
namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class ArmPlayOperation : BaseOperation
    {
    }
}

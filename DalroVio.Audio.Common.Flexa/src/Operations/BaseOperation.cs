/*
 * Shared base for this assembly's operation results.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class BaseOperation : Operation
    {
    }
}

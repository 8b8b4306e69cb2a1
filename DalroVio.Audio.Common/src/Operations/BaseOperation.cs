/*
 * Empty Operation subclass; the logo request operation derives from it.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations
{
    public class BaseOperation : Operation
    {
    }
}

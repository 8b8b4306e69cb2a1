using System.ServiceModel;
using DalroVio.Audio.Common.WCFService.OperationContracts;

namespace Armonia.WCFService
{
    /// <summary>
    /// The service contract the plug-in's host publishes: the processing-configuration operations of
    /// IEaseFocus, under the program's own contract name.
    /// </summary>
    [ServiceContract]
    public interface IArmoniaWCFService : IEaseFocus
    {
    }
}

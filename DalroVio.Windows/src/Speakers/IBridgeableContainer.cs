/*
 * Declares a contract for containers that check and carry out bridging or unbridging of
 * speakerables, with success reported as a boolean.
 */
using System.Collections.Generic;
using DalroVio.Entities;

namespace DalroVio.Windows.Speakers
{
    public interface IBridgeableContainer : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId
    {
        bool CanBridgeWays(List<ISpeakerable> ways);
        bool CanUnbridgeWays(List<ISpeakerable> ways);
        bool TryBridgeWays(List<ISpeakerable> ways);
        bool TryUnbridgeWays(List<ISpeakerable> ways);
    }
}

/*
 * Container contract for bridging and unbridging a list of speaker ways: Can* methods ask whether
 * it is possible, and Try* methods attempt it and return success as a bool.
 */
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Windows.Speakers
{
    public interface IBridgeableContainer : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId
    {
        bool CanBridgeWays(List<ISpeakerable> ways);
        bool CanUnbridgeWays(List<ISpeakerable> ways);

        bool TryBridgeWays(List<ISpeakerable> ways);
        bool TryUnbridgeWays(List<ISpeakerable> ways);
    }
}

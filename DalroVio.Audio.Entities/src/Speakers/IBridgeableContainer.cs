/*
 * Container that tests bridging or unbridging a list of ways with the Can methods and attempts it
 * with the Try methods, each returning a bool.
 */
using System.Collections.Generic;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.Speakers;

public interface IBridgeableContainer : IComponentContainer
{
    bool CanBridgeWays(List<ISpeakerable> ways);

    bool CanUnbridgeWays(List<ISpeakerable> ways);

    bool TryBridgeWays(List<ISpeakerable> ways);

    bool TryUnbridgeWays(List<ISpeakerable> ways);
}

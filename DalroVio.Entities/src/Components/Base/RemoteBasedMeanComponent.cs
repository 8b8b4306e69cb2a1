/*
 * A mean component named "RemoteState" that is fed by a remote double-valued component and checks
 * values with a validation callback; an optional extra callback can veto each start of the
 * computation.
 */
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Generic;
using System;

namespace DalroVio.Entities.Components.Base
{
  public class RemoteBasedMeanComponent : MeanComponent
  {
    private readonly Func<bool> m_CanStartComputationCallback;

    public RemoteBasedMeanComponent(IComponentContainer container, IStateDetails<double> stateDetails, IRemoteComponent<double> component, Func<double, bool> validationCallback, Func<bool> canStartComputationCallback)
      : base(container, stateDetails, component, "RemoteState", validationCallback)
    {
      m_CanStartComputationCallback = canStartComputationCallback;
    }


    public override bool StartComputation()
    {
      // A null callback allows the start; the callback runs first and short-circuits, so the base
      // computation is never started when it returns false.
      return (m_CanStartComputationCallback is null || m_CanStartComputationCallback.Invoke()) && base.StartComputation();
    }
  }
}

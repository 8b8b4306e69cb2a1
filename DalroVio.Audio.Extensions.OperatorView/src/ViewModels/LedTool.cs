/*
 * LED widget that shows the system-wide alarm state from IAlarmService. It takes the service's
 * last alarm type when constructed, then follows each OnAlarmChange event and pushes the new value
 * to the web side by element Id. Unregister detaches the handler.
 */
using System.ComponentModel.Composition;
using DalroVio.Audio.Extensions.OperatorView.Services;
using DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj;
using Armonia.Common;
using Armonia.UI;
using Caliburn.Micro;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LedTool: BaseLedTool
    {
        private readonly IAlarmService m_alarmService;

        [ImportingConstructor]
        public LedTool(IAlarmService alarmService)
        {
            m_alarmService = alarmService;
            m_alarmService.OnAlarmChange += AlarmChangeServiceOnOnAlarmChange;
            // Seeds the LED so it is correct before the first change event arrives.
            AlarmType = m_alarmService.LastAlarmType;
            CanShowItemDetails = true;
        }

        private void AlarmChangeServiceOnOnAlarmChange(object sender, AlarmEventArgs alarmEventArgs)
        {
            AlarmType = alarmEventArgs.AlarmType;
            // The web side receives the alarm as the enum's integer value.
            Web.OwWebHubWrapper.UpdateElement(Id, (int)AlarmType);
        }


        public override void ShowItemDetails()
        {
            // Details open the general system status view rather than a specific entity.
            UICommands.ShowSystemStatus.Execute(null, null);
        }

        public override void Unregister()
        {
            base.Unregister();
            m_alarmService.OnAlarmChange -= AlarmChangeServiceOnOnAlarmChange;
        }
    }
}

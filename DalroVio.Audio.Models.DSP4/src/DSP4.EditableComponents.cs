/*
 * Lists the component containers of this DSP4 device for user editing by walking its child tree.
 * Each direct child is produced first, followed by whatever further containers are reported
 * beneath it, before moving on to the next child.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities;
using DalroVio.Events.Interfaces;

using DalroVio.Entities.Windows;
using DalroVio.Windows.Grouping;
using IProvideOverallMute = DalroVio.Entities.Interfaces.IProvideOverallMute;
namespace DalroVio.Audio.Models.DSP4
{
#pragma warning disable
    public partial class DSP4 : SynchronizableEntity, IFeatureable, IPresetManageable, ISupportPresetLoad, ISupportPresetSave, ISupportPresetLock, ISupportPresetImport, ISupportPresetManagement, ISupportOutputVoltageLevel, 
        IProvideGainReduction, IProvideMainsPresence, IProvideCurrentPresetInfo, ISupportPresetModified,ISupportInputProcessing, IFirmwareVersionsAwareComponentContainer,IGroupOverview, IGroupable,
        IProvideOverallMute, IProvideOverallPolarity, IProvideOverallGain, IProvideOverallDelay, IAdvancedGroupWrappable, IBasicGroupWrappable, ISupportAuxPresetCommand, IProvideRoleInfo, 
        IMonitorable, ILogMeasures, ISupportChannelAvailability, IProvideMainMute, IProvideWaysCount, IHaveDspLoadLimitations, ISupportBypassInputEq, IProvideWsMutes, ISupportEventDrivenCondition, IProvideEventSourceType, IActiveSpeaker,
        IHaveAudioProcessing, IArrayGroupableEntity, IProvideNetworkConfig, IProvideNetworkApplying, ISupportTuneSystemTest, IProvideRbMute, IProvideTemperature, IProvideTemperatureThresholds, IProvideDelayOnLoadingPreset

    {
        #region Methods

        /// <summary>
        /// This is a lazy iterator, so GetChildren is only called when enumeration starts, and
        /// again on each new enumeration. Any change to the children is seen on the next pass.
        /// </summary>
        public IEnumerable<IComponentContainer> GetAllEditableComponentsForUser()
        {
            foreach (var child in GetChildren())
            {
                // The parent is yielded before its descendants, so a caller that stops early still
                // gets the top-level containers first.
                yield return child;
                // Results are passed straight through. A container reported more than once is
                // yielded more than once.
                foreach (var subChild in GetAllChildrens(child))
                {
                    yield return subChild;
                }
            }
        }

        #endregion

    }
#pragma warning restore
}

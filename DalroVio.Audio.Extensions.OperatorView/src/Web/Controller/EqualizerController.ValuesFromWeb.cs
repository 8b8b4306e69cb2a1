using DalroVio.Audio.Extensions.OperatorView.ViewModels;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Controller
{
    public partial class EqualizerController
    {
        public const string FILTER_VALUE = "filter";

        /// <summary>
        /// Applies one change the web equalizer sends. ObjectType names what changed: the group's
        /// mute, gain or delay, under the names GET api/equalizer answers with and the magnifier
        /// pushes (muteValue, gainValue, delayValue), or one filter ("filter", an EQ_Filter whose id
        /// is layer * 32 + index in the layer). Filter gains are kept within the range of the
        /// filter's type. An unknown group, type or filter throws, so PUT answers 500.
        /// </summary>
        private void SetValueFromWeb(ref Common.Groups.IAdvancedGroup assignedGroup, ResultEQWrapper value)
        {
            if (assignedGroup == null)
                throw new InvalidOperationException("Group not found!");

            switch (value.ObjectType)
            {
                case MagnifierTool.MUTE_VALUE:
                    assignedGroup.Mute.EditableState = Convert.ToBoolean(value.ObjectValue, CultureInfo.InvariantCulture);
                    break;
                case MagnifierTool.GAIN_VALUE:
                    assignedGroup.Equalizer.Gain.EditableState = Convert.ToDouble(value.ObjectValue, CultureInfo.InvariantCulture);
                    break;
                case MagnifierTool.DELAY_VALUE:
                    assignedGroup.Equalizer.Delay.EditableState = Convert.ToDouble(value.ObjectValue, CultureInfo.InvariantCulture);
                    break;
                case FILTER_VALUE:
                    var eqFilter = ((JObject)value.ObjectValue).ToObject<EQ_Filter>();
                    var filter = getFilterFromId(ref assignedGroup, (int)eqFilter.id);
                    if (filter == null)
                        throw new ArgumentException($"Filter {eqFilter.id} not found");

                    filter.Enable.EditableState = eqFilter.enable;
                    filter.Type.EditableState = eqFilter.type;
                    filter.FrequencyA.EditableState = eqFilter.freq1;
                    filter.GainA.EditableState = getValidMinGainFromType(eqFilter.type, eqFilter.gain1);
                    filter.SlopeA.EditableState = eqFilter.slope1;
                    filter.FrequencyB.EditableState = eqFilter.freq2;
                    filter.GainB.EditableState = getValidMinGainFromType(eqFilter.type, eqFilter.gain2);
                    filter.SlopeB.EditableState = eqFilter.slope2;
                    break;
                default:
                    throw new ArgumentException($"Unknown equalizer value type '{value.ObjectType}'");
            }
        }
    }
}

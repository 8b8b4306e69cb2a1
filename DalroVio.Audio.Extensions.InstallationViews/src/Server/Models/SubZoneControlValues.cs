/*
 * Builds the gain state for one subzone control: reads the subzone's dB gain and its range, sends
 * the gain as a linear value, and allows stepping up or down only while the gain is unblocked and
 * inside the range. The range comes from the state's ranged details when present, otherwise from a
 * fixed fallback.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Entities.Components.Generic;
using DalroVio.Mathematics;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;

namespace DalroVio.Audio.Extensions.InstallationViews.Server.Models
{
    public class SubZoneControlValues
    {
        public OverflowValue<double> Gain { get; set; }

        public static SubZoneControlValues FromControl(SubZoneControl subZoneControl)
        {
            var subZone = subZoneControl.SubZone;
            // Without a subzone, Gain is null.
            if (subZone is null)
                return new SubZoneControlValues();

            //Usa il minimo e il massimo forniti dallo stato
            double maximum, minimum;
            if (((IProvideGain)subZone).ProvideGain.StateDetails is IRangedStateDetails<double> stateDetails)
            {
                minimum = stateDetails.Minimum;
                maximum = stateDetails.Maximum;
            }
            else
            {
                // Valori di default per Blaze/Brera
                minimum = -60;
                // Subzone fallback range is -60 to 0 dB, narrower than a zone's +15 dB maximum.
                maximum = 0;
            }

            // Limits are checked in dB. For example, -60 dB with a -60 minimum gives CanDecrease
            // false.
            double dbValue = ((IProvideGain)subZone).ProvideGain.EditableState;
            // A blocked gain disables both directions whatever the range, and Mismatch stays false
            // because only one subzone is shown.
            return new SubZoneControlValues
            {
                Gain = new OverflowValue<double>
                {
                    Value = ConversionHelper.DbToLinear(dbValue),
                    CanIncrease = !subZone.IsGainBlocked && dbValue < maximum,
                    CanDecrease = !subZone.IsGainBlocked && dbValue > minimum,
                    Mismatch = false
                }
            };
        }
    }
}

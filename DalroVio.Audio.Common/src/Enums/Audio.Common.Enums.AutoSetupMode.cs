/*
 * Voltage limits for auto setup, labelled through Description attributes; mode70 aliases _70.
 */
using System.ComponentModel;

namespace DalroVio.Audio.Common.Enums;

public enum AutoSetupMode {
    [Description("≤ 25 V")]
    _25 = 25,

    [Description("≤ 70 V")]
    _70 = 70,

    [Description("≤ 100 V")]
    _100 = 100,

    mode70 = _70,

    mode75 = 75,
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Messages;

namespace DalroVio.SmaartProtocol.Operations
{
    /// <summary>
    /// Reply that carries parameters: each supported key is turned into its value type (text,
    /// float, 64-bit timestamp, list of names or int, which also serves the enum keys). A value
    /// that does not convert makes the reply invalid; keys not in SupportedParams are skipped.
    /// </summary>
    public class EchoOperation : BaseSapiOperation
    {
        private static readonly string[] STRING_PARAMS =
        {
            SAPIConstants.SAPI_PARAM_VERSION, SAPIConstants.SAPI_PARAM_GROUP, SAPIConstants.SAPI_PARAM_MEAS,
            SAPIConstants.SAPI_PARAM_WINDOW, SAPIConstants.SAPI_PARAM_DEVICEMEA, SAPIConstants.SAPI_PARAM_CHMEA,
            SAPIConstants.SAPI_PARAM_DEVICEREF, SAPIConstants.SAPI_PARAM_CHREF, SAPIConstants.SAPI_PARAM_DEVICEOUT,
            SAPIConstants.SAPI_PARAM_CHOUT1, SAPIConstants.SAPI_PARAM_CHOUT2, SAPIConstants.SAPI_PARAM_NOISE,
            SAPIConstants.SAPI_PARAM_CAPTURE, SAPIConstants.SAPI_PARAM_COLOUR
        };

        private static readonly string[] FLOAT_PARAMS =
        {
            SAPIConstants.SAPI_PARAM_DELAY, SAPIConstants.SAPI_PARAM_MAGTHRESH, SAPIConstants.SAPI_PARAM_INVALID,
            SAPIConstants.SAPI_PARAM_CALOFFSET, SAPIConstants.SAPI_PARAM_GAIN
        };

        private static readonly string[] LIST_PARAMS = { SAPIConstants.SAPI_PARAM_MEMBERS, SAPIConstants.SAPI_PARAM_RUNNING };

        /// <summary>
        /// Reply parameters by key, as typed values.
        /// </summary>
        public ParametersDictionary ParmetersDictionary { get; private set; }

        /// <summary>
        /// Reply read by a <see cref="BaseSmaartCurvesAnalyzer"/>: the values its converter typed;
        /// without them the reply is invalid.
        /// </summary>
        public EchoOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
        {
            this.ParmetersDictionary = message?.Values;
            if (this.ParmetersDictionary == null)
            {
                this.IsValid = false;
            }
        }

        public EchoOperation(byte[] message, BaseSapiCommand command) : base(message, command)
        {
            this.ParmetersDictionary = new ParametersDictionary();
            if (!this.IsValid) return;

            foreach (var parameter in this.Message.Parameters.Where(p => SAPIConstants.SupportedParams.Contains(p.Key)))
            {
                object value = convert(parameter.Key, parameter.Value);
                if (value == null)
                {
                    this.IsValid = false;
                    return;
                }
                this.ParmetersDictionary[parameter.Key] = value;
            }
        }

        /// <summary>
        /// Null when the text does not convert to the key's type.
        /// </summary>
        private static object convert(string key, string text)
        {
            if (STRING_PARAMS.Contains(key))
            {
                return text;
            }

            if (LIST_PARAMS.Contains(key))
            {
                return text.Split(new[] { SAPIConstants.SAPI_DELIM_LIST }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            if (FLOAT_PARAMS.Contains(key))
            {
                return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : null;
            }

            if (key == SAPIConstants.SAPI_PARAM_TIMESTAMP)
            {
                return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) ? l : null;
            }

            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : null;
        }
    }
}

/*
 * Constants for the configuration element: the maxClockSkew attribute name and its default, ten
 * minutes as a TimeSpan string.
 */
using System.ServiceModel.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security.Tokens;
using System.Transactions;

namespace it.aldalia.Framework.WCF.CustomBindings
{
    class WSGapHttpDefaults
    {
        internal const string DefaultMaxClockSkew = "00:10:00";
    }

    class WSGapHttpConfigurationStrings
    {
        internal const string MaxClockSkew = "maxClockSkew";
    }
}

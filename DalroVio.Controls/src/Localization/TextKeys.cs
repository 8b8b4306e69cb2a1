/*
 * Holds localization keys as static read-only properties, so callers can name a key by member
 * instead of repeating its literal. Each getter returns a fixed string literal, with no lookup and
 * no state. The property name and the key it returns often differ: SelectZones, for example,
 * returns "TEXT_SelectZones". Whatever resolves a key receives the returned string, not the
 * property name.
 */
using DalroVio.Controls.Localization;

namespace DalroVio.Controls.Localization
{
    /// <summary>
    /// Convenience class that provides a list of localization keys. 
    /// </summary>
    public static class TextKeys
    {
        /// <summary>
        /// The key uses the GROUPERROR_ prefix in upper case while the property is named in Pascal
        /// case, so renaming the property leaves the key unchanged and existing lookups keep
        /// working.
        /// </summary>
        public static string GroupErrorPolarity
        {
            get { return "GROUPERROR_Polarity"; }
        }
        /// <summary>
        /// SWITCH_On and SWITCH_Off further down form a pair, and in both the property name and the
        /// key are identical.
        /// </summary>
        public static string SWITCH_On
        {
            get { return "SWITCH_On"; }
        }

        public static string ZoneOrSubZoneName
        {
            get { return "ZoneOrSubZoneName"; }
        }

        public static string TEXT_Zones
        {
            get { return "TEXT_Zones"; }
        }

        public static string TEXT_SubZones
        {
            get { return "TEXT_SubZones"; }
        }

        /// <summary>
        /// From this property down to ASingleSubZone, each key adds a TEXT_ prefix that the
        /// property name lacks, so searching resource entries by property name alone will not find
        /// them.
        /// </summary>
        public static string SelectZonesOrSubZones
        {
            get { return "TEXT_SelectZonesOrSubZones"; }
        }

        public static string SelectZones
        {
            get { return "TEXT_SelectZones"; }
        }

        public static string SelectSubZones
        {
            get { return "TEXT_SelectSubZones"; }
        }

        public static string SelectEither
        {
            get { return "TEXT_SelectEither"; }
        }

        public static string OneOrMoreZones
        {
            get { return "TEXT_OneOrMoreZones"; }
        }

        public static string OneOrMoreSubZones
        {
            get { return "TEXT_OneOrMoreSubZones"; }
        }

        public static string ASingleZone
        {
            get { return "TEXT_ASingleZone"; }
        }

        public static string ASingleSubZone
        {
            get { return "TEXT_ASingleSubZone"; }
        }


        /// <summary>
        /// BINDING_ZonesCount and BINDING_ZoomTo keep their prefix in both the name and the key.
        /// Like every other getter here, they only return their literal.
        /// </summary>
        public static string BINDING_ZonesCount
        {
            get { return "BINDING_ZonesCount"; }
        }

        public static string TEXT_None
        {
            get { return "TEXT_None"; }
        }

        public static string Multiselect
        {
            get { return "Multiselect"; }
        }

        public static string MultiselectZonesDisabledToolTip
        {
            get { return "MultiselectZonesDisabledToolTip"; }
        }

        public static string ZoneName
        {
            get { return "ZoneName"; }
        }

        public static string SubZoneName
        {
            get { return "SubZoneName"; }
        }
        public static string DEFAULT_TEXT_NOTE
        {
            get { return "DEFAULT_TEXT_NOTE"; }
        }
        public static string SWITCH_Off
        {
            get { return "SWITCH_Off"; }
        }
        /// <summary>
        /// The four ordinal suffix keys cover first through fourth only, so a caller needing a
        /// fifth or later suffix gets no key from this class.
        /// </summary>
        public static string Ordinal_First_Suffix
        {
            get { return "Ordinal_First_Suffix"; }
        }
        public static string Ordinal_Second_Suffix
        {
            get { return "Ordinal_Second_Suffix"; }
        }
        public static string Ordinal_Third_Suffix
        {
            get { return "Ordinal_Third_Suffix"; }
        }
        public static string Ordinal_Fourth_Suffix
        {
            get { return "Ordinal_Fourth_Suffix"; }
        }
        /// <summary>
        /// TEXT_UNMUTED and TEXT_MUTED are separate keys, so a caller must pick between them from
        /// its own state.
        /// </summary>
        public static string TEXT_UNMUTED
        {
            get { return "TEXT_UNMUTED"; }
        }
        public static string TEXT_MUTED
        {
            get { return "TEXT_MUTED"; }
        }

        /// <summary>
        /// Login and Logout map to the upper-case keys TEXT_LOGIN and TEXT_LOGOUT, unlike
        /// neighbouring keys such as TEXT_LoggedInAs. If the lookup is case-sensitive, this exact
        /// casing matters.
        /// </summary>
        public static string Login
        {
            get { return "TEXT_LOGIN"; }
        }

        public static string Logout
        {
            get { return "TEXT_LOGOUT"; }
            
        }

        public static string LoggedInAs
        {
            get { return "TEXT_LoggedInAs"; }
        }

        public static string ManageAccount
        {
            get { return "TEXT_ManageAccount"; }
        }
        public static string BINDING_ZoomTo
        {
            get { return "BINDING_ZoomTo"; }
        }

        public static string ZoomToFit
        {
            get { return "ZoomToFit"; }
        }

        public static string Changing
        {
            get { return "Changing"; }
        }

        /// <summary>
        /// From here through the Dont_have_ key, each key equals its property name and has no TEXT_
        /// prefix.
        /// </summary>
        public static string MY_GARSALIN_LOGIN
        {
            get { return "MY_GARSALIN_LOGIN"; }
        }

        public static string Enter_your_credentials
        {
            get { return "Enter_your_credentials"; }
        }

        public static string Welcome
        {
            get { return "Welcome"; }
        }

        public static string Email
        {
            get { return "Email"; }
        }

        public static string Companies
        {
            get { return "Companies"; }
        }

        public static string Password
        {
            get { return "Password"; }
        }

        public static string Forgot_your_Password
        {
            get { return "Forgot_your_Password"; }
        }

        public static string Dont_have_a_MY_GARSALIN_account
        {
            get { return "Dont_have_a_MY_GARSALIN_account"; }
        }

        /// <summary>
        /// From RequestBeta to the end, the keys again carry the TEXT_ prefix that the property
        /// names leave out.
        /// </summary>
        public static string RequestBeta
        {
            get { return "TEXT_RequestBeta"; }
        }

        public static string UserNotBetaUser
        {
            get { return "TEXT_UserNotBetaUser"; }
        }

        public static string ArmoniaRequiresBeta
        {
            get { return "TEXT_ArmoniaRequiresBeta"; }
        }

        public static string YourGateway
        {
            get { return "TEXT_YourGateway"; }
        }

        public static string TermsOfUseAndPrivacyPolicy
        {
            get { return "TEXT_TermsOfUseAndPrivacyPolicy"; }
        }

        public static string WeveUpdatedOur
        {
            get { return "TEXT_WeveUpdatedOur"; }
        }

        public static string PrivacyPolicy
        {
            get { return "TEXT_PrivacyPolicy"; }
        }

        public static string Accept
        {
            get { return "TEXT_Accept"; }
        }

        public static string ToKeepUsingArmonia
        {
            get { return "TEXT_ToKeepUsingArmonia"; }
        }
    }
}

/*
 * Receive status codes, each tagged through StatusSeverityAttribute with a severity of Ok, Warning
 * or Error. The severity lives in the field's metadata, so it can only be read back from the named
 * member and not from the number. Values are explicit and sparse: 6, 11 to 13, 35 to 63, 71 to 95
 * and 98 to 254 have no member, so casting such a number gives an unnamed value that carries no
 * attribute.
 */
namespace DalroVio.Wrapper.Audinate.Enums
{
    /// <summary>
    /// The type is int-backed. Unpatched follows SystemFail with no explicit value, so the language
    /// gives it 256, one past the byte range, and no value read from a byte such as
    /// RxChannelStruct.status can become it.
    /// </summary>
    public enum RxStatus 
    {
        /// <summary>
        /// None, SubscribeSelf, Dynamic, Static and Manual are the device codes rated Ok, and
        /// Unpatched is the only other Ok member.
        /// </summary>
        [StatusSeverity(StatusSeverity.Ok)]
        None = 0,
        /// <summary>
        /// Warning covers Unresolved, Resolved, ResolvedNone, Idle, InProgress, InvalidChannel and
        /// TxAccessControlPending, and every other member is rated Error.
        /// </summary>
        [StatusSeverity(StatusSeverity.Warning)]
        Unresolved = 1,
        [StatusSeverity(StatusSeverity.Warning)]
        Resolved = 2,
        [StatusSeverity(StatusSeverity.Error)]
        ResolveFail = 3,
        [StatusSeverity(StatusSeverity.Ok)]
        SubscribeSelf = 4,
        [StatusSeverity(StatusSeverity.Warning)]
        ResolvedNone = 5,
        /// <summary>
        /// Numbering jumps from 5 to 7 here, so 6 has no member.
        /// </summary>
        [StatusSeverity(StatusSeverity.Warning)]
        Idle = 7,  
        [StatusSeverity(StatusSeverity.Warning)]
        InProgress = 8,
        [StatusSeverity(StatusSeverity.Ok)]
        Dynamic = 9,
        [StatusSeverity(StatusSeverity.Ok)]
        Static = 10,
        /// <summary>
        /// Manual is 14, which leaves 11 to 13 unnamed.
        /// </summary>
        [StatusSeverity(StatusSeverity.Ok)]
        Manual = 14,
        [StatusSeverity(StatusSeverity.Error)]
        NoConnection = 15,
        [StatusSeverity(StatusSeverity.Error)]
        ChannelFormat = 16,
        [StatusSeverity(StatusSeverity.Error)]
        BundleFormat = 17,
        [StatusSeverity(StatusSeverity.Error)]
        NoRx = 18,
        [StatusSeverity(StatusSeverity.Error)]
        RxFail = 19,
        [StatusSeverity(StatusSeverity.Error)]
        NoTx = 20,
        [StatusSeverity(StatusSeverity.Error)]
        TxFail = 21,
        [StatusSeverity(StatusSeverity.Error)]
        QosFailRx = 22,
        [StatusSeverity(StatusSeverity.Error)]
        QosFailTx = 23,
        [StatusSeverity(StatusSeverity.Error)]
        TxRejectedAddr = 24,
        [StatusSeverity(StatusSeverity.Error)]
        InvalidMsg = 25,
        [StatusSeverity(StatusSeverity.Error)]
        ChannelLatency = 26,
        [StatusSeverity(StatusSeverity.Error)]
        ClockDomain = 27,
        [StatusSeverity(StatusSeverity.Error)]
        Unsupported = 28,
        [StatusSeverity(StatusSeverity.Error)]
        RxLinkDown = 29,
        [StatusSeverity(StatusSeverity.Error)]
        TxLinkDown = 30,
        [StatusSeverity(StatusSeverity.Error)]
        DynamicProtocol = 31,
        /// <summary>
        /// InvalidChannel is rated Warning, although the codes around it are Error.
        /// </summary>
        [StatusSeverity(StatusSeverity.Warning)]
        InvalidChannel = 32,
        [StatusSeverity(StatusSeverity.Error)]
        TxSchedulerFailure = 33,
        [StatusSeverity(StatusSeverity.Error)]
        SubscribeSelfPolicy = 34,
        /// <summary>
        /// The template codes start again at 64, after a gap from 35.
        /// </summary>
        [StatusSeverity(StatusSeverity.Error)]
        TemplateMismatchDevice = 64,
        [StatusSeverity(StatusSeverity.Error)]
        TemplateMismatchFormat = 65,
        [StatusSeverity(StatusSeverity.Error)]
        TemplateMissingChannel = 66,
        [StatusSeverity(StatusSeverity.Error)]
        TemplateMismatchConfig = 67,
        [StatusSeverity(StatusSeverity.Error)]
        TemplateFull = 68,
        [StatusSeverity(StatusSeverity.Error)]
        RxUnsupportedSubMode = 69,
        [StatusSeverity(StatusSeverity.Error)]
        TxUnsupportedSubMode = 70,
        /// <summary>
        /// The access-control codes start at 96, after a gap from 71.
        /// </summary>
        [StatusSeverity(StatusSeverity.Error)]
        TxAccessControlDenied = 96,
        [StatusSeverity(StatusSeverity.Warning)]
        TxAccessControlPending = 97,
        /// <summary>
        /// 255 is the largest code a device reports, so every reported code fits in a byte.
        /// </summary>
        [StatusSeverity(StatusSeverity.Error)]
        SystemFail = 255,
        /// <summary>
        /// Set locally (DalroVio.Audio.Common's DigitalSignalSource) while no Rx channel is matched; never reported by a
        /// device. Value not given by the sources.
        /// </summary>
        [StatusSeverity(StatusSeverity.Ok)]
        Unpatched
    }
}

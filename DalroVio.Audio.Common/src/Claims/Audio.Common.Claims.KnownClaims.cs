/*
 * Declares named claim checks that users are tested against, each built once as a static
 * ClaimExpression from a claim type and one or more values. Most feature flags go through
 * withResearchAndDevelopment, so a user passes with either the feature's own value or the GARSALIN
 * research-and-development value. ForceRandomFont, Uizzatore, ServiceCenterUser and
 * ResearchAndDevelopment itself use Requires alone and get no such fallback.
 */
using System.Runtime.CompilerServices;
using DalroVio.WebSDK.OAuth.Models.Expressions;
using static DalroVio.WebSDK.OAuth.Models.Expressions.ClaimExpression;

namespace DalroVio.Audio.Common.Claims;

public static class KnownClaims {
    private const string ARMONIAPLUS_CLAIM_TYPE = "ARMONIAPLUS";

    private const string ASC_CLAIM_TYPE = "ASC";

    private const string FLEXA_CLAIM_TYPE = "FLEXA";

    private const string GARSALIN_CLAIM_TYPE = "GARSALIN";

    /// <summary>
    /// Shared by ResearchAndDevelopment and by the fallback branch of every
    /// withResearchAndDevelopment check, so changing it changes both at once.
    /// </summary>
    private const string RESEARCH_AND_DEVELOPMENT_CLAIM_VALUE = "rnd";

    public static readonly ClaimExpression AssistFeatures = withResearchAndDevelopment(ARMONIAPLUS_CLAIM_TYPE, "assistfeatures");

    public static readonly ClaimExpression AdvancedConstrainedLimiter = withResearchAndDevelopment(ARMONIAPLUS_CLAIM_TYPE, "advanced-constrained-limiter");

    public static readonly ClaimExpression BetaRaisedCosine = withResearchAndDevelopment(ARMONIAPLUS_CLAIM_TYPE, "beta-raised-cosine");

    public static readonly ClaimExpression BetaSpeakerMate = withResearchAndDevelopment(ARMONIAPLUS_CLAIM_TYPE, "beta-speakermate");

    public static readonly ClaimExpression ClipLimiterPreview = withResearchAndDevelopment(ARMONIAPLUS_CLAIM_TYPE, "cliplimiterpreview");

    public static readonly ClaimExpression ExportPte = withResearchAndDevelopment(ARMONIAPLUS_CLAIM_TYPE, "exportpte");

    public static readonly ClaimExpression ExportSnapshot = withResearchAndDevelopment(FLEXA_CLAIM_TYPE, "exportsnapshot");

    /// <summary>
    /// Built with Requires only, so holding the research-and-development claim does not unlock this
    /// one.
    /// </summary>
    public static readonly ClaimExpression ForceRandomFont = Requires(ARMONIAPLUS_CLAIM_TYPE, "force-random-font");

    public static readonly ClaimExpression PilotToneBlink = withResearchAndDevelopment(ARMONIAPLUS_CLAIM_TYPE, "pilottoneblink");

    public static readonly ClaimExpression GarsalinCollaborator = withResearchAndDevelopment(GARSALIN_CLAIM_TYPE, "collaborator");

    public static readonly ClaimExpression ResearchAndDevelopment = Requires(GARSALIN_CLAIM_TYPE, RESEARCH_AND_DEVELOPMENT_CLAIM_VALUE);

    /// <summary>
    /// The only check here that passes two values to a single Requires call, under the ASC type.
    /// </summary>
    public static readonly ClaimExpression ServiceCenterUser = Requires(ASC_CLAIM_TYPE, "user", "admin");

    public static readonly ClaimExpression SpeakerOemOnGarsalin = withResearchAndDevelopment(ARMONIAPLUS_CLAIM_TYPE, "spk-oem-on-privomex");

    public static readonly ClaimExpression Uizzatore = Requires(ARMONIAPLUS_CLAIM_TYPE, "uizzatore");

    public static readonly ClaimExpression XOverMatchCreator = withResearchAndDevelopment(ARMONIAPLUS_CLAIM_TYPE, "xover-match-creator");

    /// <summary>
    /// Wraps two Requires checks in Any. For example, a user holding ARMONIAPLUS exportpte, or
    /// GARSALIN rnd without exportpte, passes ExportPte.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static ClaimExpression withResearchAndDevelopment(string type, params string[] values)
    {
        return ClaimExpression.Any(new[]
                                   {
                                       ClaimExpression.Requires(type, values),
                                       ClaimExpression.Requires(GARSALIN_CLAIM_TYPE, RESEARCH_AND_DEVELOPMENT_CLAIM_VALUE)
                                   });
    }
}

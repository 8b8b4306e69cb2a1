using DalroVio.WebSDK.OAuth.Extensions;
using DalroVio.WebSDK.OAuth.Models;
using DalroVio.WebSDK.OAuth.Models.Expressions;
using DalroVio.WebSDK.OAuth.Responses;
using Xunit;
using static DalroVio.WebSDK.OAuth.Models.Expressions.ClaimExpression;

namespace Armonia.Tests.WebSDKOAuth
{
    public class ClaimRulesTests
    {
        [Fact]
        public void LoginRulesCombineClaimRequirements()
        {
            var user = new UserInfo("ann");
            user.Claims.Add(new Claim("1", "u1", "ASC", "admin"));
            var serviceCenter = Requires("asc", "user", "ADMIN");
            var rnd = Requires("GARSALIN", "rnd");

            Assert.True(new HasClaimValidationRule(Any(new[] { rnd, serviceCenter })).Validate(user));
            Assert.False(new HasClaimValidationRule(All(new[] { serviceCenter, rnd })).Validate(user));
            Assert.False(new HasClaimValidationRule("ASC", "user").Validate(user));
            Assert.True(All(Array.Empty<ClaimExpression>()).IsSatisfiedBy(user));
            Assert.False(Any(Array.Empty<ClaimExpression>()).IsSatisfiedBy(user));
            Assert.False(((UserInfo)null).Satisfies(serviceCenter));
            Assert.Equal("GARSALIN_rnd+(asc_user_ADMIN|GARSALIN_rnd)", All(new[] { rnd, Any(new[] { serviceCenter, rnd }) }).ToString());
        }
    }
}

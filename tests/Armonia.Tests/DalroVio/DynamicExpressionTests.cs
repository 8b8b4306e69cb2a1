using System.Linq.Expressions;
using Xunit;
using DynamicExpression = DalroVio.Linq.DynamicExpression;

namespace Armonia.Tests.CoreLibrary
{
    public enum RowVisibility { Visible, Collapsed }

    public class DynamicExpressionTests
    {
        // The search filter of a converter: parameters named @0, @1 and a registered enum's members.
        [Theory]
        [InlineData("", "gain", RowVisibility.Visible)]
        [InlineData("GA", "gain", RowVisibility.Visible)]
        [InlineData("mute", "gain", RowVisibility.Collapsed)]
        public void ParsesNamedParametersAndRegisteredTypes(string search, string text, RowVisibility expected)
        {
            DynamicExpression.RegisterTypes(typeof(RowVisibility));
            var parameters = new[] { Expression.Parameter(typeof(string), "@0"), Expression.Parameter(typeof(string), "@1") };

            var lambda = DynamicExpression.ParseLambda(parameters, typeof(RowVisibility),
                "string.IsNullOrEmpty(@0) || @1.Contains(@0.ToLower()) ? RowVisibility.Visible : RowVisibility.Collapsed");

            Assert.Equal(expected, lambda.Compile().DynamicInvoke(search, text));
        }
    }
}

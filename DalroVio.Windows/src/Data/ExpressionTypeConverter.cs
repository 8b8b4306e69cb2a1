/*
 * Turns a string into a parsed lambda with two object parameters and an int result through
 * DynamicExpression.ParseLambda; any other source type goes to the base TypeConverter.
 */
using DalroVio.Linq;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using DynamicExpression = DalroVio.Linq.DynamicExpression;

namespace DalroVio.Windows.Data
{
    public class ExpressionTypeConverter : TypeConverter
    {
        #region Public Methods

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string is added to what the base accepts, matching the single string branch in
            // ConvertFrom.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The parsed text refers to the first and second argument by the names @0 and @1.
                var x = Expression.Parameter(typeof(object), "@0");
                var y = Expression.Parameter(typeof(object), "@1");
                // The empty array means the text can reference no outside values.
                return DynamicExpression.ParseLambda(new[] { x, y }, typeof(int), value as string, Array.Empty<object>());
            }
            return base.ConvertFrom(context, culture, value);
        }

        #endregion Public Methods
    }
}

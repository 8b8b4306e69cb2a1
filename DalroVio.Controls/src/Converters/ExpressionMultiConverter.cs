/*
 * Evaluates the binding parameter, taken as an expression string, over the bound values and
 * returns the result as the binding's target type. Each bound value becomes a lambda parameter
 * named "@0", "@1" and so on in order, typed by its runtime type. The lambda is compiled once for
 * each distinct combination of expression text, target type and parameter names and types, then
 * reused from m_delegatesCache. The constructor registers WPF types with the parser before any
 * parsing, and the single-value path feeds into the multi-value path. Unset inputs and any parse,
 * compile or call failure yield Binding.DoNothing.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;
using DalroVio.Linq;
using System.Runtime.CompilerServices;
using DalroVio.Extensions;
using System.Windows.Media;
using System.Windows;
using System;
using DynamicExpression = DalroVio.Linq.DynamicExpression;

namespace DalroVio.Controls.Converters
{
	public class ExpressionMultiConverter : IValueConverter, IMultiValueConverter
	{
		private ExpressionMultiConverter()
		{
			// Runs once per process, because the constructor is private and only the nested
			// Instancer creates an instance.
			DynamicExpression.RegisterTypes(
				typeof(Thickness), typeof(CornerRadius), typeof(Visibility),
				typeof(Brush), typeof(Color), typeof(Brushes), typeof(Colors), typeof(Point), typeof(Rect), typeof(Geometry));

			// Both caches only grow: entries are added and never removed.
			m_delegatesCache = new Dictionary<ExpressionCacheKey, Delegate>();
			m_parameterIndexesKeysCache = new Dictionary<int, string>();
		}

		public static ExpressionMultiConverter Default => Instancer._Instance;

		/// <summary>
		/// Cache key for compiled delegates. The same expression bound to an int and later to a
		/// double gives two keys, because parameter types differ.
		/// </summary>
		private class ExpressionCacheKey : IEquatable<ExpressionCacheKey>
		{
			private readonly string m_expression;

			private readonly int m_hash;

			private readonly ParameterExpression[] m_parameters;

			private readonly Type m_targetType;

			public ExpressionCacheKey(ParameterExpression[] parameters, Type targetType, string expression)
			{
				m_parameters = parameters;
				m_targetType = targetType;
				m_expression = expression;

				// The hash is computed once here, which is sound because every field is readonly.
				// It mixes the expression, the target type and each parameter's name and type in
				// order, matching what Equals compares.
				var hashCode = new HashCode();
				hashCode.Add(m_expression);
				hashCode.Add(m_targetType);
				foreach (var parameter in m_parameters)
				{
					hashCode.Add(parameter.Name);
					hashCode.Add(parameter.Type);
				}

				m_hash = hashCode.ToHashCode();
			}

			public override bool Equals(object obj)
			{
				if (obj == null)
				{
					return false;
				}

				if (ReferenceEquals(this, obj))
				{
					return true;
				}

				if (obj.GetType() != GetType())
				{
					return false;
				}

				return Equals((ExpressionCacheKey)obj);
			}

			public override int GetHashCode()
			{
				return m_hash;
			}

			public static bool operator ==(ExpressionCacheKey a, ExpressionCacheKey b)
			{
				if (a is null && b is null)
				{
					return true;
				}
				if (a is null || b is null)
				{
					return false;
				}

				return a.Equals(b);
			}

			public static bool operator !=(ExpressionCacheKey a, ExpressionCacheKey b)
			{
				if (a is null && b is null)
				{
					return false;
				}
				if (a is null || b is null)
				{
					return true;
				}

				return !a.Equals(b);
			}

			public bool Equals(ExpressionCacheKey other)
			{
				// This uses the overloaded == operator. With a non-null this it returns false for
				// a null other and does not recurse back into Equals.
				if (other == null)
				{
					return false;
				}

				if (m_targetType != other.m_targetType)
				{
					return false;
				}

				if (m_expression != other.m_expression)
				{
					return false;
				}

				if (m_parameters.Length != other.m_parameters.Length)
				{
					return false;
				}

				for (var i = 0; i < m_parameters.Length; i++)
				{
					var parameterA = m_parameters[i];
					var parameterB = other.m_parameters[i];

					if (parameterA.Type != parameterB.Type || parameterA.Name != parameterB.Name)
					{
						return false;
					}
				}

				return true;
			}
		}

		private readonly Dictionary<ExpressionCacheKey, Delegate> m_delegatesCache;

		private readonly Dictionary<int, string> m_parameterIndexesKeysCache;

		private static class Instancer
		{
			static Instancer()
			{
			}

			internal static readonly ExpressionMultiConverter _Instance = new ExpressionMultiConverter();
		}

		private string getParameterKey(int index)
		{
			if (m_parameterIndexesKeysCache.TryGetValue(index, out var key))
			{
				return key;
			}

			return m_parameterIndexesKeysCache[index] = $"@{index}";
		}

		public virtual object Convert(
			object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values != null && parameter.TryConvertTo(out string expression))
			{
				// UnsetValue means some source has not produced a value yet, so nothing is
				// evaluated until every input is set.
				if (values.All((object x) => x != DependencyProperty.UnsetValue))
				{
					try
					{
						var @params = values.Select(
							(o, i) => System.Linq.Expressions.Expression.Parameter(o is null ? typeof(object) : o.GetType(), getParameterKey(i))).ToArray();
						var expressionKey = new ExpressionCacheKey(@params, targetType, expression);
						if (!m_delegatesCache.TryGetValue(expressionKey, out var @delegate))
						{
							// targetType is passed to the parser as the lambda's result type. A
							// failure here or in Compile is swallowed by the catch below.
							@delegate = DynamicExpression.ParseLambda(@params, targetType, expression).Compile();
							m_delegatesCache.Add(expressionKey, @delegate);
						}

						// DynamicInvoke passes the values array as the arguments, in the same
						// order as the "@i" parameters built above.
						return @delegate.DynamicInvoke(values);
					}
					catch (Exception)
					{
					}
				}
			}

			// Reached when values is null, the parameter is not a string, any input is unset, or
			// anything in the try block threw.
			return Binding.DoNothing;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException("Unable to convert back the result of the expression to the expression inputs");
		}

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A single bound value is referred to as @0 in the expression.
			return Convert(new object[] { value }, targetType, parameter, culture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException("Unable to convert back the result of the expression to the expression input");
		}
	}
}

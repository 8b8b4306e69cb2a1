using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Dynamic.Core.CustomTypeProviders;
using System.Linq.Expressions;

namespace DalroVio.Linq
{
	/// <summary>
	/// Parses expression text (e.g. <c>@0 &gt; 5 ? Visibility.Visible : Visibility.Collapsed</c>) into a lambda over
	/// the given parameters; the parsing is done by System.Linq.Dynamic.Core.
	/// </summary>
	public static class DynamicExpression
	{
		private static readonly object m_locker = new object();
		private static readonly List<Type> m_registeredTypes = new List<Type>();
		private static ParsingConfig m_config = createConfig();

		/// <summary>
		/// Makes the given types known by name to the expressions parsed afterwards, for their static members.
		/// </summary>
		public static void RegisterTypes(params Type[] types)
		{
			lock (m_locker)
			{
				m_registeredTypes.AddRange(types.Where(type => !m_registeredTypes.Contains(type)));
				m_config = createConfig();
			}
		}

		/// <summary>
		/// Parses <paramref name="expression"/> into a lambda taking <paramref name="parameters"/> (referenced by their
		/// names) and returning <paramref name="resultType"/>; <paramref name="values"/> are referenced as @0, @1...
		/// </summary>
		public static LambdaExpression ParseLambda(ParameterExpression[] parameters, Type resultType, string expression, params object[] values)
		{
			return DynamicExpressionParser.ParseLambda(m_config, parameters, resultType, expression, values);
		}

		private static ParsingConfig createConfig()
		{
			var config = new ParsingConfig();
			config.CustomTypeProvider = new DefaultDynamicLinqCustomTypeProvider(config, m_registeredTypes.ToArray(), true);
			return config;
		}
	}
}

using DalroVio.Globalization.Enums;
using DalroVio.Utilities;

namespace DalroVio.Globalization
{
	// Describes how the framework should behave when a localized resource is not found
	// in the targeted translation table.
	//
	// The fallback strategy describes which value is returned in case the resource
	// is missing, instead of throwing an exception.
	// The exception is controlled by the Behaviour property in case
	// it's set to ThrowException
	public sealed class MissingLocalizationPolicy
	{
		private readonly MissingLocalizationBehaviour m_Behaviour;
		private readonly FallbackValueStrategy m_FallbackStrategy;

		/// <summary>
		/// A single shared instance that falls back to the resource key first, then the custom
		/// value.
		/// </summary>
		public static MissingLocalizationPolicy Default => Instancer._Instance;

		public MissingLocalizationBehaviour Behaviour => m_Behaviour;
		public FallbackValueStrategy FallbackStrategy => m_FallbackStrategy;

		public MissingLocalizationPolicy(MissingLocalizationBehaviour behaviour, FallbackValueStrategy fallbackStrategy)
		{
			m_Behaviour = behaviour;
			m_FallbackStrategy = fallbackStrategy;
		}
		
		#region Stuff
		/// <summary>
		/// The nested class defers creating the default instance until Default is first read.
		/// </summary>
		private static class Instancer
		{
			internal static readonly MissingLocalizationPolicy _Instance =
				new MissingLocalizationPolicy(MissingLocalizationBehaviour.UseFallbackValue, FallbackValueStrategy.UseCustomValue | FallbackValueStrategy.UseResourceKey);
		}
		#endregion
		
		#region Misc
		public override string ToString()
		{
			// The fallback strategy is irrelevant when throwing, so only the behaviour is shown in
			// that case.
			return m_Behaviour == MissingLocalizationBehaviour.ThrowException ? m_Behaviour.ToString() : m_FallbackStrategy.ToString();
		}
		#endregion
	}
}

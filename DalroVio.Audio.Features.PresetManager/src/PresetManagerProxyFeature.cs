using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager
{
	/// <summary>
	/// Feature the preset manager factory attaches to each supported device. It holds the macro that
	/// the preset manager fills with the preset actions for that device and then plays, pauses,
	/// stops or retries.
	/// </summary>
	public class PresetManagerProxyFeature : Feature
	{
		/// <summary>
		/// Macro-wide retry budget per action, used when an action does not manage its own retries.
		/// </summary>
		private const int MAX_RETRIES = 10;

		public Macro Macro { get; private set; }

		public new PresetManagerFeatureFactory Factory
		{
			get { return (PresetManagerFeatureFactory)base.Factory; }
		}

		internal PresetManagerProxyFeature(PresetManagerFeatureFactory factory)
			: base(factory)
		{
		}

		/// <summary>
		/// A new macro is built per attachment, on the device the feature is attached to.
		/// </summary>
		protected override void OnAttached()
		{
			Macro = new Macro(Target);
			Macro.Failed += OnMacroFailed;
		}

		protected override void OnDetached()
		{
			Macro.Failed -= OnMacroFailed;
			Macro.Clear();
		}

		/// <summary>
		/// A failed action is retried automatically only while the factory's AutoRetryOnFailure is on
		/// and the device link is up.
		/// </summary>
		private void OnMacroFailed(object sender, MacroFailedEventArgs e)
		{
			var entity = Target as RemoteableEntity;

			if (Factory.AutoRetryOnFailure && entity != null && entity.IsLinkActive)
			{
				if (e.Action.ManageRetries ? e.Action.RetriesCount < e.Action.MaxRetries : e.Retries < MAX_RETRIES * Macro.Actions.Count)
				{
					e.Action.RetriesCount++;
					e.AutoRetry = true;
				}
			}

			e.Handled = true;
		}
	}
}

/*
 * Dialog screen for picking the crossover source: either a known top speaker, chosen by family,
 * model and application from the supplied configurations, or an arbitrary frequency. Choosing a
 * family loads its distinct model names, which SearchText narrows into AvailableModels. Choosing a
 * model loads its matching applications. Each choice clears the narrower selections below it, and
 * a list narrowed to one entry selects that entry automatically. Confirm passes either the chosen
 * top with its HPFilter, or null with the arbitrary frequency, to the confirm callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Armonia.UI.OfflineObjectsFinder;
using Armonia.UI.ViewModels.Localization;
using Caliburn.Micro;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Extensions;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
	public class XOverMatchSelection : BaseScreen
	{
		public const double DEFAULT_ARBITRARY_FREQUENCY = 160.0;

		public const double MAX_ARBITRARY_FREQUENCY = 280.0;

		public const double MIN_ARBITRARY_FREQUENCY = 40.0;

		private readonly IReadOnlyList<SpeakerConfiguration> m_matchingTops;

		private readonly Action m_onCancel;

		private readonly Action<SpeakerConfiguration, double> m_onConfirm;

		private string m_chosenFamily;

		private string m_chosenModel;

		private SpeakerConfiguration m_chosenTop;

		private readonly List<string> m_familyModels = new List<string>();

		private double m_arbitraryFrequency = DEFAULT_ARBITRARY_FREQUENCY;

		private bool m_isArbitraryFrequency;

		private string m_searchText;

		public double ArbitraryFrequency
		{
			get { return m_arbitraryFrequency; }
			set
			{
				// Rounds first, then clamps to 40..280. For example, 300.4 becomes 300 and then
				// 280, and 39.6 becomes 40.
				double newValue = Math.Round(value).Clamp(MIN_ARBITRARY_FREQUENCY, MAX_ARBITRARY_FREQUENCY);
				if (!this.SetPropertyValueWithPropertyEvents(newValue, ref m_arbitraryFrequency, "ArbitraryFrequency")
				    && !newValue.Equals(value))
				{
					// We notify the property anyway, as it was not changed because the round, but was actually changed
					// graphically because the input is truncated.
					NotifyOfPropertyChange(() => ArbitraryFrequency);
				}
			}
		}

		public BindableCollection<SpeakerConfiguration> AvailableApplications { get; }

		public BindableCollection<string> AvailableFamilies { get; }

		public BindableCollection<string> AvailableModels { get; }

		public string Brand { get; }

		public bool CanChooseKnownSpeaker { get; }

		/// <summary>
		/// Arbitrary mode needs no selection; otherwise a top must be chosen.
		/// </summary>
		public bool CanConfirm { get { return IsArbitraryFrequency || ChosenTop != null; } }

		public string ChosenFamily
		{
			get { return m_chosenFamily; }
			set
			{
				// Returning when the value is unchanged keeps reselecting the same family from
				// wiping the model choice.
				if (!this.SetPropertyValueWithPropertyEvents(value, ref m_chosenFamily, "ChosenFamily")) return;
				// Clearing the model first also clears ChosenTop and the application list before
				// the model names are rebuilt.
				ChosenModel = null;
				m_familyModels.Clear();
				if (value != null)
				{
					m_familyModels.AddRange(getMatchingTops().Where(x => x.FamilyName == value).Select(x => x.ModelName).Distinct());
				}
				refreshAvailableModels();
			}
		}

		public string ChosenModel
		{
			get { return m_chosenModel; }
			set
			{
				if (!this.SetPropertyValueWithPropertyEvents(value, ref m_chosenModel, "ChosenModel")) return;
				ChosenTop = null;
				AvailableApplications.Clear();
				if (value == null) return;
				AvailableApplications.AddRange(
					getMatchingTops().Where(x => x.FamilyName == ChosenFamily && x.ModelName == value));
				// A model with a single application selects it at once, which can enable Confirm.
				if (AvailableApplications.Count == 1)
				{
					ChosenTop = AvailableApplications[0];
				}
			}
		}

		public SpeakerConfiguration ChosenTop
		{
			get { return m_chosenTop; }
			set
			{
				if (!this.SetPropertyValueWithPropertyEvents(value, ref m_chosenTop, "ChosenTop")) return;
				NotifyOfPropertyChange(() => CanConfirm);
			}
		}

		public bool IsArbitraryFrequency
		{
			get { return m_isArbitraryFrequency; }
			set
			{
				if (!this.SetPropertyValueWithPropertyEvents(value, ref m_isArbitraryFrequency, "IsArbitraryFrequency")) return;
				NotifyOfPropertyChange(() => CanConfirm);
			}
		}

		public string SearchText
		{
			get { return m_searchText; }
			set
			{
				if (!this.SetPropertyValueWithPropertyEvents(value, ref m_searchText, "SearchText")) return;
				refreshAvailableModels();
			}
		}

		public XOverMatchSelection(IReadOnlyList<SpeakerConfiguration> matchingTops, string brand,
			Action<SpeakerConfiguration, double> onConfirm, Action onCancel)
		{
			m_matchingTops = matchingTops;
			m_onConfirm = onConfirm;
			m_onCancel = onCancel;
			DisplayName = TextKeysArmoniaVm.XOverMatch.GetString();
			Brand = brand;
			// Without any matching tops, only the arbitrary frequency is possible, so that mode is
			// switched on.
			CanChooseKnownSpeaker = matchingTops.Count > 0;
			AvailableFamilies = new BindableCollection<string>(getMatchingTops().Select(x => x.FamilyName).Distinct());
			AvailableModels = new BindableCollection<string>();
			AvailableApplications = new BindableCollection<SpeakerConfiguration>();
			// We set this here so the event for canConfirm is sent accordingly to the fact that the speaker is selected.
			IsArbitraryFrequency = !CanChooseKnownSpeaker;
			// A single family is selected automatically. This cascades through
			// refreshAvailableModels and can end with a model and a top already chosen.
			if (AvailableFamilies.Count == 1)
			{
				ChosenFamily = AvailableFamilies[0];
			}
		}

		private IEnumerable<SpeakerConfiguration> getMatchingTops()
		{
			return m_matchingTops;
		}

		private void refreshAvailableModels()
		{
			AvailableModels.Clear();
			// A blank or whitespace search shows all of the family's models; otherwise models are
			// matched by case-insensitive substring.
			IEnumerable<string> results = string.IsNullOrWhiteSpace(SearchText)
				? m_familyModels
				: m_familyModels.Where(m => m.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0);
			AvailableModels.AddRange(results);
			
			// A chosen model that the filter hides is deselected. Otherwise, a single remaining
			// model is selected.
			if (ChosenModel != null && !AvailableModels.Contains(ChosenModel))
			{
				ChosenModel = null;
			}
			else if (AvailableModels.Count == 1)
			{
				ChosenModel = AvailableModels[0];
			}
		}

		public void Cancel()
		{
			m_onCancel();
		}

		public void Confirm()
		{
			// Guards against calls made while neither a top nor arbitrary mode is available.
			if (!CanConfirm) return;
			if (IsArbitraryFrequency)
			{
				m_onConfirm(null, ArbitraryFrequency);
			}
			else
			{
				// A known top sends its own cutoff (its high-pass filter), not ArbitraryFrequency.
				m_onConfirm(ChosenTop, ChosenTop.HPFilter);
			}
		}
	}
}

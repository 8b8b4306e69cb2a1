/*
 * Address text box that fills its Suggestions list from a Google Maps text search and exposes the
 * picked place's coordinates through the two-way LatLon property. Each text change starts
 * UpdateSuggestions on a task, which reads Text on the UI thread, queries for up to three places,
 * and rebuilds Suggestions back on the UI thread.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Extensions;
using DalroVio.WebSDK;

namespace DalroVio.Controls;

public class AddressBox : BaseTextBoxSuggested
{
	public AddressBox()
	{
	}

	public string LatLon
	{
		get => (string)GetValue(LatLonProperty);
		set => SetValue(LatLonProperty, value);
	}

	protected override string GetSuggestionText(object suggestion) => ((Suggestion)suggestion).Address;

	protected override void OnTextChanged(TextChangedEventArgs e)
	{
		Task.Factory.StartNewCollective(UpdateSuggestions, 500);
		base.OnTextChanged(e);
	}

	public override void AcceptSuggestion(object suggestion)
	{
		LatLon = ((Suggestion)suggestion).LatLon;
		base.AcceptSuggestion(suggestion);
	}

	public void UpdateSuggestions()
	{
		string address = null;
		// UpdateSuggestions runs off the UI thread, so Text must be read through the Dispatcher.
		Dispatcher.Invoke(() => address = Text);

		if (string.IsNullOrWhiteSpace(address))
		{
			Dispatcher.Invoke(() => Suggestions.Clear());
			return;
		}

		var suggestions = GoogleMapsApiClient.Instance.SearchText(address, 3).Result;
		if (suggestions == null || suggestions.Count == 0)
		{
			Dispatcher.Invoke(() => Suggestions.Clear());
			return;
		}
		Dispatcher.Invoke(() =>
		{
			// Notifications are paused during the rebuild so bound views refresh once, not once
			// per added item.
			Suggestions.IsNotifying = false;
			Suggestions.Clear();
			// An empty BusinessStatus shows only the address; otherwise it shows "Name - address".
			// Coordinates use invariant culture with seven decimals, e.g. "48.8583701,2.2944813".
			Suggestions.AddRange(suggestions.Select(x => new Suggestion(string.IsNullOrWhiteSpace(x.BusinessStatus) ? x.FormattedAddress : x.DisplayName.Text + " - " + x.FormattedAddress, System.FormattableString.Invariant($"{x.Location.Latitude:0.0000000},{x.Location.Longitude:0.0000000}"))));
			Suggestions.IsNotifying = true;
			Suggestions.Refresh();
		});
	}

	public static readonly DependencyProperty LatLonProperty = DependencyProperty.Register(
		nameof(LatLon),
		typeof(string),
		typeof(AddressBox),
		new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

	public record Suggestion(string Address, string LatLon)
	{
		public override string ToString() => Address;
	}
}

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
	/// <summary>
	/// The layout of the input channel settings: priorities only, or a source and a threshold per
	/// priority level (devices with the new source selection).
	/// </summary>
	public enum ChannelSettingsMode
	{
		Priorities,
		NewSourceSelection
	}
}

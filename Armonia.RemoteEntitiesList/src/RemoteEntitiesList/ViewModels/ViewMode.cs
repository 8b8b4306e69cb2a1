namespace Armonia.RemoteEntitiesList.ViewModels
{
    /// <summary>
    /// Chooses which devices the view shows: amplifiers, speakers, or both (Default); every value
    /// must also have an entry in ViewModeNames.
    /// </summary>
    public enum ViewMode
    {
        Amplifiers,
        Speakers,
        Default,
    }
}

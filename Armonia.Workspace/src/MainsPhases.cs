namespace Armonia.Workspace
{
    /// <summary>
    /// Phase type of a unit's mains supply, as the number of phases its MainsPhases component reports.
    /// </summary>
    public enum MainsPhases
    {
        Single = 1,
        Tri = 3
    }
}

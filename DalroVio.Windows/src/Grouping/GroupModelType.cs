namespace DalroVio.Windows.Grouping
{
    /// <summary>
    /// Describes the group type the UI will model when creating a Group
    /// </summary>
    public enum GroupModelType
    {
        /// <summary>
        /// The UI uses these values to choose which group model to create.
        /// </summary>
        BasicGroup,
        AdvancedGroup,
        ArrayGroup,
        None,
        Processing,
        Metering,
        // DalroVio.Audio.Models.Groups's zone group (value not given by the sources).
        Zone,
        // The alignment group the workspace's rack/group state creates (value not given by the sources).
        AlignmentGroup,

        // Names the newer group models use for the same types.
        Advanced = AdvancedGroup,
        Basic = BasicGroup,
        Array = ArrayGroup
    }
}

using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.WMT
{
    /// <summary>
    /// Command to set the project info fragment.
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command" />
    public class SetProjectInfoCommand : Command
    {
        /// <summary>
        /// Gets or sets the project information.
        /// </summary>
        /// <value>
        /// The project information.
        /// </value>
        public string ProjectInfo { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetProjectInfoCommand"/> class.
        /// </summary>
        /// <param name="projectInfo">The project information.</param>
        public SetProjectInfoCommand(string projectInfo)
        {
            // ProjectInfo has a public setter, so it can change after construction. Null is
            // accepted without a check.
            ProjectInfo = projectInfo;
        }
    }
}

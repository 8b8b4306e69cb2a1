using System;
using DalroVio.ComponentModel;

namespace DalroVio.Interfaces
{
    /// <summary>
    /// The project open in the application.
    /// </summary>
    public interface IProvideProjectInfos
    {
        event EventHandler<ValueChangedEventArgs<Guid>> ProjectIdChanged;

        event EventHandler<ValueChangedEventArgs<Guid>> ProjectVersionIdChanged;

        string ProjectName { get; }

        Guid ProjectId { get; }

        Guid ProjectVersionId { get; }

        /// <summary>
        /// The cloud folder that holds the project.
        /// </summary>
        Guid ProjectFolderId { get; }

        bool IsCloudProject { get; }

        string ProjectCompany { get; }

        string ProjectLocation { get; }

        string ProjectLatLon { get; }

        string ProjectNotes { get; }

        /// <summary>
        /// The vertical market of the project.
        /// </summary>
        string ProjectType { get; }

        string ContactCompany { get; }

        string ContactEmail { get; }

        string ContactName { get; }

        string ContactPhone { get; }

        /// <summary>
        /// The cloud's time of the last change of the open version, as the project was loaded or last saved.
        /// </summary>
        DateTime LastModifiedDateTime { get; set; }

        /// <summary>
        /// Whether the views hosts list leaves out this PC.
        /// </summary>
        bool ExcludeLocalHost { get; set; }

        /// <summary>
        /// The column the views hosts list is sorted by.
        /// </summary>
        int ViewsHostsSort { get; set; }

        bool ViewsHostsIsSortAsc { get; set; }

        /// <summary>
        /// Whether the views hosts tab is shown.
        /// </summary>
        bool IsShownViewsHostTab { get; set; }
    }
}

/*
 * Holds the project fields used when saving a project and flattens them into a string-to-string
 * dictionary of form fields. The version request extends it. Its override starts from the base
 * dictionary and appends six version keys, so one dictionary carries both sets. Guids and booleans
 * are turned into text with ToString, and the file format is sent as its integer value.
 */
using System;
using System.Collections.Generic;
using DalroVio.WebSDK.CloudProjects.Enums;

namespace DalroVio.WebSDK.CloudProjects.Models.Requests;

public class SaveProjectRequest
{
    /// <summary>
    /// FilePath starts empty, but it is not one of the form fields that ToFormDataDictionary
    /// builds.
    /// </summary>
    public SaveProjectRequest()
    {
        FilePath = string.Empty;
    }

    public string ContactCompany { get; set; } = default!;

    public string ContactEmail { get; set; } = default!;

    public string ContactName { get; set; } = default!;

    public string ContactPhone { get; set; } = default!;

    public string FilePath { get; set; }

    public bool IsInstallationMode { get; set; }

    public Guid ParentFolderId { get; set; }

    public string ProjectCompany { get; set; } = default!;

    public Guid ProjectId { get; set; }

    public string ProjectLatLon { get; set; } = default!;

    public string ProjectLocation { get; set; } = default!;

    public string ProjectName { get; set; } = default!;

    public string ProjectNotes { get; set; } = default!;

    public string VerticalMarket { get; set; } = default!;

    /// <summary>
    /// Builds a new dictionary on each call, so the override can add to it freely. Booleans become
    /// "True" or "False".
    /// </summary>
    public virtual Dictionary<string, string> ToFormDataDictionary() =>
        new()
        {
            { "ProjectId", ProjectId.ToString() },
            { "ProjectName", ProjectName },
            { "IsInstallationMode", IsInstallationMode.ToString() },
            { "ProjectCompany", ProjectCompany },
            { "ProjectLocation", ProjectLocation },
            { "ProjectLatLon", ProjectLatLon },
            { "ProjectNotes", ProjectNotes },
            { "VerticalMarket", VerticalMarket },
            { "ContactName", ContactName },
            { "ContactEmail", ContactEmail },
            { "ContactPhone", ContactPhone },
            { "ContactCompany", ContactCompany },
            { "ParentFolderId", ParentFolderId.ToString() }
        };
}

public class SaveVersionRequest : SaveProjectRequest
{
    public bool IsAutoSave { get; set; }

    public string SoftwareName { get; set; } = default!;

    public string SoftwareVersion { get; set; } = default!;

    public ProjectVersionFileFormat VersionFileFormat { get; set; }

    public Guid VersionId { get; set; }

    public string VersionName { get; set; } = default!;

    /// <summary>
    /// Adds to the base dictionary with Add, which throws if a key already exists, so these six
    /// keys must stay distinct from the base keys.
    /// </summary>
    public override Dictionary<string, string> ToFormDataDictionary()
    {
        var dict = base.ToFormDataDictionary();

        dict.Add("VersionId", VersionId.ToString());
        dict.Add("VersionName", VersionName);
        dict.Add("IsAutoSave", IsAutoSave.ToString());
        // Sends the enum's number rather than its name: Paw3 is 0, Paw4 is 1 and LocalProject is
        // 2.
        dict.Add("VersionFileFormat", ((int)VersionFileFormat).ToString());
        dict.Add("SoftwareName", SoftwareName);
        dict.Add("SoftwareVersion", SoftwareVersion);

        return dict;
    }
}

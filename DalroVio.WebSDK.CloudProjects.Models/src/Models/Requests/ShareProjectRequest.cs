using DalroVio.WebSDK.CloudProjects.Enums;

namespace DalroVio.WebSDK.CloudProjects.Models.Requests;

/// <summary>
/// Represents a request to share a project with another user.
/// </summary>
/// <param name="Email">The email of the user to share the project with.</param>
/// <param name="Role">The role that the user will have on the project.</param>
public record ShareProjectRequest(string Email, SharedRole Role);

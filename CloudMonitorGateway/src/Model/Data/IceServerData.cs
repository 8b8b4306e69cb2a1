
/*
 * Immutable record of ICE server settings: the URL string, the username and the credential.
 */
namespace CloudMonitorGateway.Model.Data;

public record IceServerData(string Urls, string Username, string Credential);

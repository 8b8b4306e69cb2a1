namespace DalroVio;

#region Type declarations

/// <summary>
/// Callback method for the command specified
/// </summary>
/// <param name="application">The calling application.</param>
/// <param name="parameters">[Optional] The parameters passed on the command</param>
public delegate void ProcessCommandCallback(ConsoleApplication application, string[] parameters);
#endregion

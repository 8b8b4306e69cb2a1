/*
 * Closes WorkspaceAssignButton over DesignAdd as a concrete class with no added members.
 */
using Armonia.Workspace.States.Design;

namespace Armonia.Workspace.Controls
{
	public class WorkspaceAddAssignButton : WorkspaceAssignButton <DesignAdd>
	{}
}

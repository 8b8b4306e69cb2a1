namespace Armonia.TaskbarNotification.Interop
{
	using System.Drawing;

	public static class TrayInfo
	{
		/// <summary>
		/// Gets the location of the tray where system notification area icon is.
		/// </summary>
		/// <value>The tray notify icon location.</value>
		public static Point GetTrayLocation()
		{
			var taskBarInfo = new AppBarInfo();

			taskBarInfo.GetSystemTaskBarPosition();

			var pos = taskBarInfo.WorkArea;

			int x = 0;
			int y = 0;

			// Picks the work-area corner nearest the tray: bottom-left (2 px in, e.g. Left 40
			// gives x 42) for a left taskbar, top-right for top, bottom-right otherwise; an
			// unrecognised edge returns (0,0).
			if (taskBarInfo.Edge == AppBarInfo.ScreenEdge.Left)
			{
				x = pos.Left + 2;
				y = pos.Bottom;
			}
			else if (taskBarInfo.Edge == AppBarInfo.ScreenEdge.Bottom)
			{
				x = pos.Right;
				y = pos.Bottom;
			}
			else if (taskBarInfo.Edge == AppBarInfo.ScreenEdge.Top)
			{
				x = pos.Right;
				y = pos.Top;
			}
			else if (taskBarInfo.Edge == AppBarInfo.ScreenEdge.Right)
			{
				x = pos.Right;
				y = pos.Bottom;
			}

			return new Point {X = x, Y = y};
		}
	}
}

namespace Armonia.TaskbarNotification.Interop
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Reads from the shell on which screen edge the system taskbar sits, and the desktop
	/// work area the taskbar leaves free.
	/// </summary>
	public class AppBarInfo
	{
		private const int ABM_GETTASKBARPOS = 0x00000005;
		private const int SPI_GETWORKAREA = 0x0030;
		private const string TASKBAR_CLASS = "Shell_TrayWnd";

		private APPBARDATA m_data;

		/// <summary>
		/// The screen edges (ABE_* values); Undefined until the taskbar position was read.
		/// </summary>
		public enum ScreenEdge
		{
			Undefined = -1,
			Left = 0,
			Top = 1,
			Right = 2,
			Bottom = 3
		}

		public AppBarInfo()
		{
			m_data.uEdge = (int)ScreenEdge.Undefined;
		}

		/// <summary>
		/// Gets the edge the taskbar was found on by <see cref="GetSystemTaskBarPosition"/>.
		/// </summary>
		public ScreenEdge Edge
		{
			get { return (ScreenEdge)m_data.uEdge; }
		}

		/// <summary>
		/// Gets the primary screen's work area (the desktop without the taskbar), in pixels.
		/// </summary>
		public RECT WorkArea
		{
			get
			{
				var rc = new RECT();
				SystemParametersInfo(SPI_GETWORKAREA, 0, ref rc, 0);
				return rc;
			}
		}

		/// <summary>
		/// Asks the shell where the taskbar is; when the taskbar window is not found, the edge stays Undefined.
		/// </summary>
		public void GetSystemTaskBarPosition()
		{
			var data = new APPBARDATA();
			data.cbSize = Marshal.SizeOf(typeof(APPBARDATA));
			data.uEdge = (int)ScreenEdge.Undefined;
			data.hWnd = FindWindow(TASKBAR_CLASS, null);
			if (data.hWnd != IntPtr.Zero && SHAppBarMessage(ABM_GETTASKBARPOS, ref data) == UIntPtr.Zero)
			{
				data.uEdge = (int)ScreenEdge.Undefined;
			}
			m_data = data;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct APPBARDATA
		{
			public int cbSize;
			public IntPtr hWnd;
			public int uCallbackMessage;
			public int uEdge;
			public RECT rc;
			public IntPtr lParam;
		}

		[DllImport("shell32.dll")]
		private static extern UIntPtr SHAppBarMessage(int dwMessage, ref APPBARDATA pData);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll")]
		private static extern bool SystemParametersInfo(int uiAction, int uiParam, ref RECT pvParam, int fWinIni);
	}
}

/*
 * Opens the file at a given path through Process.Start and logs any failure through the log
 * service resolved from IoC.
 */
using System;
using System.Diagnostics;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using DalroVio.Diagnostics.Logging;
using PSDKMVVM = DalroVio.MVVM;

namespace Armonia.Framework
{
	[Export(typeof(PSDKMVVM.Interfaces.IEditImageService))]
	public class EditImageService : PSDKMVVM.Interfaces.IEditImageService
	{
		#region IEditImageService Members

		void DalroVio.MVVM.Interfaces.IEditImageService.EditImage(string path)
		{
			PSDKMVVM.ILogService logService = IoC.Get<PSDKMVVM.ILogService>();
			// Null or empty paths are ignored without logging.
			if (String.IsNullOrEmpty(path))
			{
				return;
			}

			try
			{
				Process.Start(path);
			}
			catch (Exception ex)
			{
				// Failures are logged with the path and the full exception text instead of being
				// rethrown.
				logService.Write(LogMessageType.Error, "Could not open file '" + path + "'" + Environment.NewLine + ex);
			}
		}

		#endregion
	}
}

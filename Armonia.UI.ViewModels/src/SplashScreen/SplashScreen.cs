using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Timers;
using Armonia.Common;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.MVVM.Windows;

namespace Armonia.UI.ViewModels.SplashScreen;

/// <summary>
/// Splash screen view model, shown at application start.
/// </summary>
public class SplashScreen : LocalizableScreen, Armonia.UI.SplashScreen.ISplashScreen, Caliburn.Micro.IScreen, Caliburn.Micro.IHaveDisplayName, Caliburn.Micro.IActivate, Caliburn.Micro.IDeactivate, Caliburn.Micro.IGuardClose, Caliburn.Micro.IClose, Caliburn.Micro.INotifyPropertyChangedEx, System.ComponentModel.INotifyPropertyChanged
{
	private readonly System.Timers.Timer m_imageSelectorTimer;

	/// <summary>
	/// Index of the shown OEM image. It only grows and is reduced modulo the list size when used.
	/// </summary>
	private int m_currentOemImage;

	private string m_applicationDescription;

	private string m_applicationRevision;

	private string m_applicationState;

	private string m_applicationVersion;

	private string m_copyright;

	private string m_disclaimer;

	private readonly IArmoniaHostApplication m_host;

	private double m_oemImageMaxHeight;

	private double m_oemImageMaxWidth;

	/// <summary>
	/// Temp copies of the OEM images. This is null until the first activation, and the timer
	/// handler checks for that.
	/// </summary>
	private System.Collections.Generic.List<string> m_oemImagesFound;

	private string m_oemImageSource;

	/// <summary>
	/// Primary message captured when the secondary message last changed. SetSecondaryMessage can
	/// put it back.
	/// </summary>
	private string m_oldPrimaryMessage;

	private string m_primaryMessage;

	private string m_secondaryMessage;

	private bool m_showNowSupportingLabel;

	public string ApplicationDescription
	{
		get
		{
			return m_applicationDescription;
		}
		set
		{
			SetApplicationDescription(value);
		}
	}

	public string ApplicationName { get; }

	public string ApplicationRevision
	{
		get
		{
			return m_applicationRevision;
		}
		set
		{
			SetApplicationRevision(value);
		}
	}

	public string ApplicationVersion
	{
		get
		{
			return m_applicationVersion;
		}
		set
		{
			SetApplicationVersion(value);
		}
	}

	public string Copyright
	{
		get
		{
			return m_copyright;
		}
		set
		{
			SetCopyright(value);
		}
	}

	public string Disclaimer
	{
		get
		{
			return m_disclaimer;
		}
		set
		{
			SetDisclaimer(value);
		}
	}

	public string PrimaryMessage
	{
		get
		{
			return m_primaryMessage;
		}
		set
		{
			SetPrimaryMessage(value);
		}
	}

	public string SecondaryMessage
	{
		get
		{
			return m_secondaryMessage;
		}
		set
		{
			SetSecondaryMessage(value);
		}
	}

	public bool ShowNowSupportingLabel
	{
		get
		{
			return m_showNowSupportingLabel;
		}
		set
		{
			if (m_showNowSupportingLabel != value)
			{
				m_showNowSupportingLabel = value;
				this.NotifyOfPropertyChange<bool>(() => ShowNowSupportingLabel);
			}
		}
	}

	public string ApplicationState
	{
		get
		{
			return m_applicationState;
		}
		set
		{
			SetApplicationState(value);
		}
	}

	public string CompanyName { get; private set; }

	public double OemImageMaxHeight
	{
		get
		{
			return m_oemImageMaxHeight;
		}
		set
		{
			SetOemImageMaxHeight(value);
		}
	}

	public double OemImageMaxWidth
	{
		get
		{
			return m_oemImageMaxWidth;
		}
		set
		{
			SetOemImageMaxWidth(value);
		}
	}

	public string OemImageSource
	{
		get
		{
			return m_oemImageSource;
		}
		set
		{
			SetOemImageSource(value);
		}
	}

	public SplashScreen(IArmoniaHostApplication host)
	{
		m_host = host;
		ApplicationName = host.Info.Name;
		CompanyName = host.Info.CompanyName;
		// These start at double.MaxValue, so no bound is set until resizeOEMLogo computes one.
		m_oemImageMaxHeight = double.MaxValue;
		m_oemImageMaxWidth = double.MaxValue;
		// The timer is created disabled. findOEMImage sets its interval and enables it only when
		// at least one image was found.
		m_imageSelectorTimer = new System.Timers.Timer();
		m_imageSelectorTimer.Elapsed += m_imageSelectorTimer_Elapsed;
	}

	/// <summary>
	/// Runs on a timer thread at each interval and advances to the next image, wrapping round. For
	/// example, with three images the index goes 1, 2, 3 and shows images 1, 2, 0.
	/// </summary>
	private void m_imageSelectorTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
	{
		if (m_oemImagesFound != null)
		{
			m_currentOemImage++;
			SetOemImageSource(m_oemImagesFound[m_currentOemImage % m_oemImagesFound.Count]);
		}
	}

	private void findOEMImage()
	{
		m_oemImagesFound = new System.Collections.Generic.List<string>();
		try
		{
			// Any failure while listing or copying is logged as a warning, and images copied
			// before the failure are kept.
			string[] imageFiles = DalroVio.IO.Directory.GetFilesFromFolders("*.png", m_host.AppOemDirectories);
			foreach (string imageFile in imageFiles)
			{
				// Each image is copied into the temp folder under its own file name, and the
				// copy's path is what gets shown. Files that fail to copy are skipped.
				string tempFile = System.IO.Path.Combine(DalroVio.IO.TempManager.GetTempFolder(), System.IO.Path.GetFileName(imageFile));
				if (DalroVio.IO.File.TryCopy(imageFile, tempFile, overwrite: true))
				{
					m_oemImagesFound.Add(tempFile);
				}
			}
		}
		catch (System.Exception exc)
		{
			exc.LogAsWarning("Exception while loading oem images");
		}
		// With no images the label stays hidden and the timer is never started.
		if (!m_oemImagesFound.Any())
		{
			return;
		}
		ShowNowSupportingLabel = true;
		m_oemImagesFound.Shuffle();
		try
		{
			// The index is reset to 0 to match the shuffled order. Showing the first image also
			// sizes it through resizeOEMLogo. A load failure here is logged, and the timer is
			// still started.
			SetOemImageSource(m_oemImagesFound[m_currentOemImage = 0]);
		}
		catch (System.Exception exc)
		{
			exc.LogAsWarning("Exception while loading oem images");
		}
		// Spreads about ten seconds over the images, with integer division and a two-second floor.
		// For example, 3 images give 3333 ms, while 8 images give 1250, which becomes 2000.
		m_imageSelectorTimer.Interval = Math.Max(10000 / m_oemImagesFound.Count, 2000);
		m_imageSelectorTimer.Enabled = true;
	}

	/// <summary>
	/// Computes display bounds from the image's pixel size. Wide images (width/height of at least
	/// 2.5) get a 150x30 box and others get 75x40. A landscape image is scaled to the box height
	/// and any other to the box width, keeping the aspect ratio, so only one box limit applies. For
	/// example, 300x100 (ratio 3) becomes 90x30, and 100x200 becomes 75x150.
	/// </summary>
	private void resizeOEMLogo(string path)
	{
		double ratio;
		double width;
		double height;
		// The image is disposed right after its size is read, so the file is not held open.
		using (System.Drawing.Image image = System.Drawing.Image.FromFile(path))
		{
			ratio = (double)image.Width / image.Height;
			width = image.Width;
			height = image.Height;
		}
		int maxWidth = 150;
		int maxHeight = 30;
		if (ratio < 2.5)
		{
			maxWidth = 75;
			maxHeight = 40;
		}
		if (width > height)
		{
			width *= maxHeight / height;
			height = maxHeight;
		}
		else
		{
			height *= maxWidth / width;
			width = maxWidth;
		}
		OemImageMaxWidth = width;
		OemImageMaxHeight = height;
	}

	protected override void OnActivate()
	{
		findOEMImage();
		base.OnActivate();
	}

	/// <summary>
	/// Timer teardown happens only on close. A plain deactivation leaves it cycling images.
	/// </summary>
	protected override void OnDeactivate(bool close)
	{
		if (close)
		{
			System.Timers.Timer imageSelectorTimer = m_imageSelectorTimer;
			if (imageSelectorTimer != null)
			{
				imageSelectorTimer.Elapsed -= m_imageSelectorTimer_Elapsed;
				imageSelectorTimer.Stop();
				imageSelectorTimer.Dispose();
			}
		}
		base.OnDeactivate(close);
	}

	/// <summary>
	/// Each Set* method below returns true and raises a notification only when the value actually
	/// changed. The property setters and direct callers share this one path.
	/// </summary>
	public bool SetApplicationDescription(string value)
	{
		if (!string.Equals(m_applicationDescription, value))
		{
			m_applicationDescription = value;
			this.NotifyOfPropertyChange<string>(() => ApplicationDescription);
			return true;
		}
		return false;
	}

	public bool SetApplicationRevision(string value)
	{
		if (!string.Equals(m_applicationRevision, value))
		{
			m_applicationRevision = value;
			this.NotifyOfPropertyChange<string>(() => ApplicationRevision);
			return true;
		}
		return false;
	}

	public bool SetApplicationState(string value)
	{
		if (m_applicationState != value)
		{
			m_applicationState = value;
			this.NotifyOfPropertyChange<string>(() => ApplicationState);
			return true;
		}
		return false;
	}

	public bool SetApplicationVersion(string value)
	{
		if (!string.Equals(m_applicationVersion, value))
		{
			m_applicationVersion = value;
			this.NotifyOfPropertyChange<string>(() => ApplicationVersion);
			return true;
		}
		return false;
	}

	public bool SetCopyright(string value)
	{
		if (!string.Equals(m_copyright, value))
		{
			m_copyright = value;
			this.NotifyOfPropertyChange<string>(() => Copyright);
			return true;
		}
		return false;
	}

	public bool SetDisclaimer(string value)
	{
		if (!string.Equals(m_disclaimer, value))
		{
			m_disclaimer = value;
			this.NotifyOfPropertyChange<string>(() => Disclaimer);
			return true;
		}
		return false;
	}

	public bool SetOemImageMaxHeight(double value)
	{
		// A value within 1e-4 of the current one counts as unchanged and raises no notification.
		if (System.Math.Abs(OemImageMaxHeight - value) < 1E-06 * 100.0)
		{
			return false;
		}
		m_oemImageMaxHeight = value;
		this.NotifyOfPropertyChange<double>(() => OemImageMaxHeight);
		return true;
	}

	public bool SetOemImageMaxWidth(double value)
	{
		if (System.Math.Abs(OemImageMaxWidth - value) < 1E-06 * 100.0)
		{
			return false;
		}
		m_oemImageMaxWidth = value;
		this.NotifyOfPropertyChange<double>(() => OemImageMaxWidth);
		return true;
	}

	public bool SetOemImageSource(string value)
	{
		// Null, empty or whitespace paths are ignored and leave the previous image in place.
		if (!string.Equals(m_oemImageSource, value) && !string.IsNullOrWhiteSpace(value))
		{
			m_oemImageSource = value;
			// Resizing before the notification means the max width and height are already updated
			// when the source change is announced. If loading fails, the exception propagates and
			// no notification is raised, though the field already holds the new path.
			resizeOEMLogo(value);
			this.NotifyOfPropertyChange<string>(() => OemImageSource);
			return true;
		}
		return false;
	}

	public bool SetPrimaryMessage(string value)
	{
		if (!string.Equals(m_primaryMessage, value))
		{
			m_primaryMessage = value;
			this.NotifyOfPropertyChange<string>(() => PrimaryMessage);
			return true;
		}
		return false;
	}

	/// <summary>
	/// A new secondary message remembers the current primary message. Setting the same secondary
	/// message again instead writes that remembered primary (when non-blank) straight into the
	/// field, always raises a PrimaryMessage notification and returns false. For example: primary
	/// is A, secondary is set to x, primary changes to B, secondary is set to x again, and primary
	/// now reads A.
	/// </summary>
	public bool SetSecondaryMessage(string value)
	{
		if (!string.Equals(m_secondaryMessage, value))
		{
			m_oldPrimaryMessage = m_primaryMessage;
			m_secondaryMessage = value;
			this.NotifyOfPropertyChange<string>(() => SecondaryMessage);
			return true;
		}
		if (!string.IsNullOrWhiteSpace(m_oldPrimaryMessage))
		{
			m_primaryMessage = m_oldPrimaryMessage;
		}
		this.NotifyOfPropertyChange<string>(() => PrimaryMessage);
		return false;
	}
}

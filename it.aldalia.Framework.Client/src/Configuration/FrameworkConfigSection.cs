/*
 * Maps a custom application configuration section onto typed objects. It covers settings for the
 * main, splash and login forms, a set of startup function ids, named application directories,
 * named file extensions and an authentication provider type. Every stored value is read and
 * written through the ConfigurationElement indexer, keyed by the same attribute or element name
 * that its ConfigurationProperty attribute declares. Read-only helper properties turn the raw
 * values into usable objects: ARGB integers become Colors, paths become loaded Images, and a
 * Base64 string becomes icon bytes. The directory lookup also builds the path under the deployment
 * data directory and creates that folder on disk.
 */
using System;
using System.Configuration;
using System.IO;
using it.aldalia.Util;
using it.aldalia.Util.Config;
using System.Drawing;
using System.Reflection;

namespace it.aldalia.Framework.Client.Configuration
{
	public class FrameworkConfigSection : ConfigurationSection
	{
		/// <summary>
		/// Metodo per ottenere l'istanza di configurazione.
		/// </summary>
		public static FrameworkConfigSection Instance
		{
			get
			{
				// The section object comes from the generic ConfigurationSingleton helper; this
				// class keeps no static state of its own.
				return ConfigurationSingleton<FrameworkConfigSection>.Instance;
			}
		}

		#region XML configuration
		/// <summary>
		/// The element name in the attribute is repeated as the indexer key in both accessors, so
		/// the three strings must stay identical when renamed.
		/// </summary>
		[ConfigurationProperty("mainForm", IsDefaultCollection=false)]
		public MainFormElement MainForm
		{
			get
			{
				return (MainFormElement) base["mainForm"];
			}
			set
			{
				base["mainForm"] = value;
			}
		}

		[ConfigurationProperty("splashForm", IsDefaultCollection=false)]
		public SplashFormElement SplashForm
		{
			get
			{
				return (SplashFormElement) base["splashForm"];
			}
			set
			{
				base["splashForm"] = value;
			}
		}

		[ConfigurationProperty("loginForm", IsDefaultCollection=false)]
		public LoginFormElement LoginForm
		{
			get
			{
				return (LoginFormElement) base["loginForm"];
			}
			set
			{
				base["loginForm"] = value;
			}
		}

		/// <summary>
		/// The collection has no setter, so code can only change its contents. Its items come from
		/// child elements parsed by the configuration system, which by default uses "add", "remove"
		/// and "clear" tags.
		/// </summary>
		[ConfigurationProperty("startUpFunctions", IsDefaultCollection=false)]
		public StartUpFunctionElementCollection StartUpFunctions
		{
			get
			{
				return (StartUpFunctionElementCollection) base["startUpFunctions"];
			}
		}

		[ConfigurationProperty("applicationDirectories", IsDefaultCollection=false)]
		public ApplicationDirectoryElementCollection ApplicationDirectories
		{
			get
			{
				return (ApplicationDirectoryElementCollection) base["applicationDirectories"];
			}
		}

		[ConfigurationProperty("applicationExtensions", IsDefaultCollection=false)]
		public ApplicationExtensionElementCollection ApplicationExtensions
		{
			get
			{
				return (ApplicationExtensionElementCollection) base["applicationExtensions"];
			}
		}

		[ConfigurationProperty("authenticationProvider", IsDefaultCollection=false)]
		public AuthenticationProviderElement AuthenticationProvider
		{
			get
			{
				return (AuthenticationProviderElement) base["authenticationProvider"];
			}
		}

		#endregion
	}

	/// <summary>
	/// Collection di configurazione per funzioni da eseguire all'avvio.
	/// </summary>
	public class StartUpFunctionElementCollection: ConfigurationElementCollection
	{
		/// <summary>
		/// The configuration system calls this once for each child element it reads. It then uses
		/// GetElementKey, here the element's guid, to identify entries inside the collection.
		/// </summary>
		protected override ConfigurationElement CreateNewElement()
		{
			return new StartUpFunctionElement();
		}
		
		protected override object GetElementKey(ConfigurationElement element) 
		{
			return ((StartUpFunctionElement)element).Key;
		}
	}

	/// <summary>
	/// Elemento di configurazione della MainForm.
	/// </summary>
	public class MainFormElement: ConfigurationElement
	{
		/// <summary>
		/// Gets or sets the text in configuration file.
		/// </summary>
		[ConfigurationProperty("text", IsRequired=false)]
		public string Text
		{
			get
			{
				return (string)base["text"];
			}
			set
			{
				base["text"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the icon in configuration file.
		/// </summary>
		[ConfigurationProperty("icon", IsRequired=false)]
		public string SerializedIcon
		{
			get
			{
				return (string)base["icon"];
			}
			set
			{
				base["icon"] = value;
			}
		}

		/// <summary>
		/// A missing attribute yields 0 rather than an error, so callers see a zero height when
		/// nothing is configured.
		/// </summary>
		[ConfigurationProperty("headerPanelHeight", DefaultValue=0, IsRequired=false)]
		public int HeaderPanelHeight
		{
			get
			{
				return (int)base["headerPanelHeight"];
			}
			set
			{
				base["headerPanelHeight"] = value;
			}
		}

		/// <summary>
		/// The stored integer is read as 0xAARRGGBB. The default of 0 has alpha 0, so an
		/// unconfigured header colour is fully transparent black.
		/// </summary>
		[ConfigurationProperty("headerPanelBackgroundColorARGB", DefaultValue=0, IsRequired=false)]
		public int HeaderPanelBackgroundColorARGB
		{
			get
			{
				return (int)base["headerPanelBackgroundColorARGB"];
			}
			set
			{
				base["headerPanelBackgroundColorARGB"] = value;
			}
		}

		[ConfigurationProperty("headerPanelBackgroundImagePath", IsRequired=false)]
		public string HeaderPanelBackgroundImagePath
		{
			get
			{
				return (string)base["headerPanelBackgroundImagePath"];
			}
			set
			{
				base["headerPanelBackgroundImagePath"] = value;
			}
		}

		public Color HeaderPanelBackgroundColor
		{
			get
			{
				return Color.FromArgb(this.HeaderPanelBackgroundColorARGB);
			}
		}

		/// <summary>
		/// File.Exists returns false for a null or empty path, so a missing attribute gives null
		/// without throwing. The catch turns an unreadable or non-image file into null as well.
		/// Each read loads a new Image that holds the file open until the caller disposes it.
		/// </summary>
		public Image HeaderPanelBackgroundImage
		{
			get
			{
				if (File.Exists(this.HeaderPanelBackgroundImagePath))
				{
					try
					{
						return Image.FromFile(this.HeaderPanelBackgroundImagePath, true);
					}
					catch
					{
						return null;
					}
				}
				else return null;
			}
		}

		public byte[] Icon
		{
			get
			{
				// When an icon string is configured it is decoded as Base64. A malformed value
				// raises FormatException here, because nothing catches it. When no string is
				// configured, the icon associated with the entry assembly's file is saved to bytes
				// instead.
				if (this.SerializedIcon != null && !this.SerializedIcon.Equals(String.Empty))
				{
					return Convert.FromBase64String(this.SerializedIcon);
				}
				else
				{
					MemoryStream stream = new MemoryStream();
					
					try
					{
						System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location).Save(stream);

						return stream.ToArray();
					}
					finally
					{
						// Disposal sits in finally so that the memory stream is released even when
						// extracting or saving the icon throws.
						if (stream != null) stream.Dispose();
					}
				}
			}
		}
	}

	/// <summary>
	/// Elemento di configurazione della LoginForm.
	/// </summary>
	public class LoginFormElement: ConfigurationElement
	{
		/// <summary>
		/// These defaults give a 371 by 156 login window when the attributes are absent.
		/// </summary>
		[ConfigurationProperty("height", DefaultValue=156, IsRequired=false)]
		public int LoginFormHeight
		{
			get
			{
				return (int)base["height"];
			}
			set
			{
				base["height"] = value;
			}
		}

		[ConfigurationProperty("width", DefaultValue=371, IsRequired=false)]
		public int LoginFormWidth
		{
			get
			{
				return (int)base["width"];
			}
			set
			{
				base["width"] = value;
			}
		}

		[ConfigurationProperty("backgroundImagePath", IsRequired=false)]
		public string LoginFormBackgroundImagePath
		{
			get
			{
				return (string)base["backgroundImagePath"];
			}
			set
			{
				base["backgroundImagePath"] = value;
			}
		}

		public Image LoginFormBackgroundImage
		{
			get
			{
				// This follows the same rules as the header image: a missing path, a missing file
				// or a failed decode each give null, and every call loads a fresh Image.
				if (File.Exists(this.LoginFormBackgroundImagePath))
				{
					try
					{
						return Image.FromFile(this.LoginFormBackgroundImagePath, true);
					}
					catch
					{
						return null;
					}
				}
				else return null;
			}
		}

        [ConfigurationProperty("authenticationServiceProviderTypeName", IsRequired=false)]
		public string AuthenticationServiceProviderTypeName
		{
			get
			{
				return (string)base["authenticationServiceProviderTypeName"];
			}
			set
			{
				base["authenticationServiceProviderTypeName"] = value;
			}
		}

		/// <summary>
		/// When the attribute is absent the method name falls back to "Authenticate".
		/// </summary>
		[ConfigurationProperty("authenticationMethodName", DefaultValue="Authenticate", IsRequired=false)]
		public string AuthenticationMethodName
		{
			get
			{
				return (string)base["authenticationMethodName"];
			}
			set
			{
				base["authenticationMethodName"] = value;
			}
		}
	}

	/// <summary>
	/// Elemento di configurazione della SplashForm.
	/// </summary>
	public class SplashFormElement : ConfigurationElement
	{
		/// <summary>
		/// Gets or sets the width in configuration file.
		/// </summary>
		[ConfigurationProperty("width", DefaultValue=300, IsRequired=false)]
		public int Width
		{
			get
			{
				return (int)base["width"];
			}
			set
			{
				base["width"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the height in configuration file.
		/// </summary>
		[ConfigurationProperty("height", DefaultValue=150, IsRequired=false)]
		public int Height
		{
			get
			{
				return (int)base["height"];
			}
			set
			{
				base["height"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the background image path in configuration file.
		/// </summary>
		[ConfigurationProperty("backgroundImagePath", IsRequired=false)]
		public string BackgroundImagePath
		{
			get
			{
				return (string)base["backgroundImagePath"];
			}
			set
			{
				base["backgroundImagePath"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the ProgressBar background color in configuration file.
		/// </summary>
		[ConfigurationProperty("progressBarBackgroundColorARGB", DefaultValue=-1, IsRequired=false)]
		public int ProgressBarBackgroundColorARGB
		{
			// The default of -1 is 0xFFFFFFFF, which is opaque white.
			get
			{
				return (int)base["progressBarBackgroundColorARGB"];
			}
			set
			{
				base["progressBarBackgroundColorARGB"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the ProgressBar foreground color in configuration file.
		/// </summary>
		[ConfigurationProperty("progressBarForegroundColorARGB", DefaultValue=-16777216, IsRequired=false)]
		public int ProgressBarForegroundColorARGB
		{
			// The default of -16777216 is 0xFF000000, which is opaque black.
			get
			{
				return (int)base["progressBarForegroundColorARGB"];
			}
			set
			{
				base["progressBarForegroundColorARGB"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the StatusStrip foreground color in configuration file.
		/// </summary>
		[ConfigurationProperty("statusStripForegroundColorARGB", DefaultValue=0, IsRequired=false)]
		public int StatusStripForegroundColorARGB
		{
			// The default of 0 has alpha 0, so the status strip text is transparent unless
			// configured.
			get
			{
				return (int)base["statusStripForegroundColorARGB"];
			}
			set
			{
				base["statusStripForegroundColorARGB"] = value;
			}
		}

		/// <summary>
		/// Gets the background image from configuration file.
		/// </summary>
		public Image BackgroundImage
		{
			get
			{
				// This uses the same null-on-failure loading as the other image helpers. The
				// caller owns the returned Image and keeps the file locked until disposing it.
				if (File.Exists(this.BackgroundImagePath))
				{
					try
					{
						return Image.FromFile(this.BackgroundImagePath, true);
					}
					catch
					{
						return null;
					}
				}
				else return null;
			}
		}

		/// <summary>
		/// Gets the ProgressBar background color from configuration file.
		/// </summary>
		public Color ProgressBarBackgroundColor
		{
			get
			{
				return Color.FromArgb(this.ProgressBarBackgroundColorARGB);
			}
		}

		/// <summary>
		/// Gets the ProgressBar foreground color from configuration file.
		/// </summary>
		public Color ProgressBarForegroundColor
		{
			get
			{
				return Color.FromArgb(this.ProgressBarForegroundColorARGB);
			}
		}

		/// <summary>
		/// Gets the StatusStrip foreground color from configuration file.
		/// </summary>
		public Color StatusStripForegroundColor
		{
			get
			{
				return Color.FromArgb(this.StatusStripForegroundColorARGB);
			}
		}
	}

	/// <summary>
	/// Elemento di configurazione di funzioni nel progetto.
	/// </summary>
	public class StartUpFunctionElement: ConfigurationElement
	{
		/// <summary>
		/// The guid is both required and the collection key, so an entry without it fails to load.
		/// Its text is converted to a Guid by the configuration system.
		/// </summary>
		[ConfigurationProperty("guid", IsRequired=true, IsKey=true)]
		public Guid Key
		{
			get
			{
				return (Guid)base["guid"];
			}
			set
			{
				base["guid"] = value;
			}
		}
	}

	/// <summary>
	/// Collection di configurazione per directory speciali nei progetti.
	/// </summary>
	public class ApplicationDirectoryElementCollection: ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new ApplicationDirectoryElement();
		}
		
		protected override object GetElementKey(ConfigurationElement element) 
		{
			return ((ApplicationDirectoryElement)element).Name;
		}

		/// <summary>
		/// Gets an application directory starting from its name.
		/// </summary>
		public string this[string dirName]
		{
			get
			{
				// An unknown name falls back to ".\", so it resolves to the data directory itself
				// rather than failing.
				string result = @".\";

				// The scan is linear with a case-sensitive ordinal comparison, and the first
				// matching name wins.
				foreach (ApplicationDirectoryElement appDir in this)
				{
					if (appDir.Name == dirName)
					{
						result = appDir.RelativePath;
						break;
					}
				}

				// For example, RelativePath "logs" gives DataDirectory\logs. If RelativePath is
				// rooted, Path.Combine returns it unchanged and the data directory is ignored.
				result = Path.Combine (AppDeploymentInfo.Instance .DataDirectory, result);

				// Reading the indexer has a side effect: it creates the folder. An invalid path or
				// missing permission therefore surfaces as an exception from this getter.
				if (!Directory.Exists (result))
				{
					// lo creo
					Directory.CreateDirectory (result);
				}

				return result;
			}
		}
	}

	/// <summary>
	/// Elemento di configurazione di directory specifiche per il progetto.
	/// </summary>
	public class ApplicationDirectoryElement: ConfigurationElement
	{
		/// <summary>
		/// The name must be present, and it is also the key used by GetElementKey.
		/// </summary>
		[ConfigurationProperty("name", IsRequired=true, IsKey=true)]
		public string Name
		{
			get
			{
				return (string)base["name"];
			}
			set
			{
				base["name"] = value;
			}
		}

		[ConfigurationProperty("relativePath", IsRequired=true)]
		public string RelativePath
		{
			get
			{
				return (string)base["relativePath"];
			}
			set
			{
				base["relativePath"] = value;
			}
		}
	}

	/// <summary>
	/// Collection di configurazione per estensioni speciali nei progetti.
	/// </summary>
	public class ApplicationExtensionElementCollection: ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new ApplicationExtensionElement();
		}
		
		protected override object GetElementKey(ConfigurationElement element) 
		{
			return ((ApplicationExtensionElement)element).Name;
		}

		/// <summary>
		/// Gets an Application Extension associated with this kind of object.
		/// </summary>
		public string this[string extName]
		{
			get
			{
				// Starting from String.Empty means an unknown name returns an empty string rather
				// than null, so callers can append the result without a null check.
				string extension = String.Empty;

				// Matching is case-sensitive and stops at the first entry whose name equals the
				// request.
				foreach (ApplicationExtensionElement ext in this)
				{
					if (ext.Name == extName)
					{
						extension = ext.Extension;
						break;
					}
				}

				return extension;
			}
		}
	}

	/// <summary>
	/// Elemento di configurazione di estensioni di file per il progetto.
	/// </summary>
	public class ApplicationExtensionElement: ConfigurationElement
	{
		[ConfigurationProperty("name", IsRequired=true, IsKey=true)]
		public string Name
		{
			get
			{
				return (string)base["name"];
			}
			set
			{
				base["name"] = value;
			}
		}

		[ConfigurationProperty("extension", IsRequired=true)]
		public string Extension
		{
			get
			{
				return (string)base["extension"];
			}
			set
			{
				base["extension"] = value;
			}
		}
	}

	/// <summary>
	/// Elemento di configurazione dell'AuthenticationProvider
	/// </summary>
	public class AuthenticationProviderElement : ConfigurationElement
	{
		/// <summary>
		/// The value is an assembly-qualified type name string. This class only stores it; it does
		/// not load or check the type.
		/// </summary>
		[ConfigurationProperty("type", DefaultValue="it.aldalia.Framework.Client.Authentication.DefaultAuthenticator, it.aldalia.Framework.Client, Version=1.0.0.0", IsRequired=true)]
		public string Type
		{
			get
			{
				return (string)base["type"];
			}
			set
			{
				base["type"] = value;
			}
		}

		[ConfigurationProperty("execMethod", IsRequired=false)]
		public string ExecMethod
		{
			get
			{
				return (string)base["execMethod"];
			}
			set
			{
				base["execMethod"] = value;
			}
		}
	}
}

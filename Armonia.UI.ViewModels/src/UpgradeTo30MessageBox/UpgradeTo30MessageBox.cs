/*
 * View model for a dialog that offers an upgrade to the newest of the given versions. The
 * constructor picks the highest SwVersion, formats the web view address and wires the two
 * commands. Each command, and deactivation, records a result through setResult, which accepts only
 * the first one and then closes the screen. The private static factory is exported through MEF
 * under the CreateUpgradeTo30MessageBox contract.
 */
using Armonia.UI;
using DalroVio.AutoUpdate;
using DalroVio.Audio.Common;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Windows.Input;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using DalroVio;
using WebLink = DalroVio.Utilities.LinkOpener;

namespace Armonia.UI.ViewModels.UpgradeTo30MessageBox
{
	public class UpgradeTo30MessageBox : LocalizableScreen, IUpgradeTo30MessageBox
	{
		#region Properties

		private const string URL = "http://www.vendor.example/0/armoniaupdate/versionClaim/download.php?v={0}";

		private const string WEBVIEW_SOURCE = "http://www.vendor.example/0/armoniaupdate/versionClaim/?v={0}";

		public ICommand OpenLinkCommand { get; private set; }

		public ICommand CloseCommand { get; private set; }

		public string VersionClaimUrl { get; set; }

		public CultureInfo Culture
		{
			get { return this.GetCurrentCulture(); }
		}

		/// <summary>
		/// The dialog result.
		/// </summary>
		public UpgradeTo30MessageBoxResult Result { get; private set; }

		private VersionDetails m_LastVersion;

		#endregion

		#region Constructors

		public UpgradeTo30MessageBox(IEnumerable<VersionDetails> versions)
		{
			// Sorting by SwVersion descending puts the newest version first. The versions must
			// hold at least one entry, because ElementAt(0) throws on an empty sequence.
			m_LastVersion = versions.OrderByDescending(o => o.SwVersion).ElementAt(0);
			this.VersionClaimUrl = string.Format(WEBVIEW_SOURCE, m_LastVersion.SwVersion);
			this.OpenLinkCommand = new DelegateCommand(openLink);
			this.CloseCommand = new DelegateCommand(close);
		}

		#endregion

		#region Factory


		/// <summary> 
		/// Default message box factory
		/// </summary>
		/// <param name="versions">The available versions; the newest one is offered.</param>
		/// <returns></returns>
		[Export(typeof(CreateUpgradeTo30MessageBox))]
		private static IUpgradeTo30MessageBox CreateUpgradeTo30MessageBox(IEnumerable<VersionDetails> versions)
		{
			return new UpgradeTo30MessageBox(versions);
		}

		#endregion

		#region Methods

		private void openLink()
		{
			WebLink.TryOpenLink(string.Format(URL, m_LastVersion.SwVersion));
			// MoreInfo is recorded whether or not the link opened, since the result of TryOpenLink
			// is ignored.
			setResult(UpgradeTo30MessageBoxResult.MoreInfo);
		}

		private void close()
		{
			setResult(UpgradeTo30MessageBoxResult.Close);
		}

		private bool m_wasSet;
		private void setResult(UpgradeTo30MessageBoxResult result)
		{
			// Closing can lead back here through OnDeactivate. The guard keeps the first result,
			// for example MoreInfo, instead of overwriting it with Close, and prevents a second
			// close.
			if (m_wasSet)
				return;

			m_wasSet = true;
			this.Result = result;
			this.TryClose();
		}

		protected override string GetDisplayName()
		{
			return string.Format("Upgrade now to {0}!", m_LastVersion.SwVersion);
		}

		protected override void OnDeactivate(bool close)
		{
			// Dismissing the dialog without either command records Close. When a command has
			// already set the result, this call does nothing.
			setResult(UpgradeTo30MessageBoxResult.Close);

			base.OnDeactivate(close);
		}
		#endregion
	}
}

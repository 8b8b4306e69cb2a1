using System;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Network;
using DalroVio.Wrapper.Audinate;

namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// The network adapters of this machine, each with its state and whether it carries Dante traffic; the edits
    /// reach the adapters when the options are applied. Without the Dante library the Dante column is not shown.
    /// </summary>
    public class CommunicationItem : OptionItem
    {
        public CommunicationItem(Guid? guid = null)
            : base(guid)
        {
            AvailableNICDetails = new BindableCollection<NICDetailsWrapper>();
            ReadOption();
        }

        /// <summary>
        /// Whether the Dante library is loaded, so an adapter can be chosen for Dante
        /// </summary>
        public bool IsDanteSupported
        {
            get { return DanteApiManager.IsNativeLibraryLoaded; }
        }

        public BindableCollection<NICDetailsWrapper> AvailableNICDetails { get; private set; }

        /// <summary>
        /// Reads the adapters afresh (edits not applied are dropped).
        /// </summary>
        public override void ReadOption()
        {
            AvailableNICDetails.Clear();
            AvailableNICDetails.AddRange(NetworkInterfaceManager.NicDetails.ToArray().Select(nic => new NICDetailsWrapper(nic)));
        }

        public override void ApplyOption()
        {
            foreach (var nic in AvailableNICDetails)
                nic.Apply();
        }
    }
}

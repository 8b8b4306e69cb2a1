/*
 * Edits the network settings of a remote entity whose model supports a quick IP change, and
 * enables Confirm only when the entered values are valid. Every setter of IsStatic, IPAddress,
 * Subnet and Gateway re-runs UpdateCanConfirm. Confirm then passes the routing mode and the parsed
 * values to the entity before closing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Flexa.Interfaces.Network;
using DalroVio.Network.Abstraction;

namespace Armonia.RemoteEntitiesList.ViewModels
{
    public class ChangeIpViewModel : Screen
    {
        #region Fields
        private bool m_canConfirm;

        private string m_gateway;

        private string m_ipAddress;

        private bool m_isStatic;

        private string m_subnet;

        #endregion

        public bool IsStatic
        {
            get => m_isStatic;
            set
            {
                if (m_isStatic == value)
                {
                    return;
                }

                m_isStatic = value;
                NotifyOfPropertyChange("IsStatic");
                UpdateCanConfirm();
            }
        }

        public bool CanConfirm
        {
            get => m_canConfirm;
            set
            {
                if (m_canConfirm == value)
                {
                    return;
                }

                m_canConfirm = value;
                NotifyOfPropertyChange("CanConfirm");
            }
        }

        public string IPAddress
        {
            get => m_ipAddress;
            set
            {
                if (m_ipAddress == value)
                {
                    return;
                }

                m_ipAddress = value;
                NotifyOfPropertyChange("IPAddress");
                UpdateCanConfirm();
            }
        }


        public string Subnet
        {
            get => m_subnet;
            set
            {
                if (m_subnet == value)
                {
                    return;
                }

                m_subnet = value;
                NotifyOfPropertyChange("Subnet");
                UpdateCanConfirm();
            }
        }

        public string Gateway
        {
            get => m_gateway;

            set
            {
                if (m_gateway == value)
                {
                    return;
                }

                m_gateway = value;
                NotifyOfPropertyChange("Gateway");
                UpdateCanConfirm();
            }
        }

        public RemoteEntityWrapper Entity { get; }

        #region Constructors

        public ChangeIpViewModel([NotNull] RemoteEntityWrapper entity)
        {
            // Only models implementing ISupportPrivomexQuickIp accept a quick IP change.
            if (!(entity.Model is ISupportPrivomexQuickIp))
            {
                throw new System.ArgumentException("Entity model must support ISupportPrivomexQuickIp");
            }

            this.Entity = entity;
            // IsStatic starts false, so Confirm is enabled from the start.
            UpdateCanConfirm();
        }

        #endregion

        #region Commands

        public void Cancel()
        {
            TryClose();
        }

        public void Confirm()
        {
            if (!CanConfirm)
            {
                return;
            }

            // The TryParse results are not checked here; a field that fails to parse, such as an
            // empty gateway or any blank field in Auto mode, is passed on as null.
            System.Net.IPAddress.TryParse(IPAddress, out var ipAddress);
            System.Net.IPAddress.TryParse(Subnet, out var subnet);
            System.Net.IPAddress.TryParse(Gateway, out var gateway);

            Entity.QuickChangeIp(IsStatic ? NetworkRouting.Static : NetworkRouting.Auto, ipAddress, subnet, gateway);

            TryClose();
        }

        #endregion

        /// <summary>
        /// Closing from outside behaves like Cancel and applies nothing.
        /// </summary>
        public void SignalClose()
        {
            Cancel();
        }

        /// <summary>
        /// In Auto mode any input is accepted. In static mode the address and subnet must parse,
        /// and the gateway may be empty; e.g. a valid address and subnet with an empty gateway
        /// enable Confirm, but a gateway of "x" disables it.
        /// </summary>
        public void UpdateCanConfirm()
        {
            CanConfirm = IsStatic ?
                System.Net.IPAddress.TryParse(IPAddress, out _) && System.Net.IPAddress.TryParse(Subnet, out _) && (System.Net.IPAddress.TryParse(Gateway, out _) || string.IsNullOrEmpty(Gateway))
            : true;
        }
    }
}

using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// The board's GPS receiver: position, fix status and precision, as the status report gives
    /// them.
    /// </summary>
    public class GPS : FeatureableComponentContainer
    {
        public GPS(DSP4 parent)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            Parent = parent;
            InitializeComponents();
        }

        public DSP4 Parent { get; private set; }

        public RemoteComponent<double> Latitude { get; private set; }

        public RemoteComponent<double> Longitude { get; private set; }

        public RemoteComponent<double> Altitude { get; private set; }

        public RemoteComponent<GpsFixStatusEnum> FixStatus { get; private set; }

        public RemoteComponent<double> Pdop { get; private set; }

        private void InitializeComponents()
        {
            var model = Parent.Model as IComponentAwareEntityModel;
            if (model == null)
                throw new InvalidOperationException("The model does not support components");

            Latitude = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(GpsLatitudeStateDescriptor.Instance), nameof(Latitude));
            Longitude = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(GpsLongitudeStateDescriptor.Instance), nameof(Longitude));
            Altitude = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(GpsAltitudeStateDescriptor.Instance), nameof(Altitude));
            FixStatus = new RemoteComponent<GpsFixStatusEnum>(this, model.GetStateDetails<EnumerableStateDetails<GpsFixStatusEnum>>(GpsFixStatusStateDescriptor.Instance), nameof(FixStatus));
            Pdop = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(GpsPdopStateDescriptor.Instance), nameof(Pdop));
        }

        /// <summary>
        /// Takes the GPS part of the board's status report.
        /// </summary>
        public bool UpdateStatusOperationHandler(UpdateStatus status)
        {
            Latitude.UpdateRemoteState(status.GpsLatitude);
            Longitude.UpdateRemoteState(status.GpsLongitude);
            Altitude.UpdateRemoteState(status.GpsAltitude);
            FixStatus.UpdateRemoteState(status.GpsFixStatus);
            Pdop.UpdateRemoteState(status.GpsPdop);
            return true;
        }

        public void _OnLinkDown()
        {
            Latitude.InvalidateRemoteState();
            Longitude.InvalidateRemoteState();
            Altitude.InvalidateRemoteState();
            FixStatus.InvalidateRemoteState();
            Pdop.InvalidateRemoteState();
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return Latitude;
            yield return Longitude;
            yield return Altitude;
            yield return FixStatus;
            yield return Pdop;
        }

        protected override string GetContainerDescription()
        {
            return "GPS Board";
        }

        protected override string GetContainerName()
        {
            return "GPS";
        }

        protected override IComponentContainer GetParent()
        {
            return Parent;
        }
    }
}

/*
 * Groups a device's two Dante interfaces with its port-configuration state and routes device
 * replies into them. The constructor picks the gateway-capable interface variant when the root
 * entity's model implements ISupportAES67Settings and reports SupportsGatewaySet, otherwise the
 * plain one, and registers both as child blocks. GetDanteInfoOperationHandler updates only the
 * port values whose flags were requested, and GetNetworkStatusOperationHandler hands each matching
 * interface entry to Dante0 or Dante1.
 */
using DalroVio.Audio.Common; 
using DalroVio.Network; using DalroVio.Network.Abstraction;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Operations;
using System.Collections.Generic;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces.Network;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class DanteNetworkConfiguration : BlockBase
    {
        /// <summary>
        /// Holds the device's reported int-to-string table of port configurations and starts as an
        /// empty dictionary.
        /// </summary>
        public RemoteComponent<Dictionary<int, string>> AvailabePortConfigurations { get; private set; }
        public RemoteComponent<int> CurrentPortConfiguration { get; private set; }

        public DanteNetInterface Dante0 { get; private set; }
        public DanteNetInterface Dante1 { get; private set; }


        public DanteNetworkConfiguration(
            string blockId, 
            DalroVio.Entities.IComponentContainer parent) : base(blockId, parent)
        {
            AvailabePortConfigurations = new RemoteComponent<Dictionary<int, string>>(
                this, 
                new StateDetails<Dictionary<int, string>>(new Dictionary<int, string>()),
                "AvailabePortConfigurations");
            this.AddComponent(AvailabePortConfigurations);

            CurrentPortConfiguration = new RemoteComponent<int>(
                this, 
                new StateDetails<int>(0),
                "CurrentPortConfiguration");
            this.AddComponent(CurrentPortConfiguration);

            // The variant is fixed at construction, so the model's gateway support has to be known
            // through RootEntity by the time this block is built.
            ISupportAES67Settings? settings = RootEntity.Model as ISupportAES67Settings;
            if (settings != null && settings.SupportsGatewaySet)
            {
                Dante0 = new DanteNetInterface.WithGateway("Dante0", this);
                Dante1 = new DanteNetInterface.WithGateway("Dante1", this);
            }
            else
            {
                Dante0 = new DanteNetInterface("Dante0", this);
                Dante1 = new DanteNetInterface("Dante1", this);
            }

            this.AddBlock(Dante0);
            this.AddBlock(Dante1);
        }

        /// <summary>
        /// Flags are tested independently, so asking for both updates both; a missing current port
        /// is stored as 0 through GetValueOrDefault, and the handler returns true in every case.
        /// </summary>
        public bool GetDanteInfoOperationHandler(GetDanteInfoOperation operation, DanteParams askedFor)
        {
            if (askedFor.HasFlag(DanteParams.SupportedPortConfigs))
            {
                AvailabePortConfigurations.UpdateRemoteState(operation.AvailablePorts);
            }
            if (askedFor.HasFlag(DanteParams.CurrentPortConfig))
            {
                CurrentPortConfiguration.UpdateRemoteState(operation.CurrentPort.GetValueOrDefault());
            }

            return true;
        }

        public bool GetNetworkStatusOperationHandler(GetNetworkStatusOperation operation)
        {
             
            // Find takes the first entry for each interface, and an interface absent from the
            // reply leaves that block's earlier values as they were.
            GetNetworkStatusOperation.NetInterface? data = operation.Interfaces.Find(x => x.Interface == FlexaNetworkInterface.DANTE0);
            if (data != null)
            {
                Dante0.GetNetworkStatusOperationHandler(operation, data);
            }
            
            GetNetworkStatusOperation.NetInterface? data2 = operation.Interfaces.Find(x => x.Interface == FlexaNetworkInterface.DANTE1);
            if (data2 != null)
            {
                Dante1.GetNetworkStatusOperationHandler(operation, data2);
            }
            return true;
        }
    }
}

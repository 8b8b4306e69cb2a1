/*
 * Defines a restricted block, using restriction id "harmonicarestriction", that holds seven
 * read-only remote components for presence, enable, discovery, update progress and version
 * strings. Each is created and added to the block in the constructor with a fixed default:
 * IsPresent is true, the other flags are false, UpdatePercent is 0 and the versions are empty.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using System;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class HarmonicaBlock : RestrictedBlock
    {
        public RemoteComponent<string> AvailableVersion { get; }

        public RemoteComponent<string> CurrentVersion { get; }

        public RemoteComponent<Boolean> IsDiscoveryEnabled { get; }

        public RemoteComponent<Boolean> IsEnabled { get; }

        public RemoteComponent<Boolean> IsPresent { get; }

        public RemoteComponent<Boolean> IsUpdateEnabled { get; }

        public RemoteComponent<int> UpdatePercent { get; }

        public HarmonicaBlock(String blockId, IComponentContainer parent) : base(blockId, parent, $"harmonicarestriction")
        {
            // When the root model implements IHarmonicaForcedModel, IsEnabled uses
            // EnumerableStateDetails<Boolean>(true, true); otherwise, including when there is no
            // root entity, it uses plain details defaulting to false.
            IsEnabled = new(this, (RootEntity?.Model is IHarmonicaForcedModel) ? new EnumerableStateDetails<Boolean>(true, true) : new StateDetails<Boolean>(false), "IsEnabled");
            this.AddComponent(IsEnabled);

            IsDiscoveryEnabled = new(this, new StateDetails<Boolean>(false), "IsDiscoveryEnabled");
            this.AddComponent(IsDiscoveryEnabled);

            IsPresent = new(this, new StateDetails<Boolean>(true), "IsPresent");
            this.AddComponent(IsPresent);

            IsUpdateEnabled = new(this, new StateDetails<Boolean>(false), "IsUpdateEnabled");
            this.AddComponent(IsUpdateEnabled);

            UpdatePercent = new(this, new StateDetails<int>(0), "UpdatePercent");
            this.AddComponent(UpdatePercent);

            CurrentVersion = new(this, new StateDetails<string>(string.Empty), "CurrentVersion");
            this.AddComponent(CurrentVersion);

            AvailableVersion = new(this, new StateDetails<string>(string.Empty), "AvailableVersion");
            this.AddComponent(AvailableVersion);
        }
    }
}

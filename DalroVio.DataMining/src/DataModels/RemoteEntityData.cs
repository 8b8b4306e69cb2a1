/*
 * Holds identifying details of a remote entity plus extra string key-value data. Properties have
 * private setters and are set only in the constructor, so they stay fixed afterward; any may be
 * null.
 */
using System.Collections.Generic;

namespace DalroVio.DataMining.DataModels
{
    public class RemoteEntityData
    {
        public string? UniqueId {get; private set;}
        public string? ModelName {get; private set;}
        public string? ModelId {get; private set;}
        public string? OriginalModelId {get; private set;}
        public string? BaseModelId {get; private set;}
        public string? BaseModelName {get; private set;}
        public string? FwVersion {get; private set;}
        public IReadOnlyDictionary<string,string>? RemoteableEntityData {get; private set;}

        /// <summary>
        /// Parameter order differs from property order (modelId precedes modelName), so check
        /// positional calls; the dictionary is stored by reference, not copied.
        /// </summary>
        public RemoteEntityData(string? uniqueId, string? modelId, string? modelName, string? fwVersion, string? originalModelId, string? baseModelId, string? baseModelName,  IReadOnlyDictionary<string, string>? remoteableEntityData)
        {
            this.UniqueId = uniqueId;
            this.ModelId = modelId;
            this.FwVersion = fwVersion;
            this.ModelName = modelName;

            this.OriginalModelId = originalModelId;
            this.BaseModelId = baseModelId;
            this.BaseModelName = baseModelName;

            this.RemoteableEntityData = remoteableEntityData;
        }
    }
}

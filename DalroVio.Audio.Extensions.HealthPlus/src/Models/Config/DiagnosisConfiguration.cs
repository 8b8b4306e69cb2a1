/*
 * Converts the diagnosis configuration to and from a plugin configuration's flat Fields
 * dictionary, whose keys are dotted paths. Writing takes each section's nested BaseStatus tree and
 * flattens it under its root key. Reading inflates each root key's entries back into a tree, then
 * builds that section from it, or uses the section's default when no keys match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Plugins;

namespace DalroVio.Audio.Extensions.HealthPlus.Models.Config;

/// <summary>
/// Configurazione della diagnosi
/// </summary>
public record DiagnosisConfiguration(ImpedanceMeasureConfig Impedance, SpeakerMateMeasureConfig SpeakerMate)
{
    /// <summary>
    /// Configurazione di default della diagnosi 
    /// </summary>
    public static readonly DiagnosisConfiguration Default = new(
        ImpedanceMeasureConfig.Default, 
        SpeakerMateMeasureConfig.Default
    );

    
    /// <summary>
    /// Walks the tree depth first and yields one dotted-path entry per leaf, e.g.
    /// "DiagnosisConfiguration.SpeakerMate" plus "Orientation" plus "DeltaWarning" gives
    /// "DiagnosisConfiguration.SpeakerMate.Orientation.DeltaWarning".
    /// </summary>
    private static IEnumerable<KeyValuePair<string, object>> flatten(BaseStatus status, string rootKey)
    {
        foreach (var (key, value) in status.Registry)
        {
            var path = string.IsNullOrEmpty(rootKey)
                ? key
                : $"{rootKey}.{key}";

            // Nested statuses yield no entry of their own, only their leaves.
            if (value is BaseStatus child)
            {
                foreach (var item in flatten(child, path))
                {
                    yield return item;
                }
                continue;
            }

            yield return new KeyValuePair<string, object>(path, value);
        }
    }
    
    
    private static BaseStatus inflate(IEnumerable<KeyValuePair<string, object>> registry, string rootKey)
    {
        var baseStatus = new BaseStatus();
        
        foreach (var (id, value) in registry.Where(x => x.Key.StartsWith(rootKey)))
        {
            // E.g. "DiagnosisConfiguration.Impedance.Area.LowerFactor" becomes
            // ".Area.LowerFactor", which splits to ["Area", "LowerFactor"]; the leading empty
            // entry is dropped.
            var path = id
               .Replace(rootKey, "")
               .Split('.', StringSplitOptions.RemoveEmptyEntries);
            
            var current = baseStatus;

            for (int i = 0; i < path.Length - 1; i++)
            {
                // Reuses an existing intermediate node so sibling leaves such as LowerFactor and
                // UpperFactor end up under one child.
                if (!current.Registry.TryGetValue(path[i], out BaseStatus child) || child == null)
                {
                    child = new BaseStatus();
                    current.Registry[path[i]] = child;
                }
                current = child;
            }
            
            current.Registry[path[path.Length - 1]] = value;
        }
        
        return baseStatus;
    }


    public static DiagnosisConfiguration FromPluginConfig(PluginConfiguration config)
    {
       var impedance = inflate(config.Fields, "DiagnosisConfiguration.Impedance");
       var speakerMate = inflate(config.Fields, "DiagnosisConfiguration.SpeakerMate");

       // An empty tree means no stored keys for this section, so the default is used.
       var impedanceConfig = impedance.Registry.Count > 0
          ? ImpedanceMeasureConfig.FromStatus(impedance)
          : ImpedanceMeasureConfig.Default;
       
       var speakerMateConfig = speakerMate.Registry.Count > 0 
          ? SpeakerMateMeasureConfig.FromStatus(speakerMate)
          : SpeakerMateMeasureConfig.Default;
       
       return new DiagnosisConfiguration(impedanceConfig, speakerMateConfig);
    }


    private IEnumerable<(BaseStatus, string)> getStatusWithRootKey()
    {
       yield return (Impedance.GetStatus(), "DiagnosisConfiguration.Impedance");
       yield return (SpeakerMate.GetStatus(), "DiagnosisConfiguration.SpeakerMate");
    }
    
    
    public void WriteToPluginConfig(PluginConfiguration config)
    {
        foreach (var (status, rootKey) in getStatusWithRootKey())
        {
            foreach (var (key, value) in flatten(status, rootKey))
            {
               // Overwrites matching keys and leaves every other field as it was.
               config.Fields[key] = value;
            }                
        }
    }
}

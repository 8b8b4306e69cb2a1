/*
 * Holds a processor's vendor, identifier, name, frequency and feature set as an immutable record;
 * NotFound stands for a missing processor, with frequency and feature set both 0. Being a record,
 * two instances compare equal when all five fields match.
 */
using System;
using System.Security.Cryptography;

namespace DalroVio.Diagnostics;

/// <summary>
/// Stores information about ProcessorInfo
/// </summary>

public record ProcessorInfo {
    // Used if nothing is found.
    public static readonly ProcessorInfo NotFound = new("NOT FOUND", "NOT_FOUND", "Not Found", 0, 0);

    private readonly long m_featureSet;
    public long FeatureSet => m_featureSet;

    private readonly long m_frequency;
    public long Frequency => m_frequency;

    private readonly string m_identifier;
    public string Identifier => m_identifier;

    private readonly string m_name;
    public string Name => m_name;

    private readonly string m_vendor;
    public string Vendor =>m_vendor;

    /// <summary>
    /// Throws ArgumentNullException even when a text is only empty; frequency and feature set are
    /// not checked, so zero or negative values are kept.
    /// </summary>
    public ProcessorInfo(string vendor, string identifier, string name, long frequency, long featureSet) {
        if(string.IsNullOrEmpty(vendor))
            throw new ArgumentNullException(nameof(vendor), "Cannot be null or empty");
        if(string.IsNullOrEmpty(identifier))
            throw new ArgumentNullException(nameof(identifier), "Cannot be null or empty");
        if(string.IsNullOrEmpty(name))
            throw new ArgumentNullException(nameof(name), "Cannot be null or empty");
        m_vendor = vendor;
        m_identifier = identifier;
        m_name = name;
        m_frequency = frequency;
        m_featureSet = featureSet;
    }

    /// <summary>
    /// Replaces the record's generated member listing, so only the name is shown.
    /// </summary>
    public override string ToString() {
        return Name;
    }
}

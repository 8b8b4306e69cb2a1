namespace DalroVio.Entities;

/// <summary>
/// Context of a status exchange; Undefined is the default used by IStatusAware.
/// </summary>
public enum StatusOperation
{
    Undefined,
    CopyAndPaste,
    ImportExport,
    ImportPaw,
    ExportPaw,
    ImportExportSpk2,
    ImportPawTemplate,
    Copy,
    Export,

    /// <summary>
    /// The spare A/B setting of a layer being exchanged with the one in use (LayerHelper).
    /// </summary>
    Future,

    /// <summary>
    /// Rack statuses: User and Other keep which entities sit at which position, Structure keeps
    /// the racked entities' own statuses with their positions (BaseRack).
    /// </summary>
    User,
    Other,
    Structure,

    /// <summary>
    /// Installation-system statuses (Zone): a scene being loaded, an export being restored, and a
    /// restore that gives the zone a new unique id and number.
    /// </summary>
    SceneLoad,
    ExportRestore,
    OverwriteId,

    /// <summary>
    /// Operations callers test apart from the default (none is stored or sent; values are only
    /// passed between GetStatus/SetStatus calls): All takes the children's statuses too (ArrayGroup);
    /// Save adds fields kept only in saved files (Adau output equalizer, Verso); Load restores
    /// saved positions (BaseRack, OperatorView tools); Undo and Template re-apply a system status
    /// (AudioSystem, BasePhysicalControlEntity); OperationalMode restores positions like Load
    /// (BaseRack). Benchmark, Template and Config save a physical control's id, Config re-checking it
    /// for uniqueness on load (BasePhysicalControlEntity); Configuration, Clone and UnClone do the same
    /// for a touch panel, UnClone re-checking it (TouchPanelEntity); Send and ForTransport do so for a
    /// Verso, ForTransport re-checking it (VersoEntity).
    /// </summary>
    All,
    Save,
    Load,
    Undo,
    Template,
    OperationalMode,
    Benchmark,
    Config,
    Configuration,
    Clone,
    UnClone,
    ForTransport,
    Send,

    /// <summary>
    /// A status applied because the device is imported, moved or removed in a system (the DSP4
    /// entity marks the PAW import as in progress on each).
    /// </summary>
    Import,
    Move,
    Remove,

    Data,
    EditorSaveFile,
    Upload,
    SetUserCache,
    Writeable,

    /// <summary>
    /// Operations of Armonia's project files and management service (another version): a user import/export of an
    /// entity tree, a template import, a restore from an undo point, an entity read from a project file, a
    /// minimal merge (template), the fast-downloadable part of a status, a system clear before a load (with or
    /// without re-applying dependencies), a status for the WCF service and a shallow (no children) status.
    /// </summary>
    UserImport,
    UserExport,
    TemplateImport,
    Restore,
    ReadFromFile,
    MergeMinimal,
    GetFastDownloadable,
    Clearing,
    ClearingApplyNoDependencies,
    DeepAwareWCF,
    Shallow,

    // Names other versions give to the default operation: their GetStatus/SetStatus overrides
    // take them as the default argument, where IStatusAware takes Undefined, and no code
    // tells them apart from it (the default's ToString may give any of these names; no code
    // prints one).
    NONE = Undefined,
    Full = Undefined,
    Set = Undefined,
    Get = Undefined,
    Init = Undefined,
    Initialize = Undefined,
    None = Undefined,
    Default = Undefined,
    SAVE = Undefined,
    DoNotCare = Undefined,
    ActualSystem = Undefined,
    ApplyElseRecord = Undefined,
    Auto = Undefined,
    ReadStatus = Undefined,
    Detailed = Undefined,
    DeviceRegister = Undefined,
    SetPropertyFromStatus = Undefined,
    REALIGN = Undefined,
    Normal = Undefined,
    FILE = Undefined,
    Both = Undefined,
    Partial = Undefined,
    Process = Undefined,
    Recall = Undefined,
    SetStatusFromProperty = Undefined,

    // The name DalroVio.Audio.Models's K amplifier gives to Copy.
    SetCopy = Copy,

    // The name DalroVio.Audio.Models.Fragment's KDSP output equalizer gives to the default operation.
    Standard = Undefined,

    // The name DalroVio.Audio.Extensions.InstallationViews's web views give to Save (a navigator tree saved as in a file).
    SaveOnFile = Save,

    // The name DalroVio.Audio.Models.DSP4's DSP4 input equalizer and DalroVio.Audio.Common's older crossover filter give to the default operation.
    Local = Undefined,

    // Operations DalroVio.Audio.Models.Adau's Adau entity tells apart (values not given by the sources), numbered after the last
    // plain member.
    FromMemoryForView = Shallow + 1,
    FromBuffer,
    FromMemoryComplete,
    DcMigration,
    DCUpgrade,
    Deserialization,
    Advanced,

    // The name DalroVio.Audio.Models.Ipal's IPAL entity gives to storing a status (its default preset) in the entity.
    Store = Save,

    // The name DalroVio.Audio.Models.SourceEntity's source entities give to the default operation.
    System = Undefined,

    // Operations DalroVio.Audio.Models.SourceEntity's priority source tells apart (values not given by the sources), numbered after the last
    // plain member.
    PrivateExport = Advanced + 1,
    PublicExport,
    Preset
}

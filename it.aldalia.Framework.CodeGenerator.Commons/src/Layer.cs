namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// Constant path names for paths of custom user version of generated layers
  /// </summary>
  [System.Serializable()]
  [System.Flags()]
  public enum Layer {
    /// <summary>
    /// Constant for no selected layer
    /// </summary>
    None = 0,
    /// <summary>
    /// Constant for the DAO layer
    /// </summary>
    DAO = 1,
    /// <summary>
    /// Constant for the DTO layer
    /// </summary>
    DTO = 2,
    /// <summary>
    /// Constant for the DCO layer
    /// </summary>
    DCO = 4,
    /// <summary>
    /// Constant for the BIZ layer
    /// </summary>
    BIZ = 8,
    /// <summary>
    /// Constant for the DTOs layer
    /// </summary>
    DTOs = 16,
    /// <summary>
    /// Constant for the SERVICE layer
    /// </summary>
    Service = 32,
    /// <summary>
    /// Constant for the WEB_SERVICE layer
    /// </summary>
    WebService = 64,
    /// <summary>
    /// Constant for the ServiceProxy 
    /// to be deprecated
    /// </summary>
    [System.Obsolete("Use Layer.ServiceProvider instead of this")]
    ServiceProxy = 128,
    /// <summary>
    /// Constant for the ServiceProxy 
    /// to be deprecated
    /// </summary>
    [System.Obsolete("Use Layer.ServiceClient instead of this")]
    Proxy = 256,
    /// <summary>
    /// Constant for the CONFIG layer
    /// </summary>
    Config = 512,
    /// <summary>
    /// Constant for the UI layer
    /// </summary>
    UI = 1024,
    /// <summary>
    /// Constant for the Service Client layer
    /// </summary>
    ServiceClient = 2048,
    /// <summary>
    /// Constant for the Service Provider Layer
    /// </summary>
    ServiceProvider = 4096,
    /// <summary>
    /// Constant for the Entity Classes
    /// </summary>
    Entities = 8192,
    /// <summary>
    /// Constant for the Entity Shared Stuffs (e.g. Remote Continuation Args/Symbols...)
    /// </summary>
    EntitiesShared = 16384,
    /// <summary>
    /// Constant for all the layers
    /// </summary>
    ALL = Layer.DAO | Layer.DTO | Layer.DCO | Layer.BIZ | Layer.DTOs | Layer.Service | Layer.WebService | Layer.Config | 
      Layer.UI | Layer.ServiceProvider | Layer.ServiceClient | Layer.Entities | Layer.EntitiesShared
  }
}

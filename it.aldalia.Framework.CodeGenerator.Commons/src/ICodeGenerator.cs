using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// One instance of the implementations must be created foreach business project to be
  /// processed with the RCP infrastrucutelization transformation.
  /// </summary>
  public interface ICodeGenerator {
    /// <summary>
    /// Triggered before generation would take place.
    /// </summary>
    event it.aldalia.Util.Delegate.MarshalByRefEventHandler<it.aldalia.Framework.CodeGenerator.Commons.EventArg.GeneratingEventArgs> Generating;
    /// <summary>
    /// Triggered before each layer would generate its code
    /// </summary>
    event it.aldalia.Util.Delegate.MarshalByRefEventHandler<it.aldalia.Framework.CodeGenerator.Commons.EventArg.LayerGeneratingEventArgs> LayerGenerating;
    /// <summary>
    /// Triggered after each layer generated its own code
    /// </summary>
    event it.aldalia.Util.Delegate.MarshalByRefEventHandler<it.aldalia.Framework.CodeGenerator.Commons.EventArg.LayerGeneratedEventArgs> LayerGenerated;
    /// <summary>
    /// Triggered after each layer is generated
    /// </summary>
    event EventHandler<EventArgs> Generated;
    /// <summary>
    /// Triggered on aborting the generation process.
    /// </summary>
    event EventHandler<EventArgs> GenerationAborted;
    /// <summary>
    /// The list of required assemblies
    /// </summary>
    List<string> AssemblyFileNames { get; set; }
    /// <summary>
    /// The list of required entity referneces
    /// </summary>
    List<string> EntityReferences { get; set; }
    /// <summary>
    /// The list of available layers to be generated
    /// </summary>
    List<Layer> AvailableLayers { get; }
    /// <summary>
    /// The path to the configuration file (used in case of remoting it is set to an xml object)
    /// </summary>
    string ConfigFilePath { get; set; }    
    /// <summary>
    /// Runs the generator. Uses the internal settings to select which layers are to
    /// be generated and to determine the types to be generated (and should not be manually changed).
    /// </summary>
    void Generate();
    /// <summary>
    /// Starts the generation of the layers with the configuration passed as input.
    /// </summary>
    /// <param name="config"></param>
    void Generate(GenerationConfig config);
    /// <summary>
    /// Runs the generator. A configuration is generated automatically for all the classes found
    /// and for all the layers the generator is. This behaviour still depends on the architecture of the generator. For example a layer
    /// for some type may be not generated if it already exists.
    /// </summary>
    void GenerateAll();
    /// <summary>
    /// Contains the map of the available layers
    /// The name of the Keys is the name of the layer (which might be:
    /// Dao, Dto, Biz, Proxy, WebService), the values are the list of filenames of the files
    /// generated.
    /// </summary>
    IDictionary<string, List<string>> GeneratedFiles { get; }
    /// <summary>
    /// Called by the code generator to determine if a given file is generable or should not be generated
    /// </summary>
    /// <returns>TRUE if the file is not user modifiable or is not present or is older than the hbm file of the database. FALSE otherwise.</returns>
    bool IsGenerable(string templateName, Layer layer);
    /// <summary>
    /// This argument provides a way to programmatically and structurally alter or add a CodeDomProvider Attribuute at the point of
    /// declaration of the generated type.
    /// </summary>
    CodeDomProvider Provider { get; }
  }
}

/*
 * Carries the outcome of generating one layer: the layer itself, the project name, the involved
 * projects, the generated files and whether anything was generated. Only Assemblies and
 * ProjectName can be set after construction. Deriving from MarshalByRefObject lets handlers in
 * another application domain reach it by reference.
 */
using System.Collections.Generic;

namespace it.aldalia.Framework.CodeGenerator.Commons.EventArg {
  [System.Serializable()]
  public class LayerGeneratedEventArgs : System.MarshalByRefObject {
    private IDictionary<string, List<string>> _generatedFiles = new Dictionary<string, List<string>>();
    private Layer _currentLayer = Layer.None;
    private string _projectName = "";
    private List<string> _involvedProjects = new List<string>();
    private bool _generated = false;
    private List<string> _assemblies = new List<string>();

    /// <summary>
    /// Stores the given list and dictionary references as they are, without copying them, so later
    /// changes by the caller show through. Assemblies keeps its own empty list.
    /// </summary>
    public LayerGeneratedEventArgs(List<string> involvedProjects, IDictionary<string, List<string>> files, Layer currentLayer, string projectName, bool generated) {
      this._generatedFiles = files;
      this._currentLayer = currentLayer;
      this._involvedProjects = involvedProjects;
      this._projectName = projectName;
      this._generated = generated;
    }

    /// <summary>
    /// Leaves the defaults: Layer.None, an empty project name, empty collections, and Generated
    /// false.
    /// </summary>
    public LayerGeneratedEventArgs() { }

    public List<string> InvolvedProjects {
      get { return _involvedProjects; }
    }

    public Layer CurrentLayer {
      get { return _currentLayer; }
    }

    public IDictionary<string, List<string>> GeneratedFiles {
      get { return _generatedFiles; }
    }

    public bool Generated {
      get { return _generated; }
    }


    public List<string> Assemblies {
      get { return _assemblies; }
      set { _assemblies = value; }
    }
    
    public string ProjectName {
      get { return _projectName; }
      set { _projectName = value; }
    }
  }
}

/*
 * Bundles the inputs for generating one layer (base directory, the layer, its layer and assembly
 * dependencies) with a settable output-directory list and a Cancel flag that starts false.
 */
using System;
using System.Collections.Generic;

namespace it.aldalia.Framework.CodeGenerator.Commons.EventArg {
    [Serializable]
    public class LayerGeneratingEventArgs : MarshalByRefObject {

        private string _baseDir;
        /// <summary>
        /// Private setters mean only the constructor assigns these inputs, though receivers can
        /// still change the contents of the lists returned.
        /// </summary>
        public string BaseDir {
            get { return _baseDir; }
            private set { _baseDir = value; }
        }

        private Layer _layer;
        public Layer Layer {
            get { return _layer; }
            private set { _layer = value; }
        }

        private List<Layer> _layerDependencies;
        public List<Layer> LayerDependencies {
            get { return _layerDependencies; }
            private set { _layerDependencies = value; }
        }

        private List<string> _assemblyDependencies;
        public List<string> AssemblyDependencies {
            get { return _assemblyDependencies; }
            private set { _assemblyDependencies = value; }
        }

        /// <summary>
        /// Unlike the other lists, the constructor never sets this, so it stays null until a
        /// receiver assigns it.
        /// </summary>
        private List<string> _dependentLayerOutputDirectories;
        public List<string> DependentLayerOutputDirectories {
            get { return _dependentLayerOutputDirectories; }
            set { _dependentLayerOutputDirectories = value; }
        }

        private bool _cancel = false;
        public bool Cancel {
            get { return _cancel; }
            set { _cancel = value; }
        }

        /// <summary>
        /// Stores each argument as given, with no null checks or copying, so the lists are shared
        /// with the caller.
        /// </summary>
        public LayerGeneratingEventArgs(string baseDir, Layer layer, List<Layer> layerDependencies, List<string> assemblyDependencies) {
            this.BaseDir = baseDir;
            this.Layer = layer;
            this.LayerDependencies = layerDependencies;
            this.AssemblyDependencies = assemblyDependencies;
        }

    }
}

/*
 * Edits the scene reference of the selected scene-calling tools as one value. Setup dims the
 * control to 0.3 and leaves SceneUri alone when the tools hold different URIs. Otherwise it copies
 * the common URI. AddScene lets the user pick a scene file through the host's path dialog and
 * writes the chosen path to every selected tool.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Extensions;
using DalroVio.MVVM;


namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{

    [Export]
    public class CanCallSceneToolProperties : GenericToolProperties, IConfigure<ICanCallScene>
    {
        #region Private Fields
        private string m_fileUri;
        private double m_opacityValue;
        private string m_sceneUri;
        #endregion

        #region Public Properties
        public IEnumerable<ICanCallScene> AssegnableTools
        {
            get { return SelectedTools.Select(s => (ICanCallScene)s); }
        }

        public string SceneUri
        {
            get { return m_sceneUri; }
            set
            {
                m_sceneUri = value;
                // Every selected tool is overwritten, even one that already holds this URI.
                AssegnableTools.ForEach(f => { f.SceneUri = value; });
                NotifyOfPropertyChange(() => SceneUri);
            }
        }

        public double OpacityValue
        {
            get { return m_opacityValue; }
            set
            {
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }
        #endregion

        #region Public Methods

        public void AddScene()
        {
            string paw3 = ".paw3";
            string paw4 = ".paw4";
            string pawx = ".pawx";

            // Builds "(*.paw4;*.paw3;*.pawx)|*.paw4;*.paw3;*.pawx", a description and pattern pair
            // split by the bar, offering all three extensions at once.
            var filter = $"(*{paw4};*{paw3};*{pawx})|*{paw4};*{paw3};*{pawx}";

            // Resolves a dialog delegate from Caliburn.Micro's IoC container and calls it in
            // open-file mode.
            var selectFile = IoC.Get<ShowSelectPathDialog>();
            var result = selectFile(new DalroVio.MVVM.SelectPathDialog.SelectPathDialogOptions(DalroVio.MVVM.SelectPathDialog.SelectPathDialogMode.OpenFile){Filter = filter});

            // A canceled dialog leaves SceneUri and the tools unchanged.
            if (!result.WasCanceled)
            {
                SceneUri = result.SelectedPath;
            }
        }

        #endregion

        public override void Setup()
        {
            var sceneUriSame = AssegnableTools.Select(s => s.SceneUri).AllTheSame();
            OpacityValue = sceneUriSame ? 1 : 0.3;
            if (sceneUriSame)
            {
                // Re-assigns the agreed URI, which also writes it back to each tool.
                SceneUri = AssegnableTools.First().SceneUri;
            }
        }
    }
}

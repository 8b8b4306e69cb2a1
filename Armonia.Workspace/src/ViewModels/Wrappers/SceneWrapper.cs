/*
 * Pairs a Scene with an IsAssigned flag; Scene is fixed after construction, and IsAssigned calls
 * OnPropertyChanged only on a real change.
 */
using DalroVio.Audio.Windows.Scenes;
using DalroVio.BaseImplementations;

namespace Armonia.Workspace.ViewModels.Wrappers
{
    public class SceneWrapper : PropertyChangedBase
    {
        public Scene Scene { get; private set; }
        public bool IsAssigned
        {
            get => m_IsAssigned;
            set
            {
                if (m_IsAssigned == value) return;
                m_IsAssigned = value;
                OnPropertyChanged(nameof(IsAssigned));
            }
        }
        private bool m_IsAssigned;
        public SceneWrapper(Scene scene, bool isAssigned = false)
        {
            Scene = scene;
            // With the default false the setter returns early, since the field already starts
            // false.
            IsAssigned = isAssigned;
        }
    }
}

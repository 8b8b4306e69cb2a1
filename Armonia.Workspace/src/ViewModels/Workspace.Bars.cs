using System;
using System.IO;
using System.Linq;
using Armonia.UI.Workspace;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Operations.WMT;
using DalroVio.Audio.Common.PhysicalEntities;
using DalroVio.Collections.Threading;
using DalroVio.IO;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Entities;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// The workspace's tool bar (the modes), its global bar (groups, zones, scenes) and the touch panels' screen logos
    /// it keeps for the whole system (<see cref="IManageRemoteLogo"/>, as the plug-in exports it).
    /// </summary>
    public partial class Workspace : IManageRemoteLogo
    {
        private WorkspaceToolBar m_workspaceToolBar;
        private WorkspaceGlobalBar m_workspaceGlobalBar;
        private ThreadSafeObservableCollection<TouchPanelLogo> m_touchPanelsScreenLogos;
        private IThreadSafeReadOnlyObservableList<TouchPanelLogo> m_availableTouchPanelsScreenLogos;

        /// <summary>
        /// The modes' tool bar; made when the workspace is first activated (it puts the workspace in select mode).
        /// Null before.
        /// </summary>
        public WorkspaceToolBar WorkspaceToolBar
        {
            get { return m_workspaceToolBar; }
            private set
            {
                if (m_workspaceToolBar == value)
                    return;
                m_workspaceToolBar = value;
                NotifyOfPropertyChange(nameof(WorkspaceToolBar));
            }
        }

        /// <summary>
        /// The bar of the system's global groups, zones and scenes; made on first use, it then shows the global entities
        /// the system holds and follows those added, removed and the system's reset.
        /// </summary>
        public WorkspaceGlobalBar WorkspaceGlobalBar
        {
            get
            {
                if (m_workspaceGlobalBar == null)
                {
                    m_workspaceGlobalBar = new WorkspaceGlobalBar(this);
                    attachGlobalEntities(IoC.Get<IAudioPluginHost>()?.AudioSystem);
                }
                return m_workspaceGlobalBar;
            }
        }

        private void attachGlobalEntities(AudioSystem audioSystem)
        {
            if (audioSystem == null)
                return;
            audioSystem.EntityAdded += (sender, e) =>
            {
                if (isGlobal(e.Entity))
                    m_workspaceGlobalBar.OnGlobalEntityAdded(e.Entity);
            };
            audioSystem.EntityRemoved += (sender, e) => m_workspaceGlobalBar.OnGlobalEntityRemoved(e.Entity);
            audioSystem.Resetting += (sender, e) => m_workspaceGlobalBar.OnSystemReset();
            foreach (var entity in audioSystem.Entities.Where(isGlobal).ToList())
                m_workspaceGlobalBar.OnGlobalEntityAdded(entity);
        }

        /// <summary>
        /// Groups and zones added as global stand in the global bar, not in a column.
        /// </summary>
        private static bool isGlobal(IEntity entity)
        {
            return entity is IGlobable globable && globable.IsGlobal;
        }

        /// <summary>
        /// Makes the tool bar on the first activation.
        /// </summary>
        private void ensureWorkspaceToolBar()
        {
            if (m_workspaceToolBar == null)
                WorkspaceToolBar = new WorkspaceToolBar(this);
        }

        /// <summary>
        /// The workspace is in alarm while one of the tool bar's groups of modes is.
        /// </summary>
        public void UpdateIsInAlarm()
        {
            IsInAlarm = m_workspaceToolBar != null && m_workspaceToolBar.WorkspaceStateGroups.Any(group => group.IsInAlarm);
        }

        #region Touch panels' screen logos

        private ThreadSafeObservableCollection<TouchPanelLogo> TouchPanelsScreenLogos =>
            m_touchPanelsScreenLogos ?? (m_touchPanelsScreenLogos = new ThreadSafeObservableCollection<TouchPanelLogo>
            {
                TouchPanelLogo.NoLogo, TouchPanelLogo.DefaultLogo, TouchPanelLogo.NameOnlyLogo
            });

        /// <summary>
        /// The logos a touch panel can show: the built-in ones and those loaded by the user or read from a panel.
        /// </summary>
        public IThreadSafeReadOnlyObservableList<TouchPanelLogo> AvailableTouchPanelsScreenLogos =>
            m_availableTouchPanelsScreenLogos ?? (m_availableTouchPanelsScreenLogos = TouchPanelsScreenLogos.AsReadOnly());

        /// <summary>
        /// Adds a loaded logo to the available ones; false (not added) when one with the same name and image is there.
        /// </summary>
        public bool AddTouchPanelScreenLogo(TouchPanelLogo logo)
        {
            if (logo == null || findLogo(logo.Type, logo.Name, readImage(logo.ImageSource)) != null)
                return false;
            TouchPanelsScreenLogos.Add(logo);
            return true;
        }

        /// <summary>
        /// Removes a loaded logo; the built-in ones stay.
        /// </summary>
        public void RemoveTouchPanelScreenLogo(TouchPanelLogo logo)
        {
            if (logo == null || logo == TouchPanelLogo.NoLogo || logo == TouchPanelLogo.DefaultLogo || logo == TouchPanelLogo.NameOnlyLogo)
                return;
            TouchPanelsScreenLogos.Remove(logo);
        }

        /// <summary>
        /// The logo a touch panel reports: a built-in one by its type, else the available logo of that name and image;
        /// an image no logo has yet is kept in a file and becomes an available logo.
        /// </summary>
        public TouchPanelLogo GetLogoFromOperation(GetLogoOperation operation)
        {
            var image = operation.Logo;
            var type = (TouchPanelLogoType)image.Type;
            switch (type)
            {
                case TouchPanelLogoType.None:
                    return TouchPanelLogo.NoLogo;
                case TouchPanelLogoType.Default:
                    return TouchPanelLogo.DefaultLogo;
                case TouchPanelLogoType.NameOnly:
                    return TouchPanelLogo.NameOnlyLogo;
            }

            var known = findLogo(type, image.LogoName, image.Logo);
            if (known != null || string.IsNullOrEmpty(image.Logo))
                return known;

            var path = TempManager.GetUniqueTempFileName(".png");
            System.IO.File.WriteAllBytes(path, Convert.FromBase64String(image.Logo));
            var logo = new TouchPanelLogo(image.LogoName, path, type);
            TouchPanelsScreenLogos.Add(logo);
            return logo;
        }

        private TouchPanelLogo findLogo(TouchPanelLogoType type, string name, string base64Image)
        {
            return TouchPanelsScreenLogos.ToList().FirstOrDefault(logo => logo.Type == type && logo.Name == name && readImage(logo.ImageSource) == base64Image);
        }

        /// <summary>
        /// The image of a logo file as the panels send it (base64); null without a readable file.
        /// </summary>
        private static string readImage(string path)
        {
            return !string.IsNullOrEmpty(path) && System.IO.File.Exists(path) ? Convert.ToBase64String(System.IO.File.ReadAllBytes(path)) : null;
        }

        #endregion
    }
}

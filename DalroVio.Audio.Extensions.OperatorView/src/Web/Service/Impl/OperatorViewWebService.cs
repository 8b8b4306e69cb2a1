/*
 * Serves the web API's reads and writes against the live operator view designer. Each lookup or
 * change of designer elements runs inside Caliburn.Micro's Execute.OnUIThread, which runs the
 * action on the UI thread and waits for it. That is why results assigned inside the lambdas are
 * ready when the methods return. Elements are found by Id first among top-level designer entities
 * whose data context is a GenericTool, then among AdvancedGroupTool children. A missing element
 * gives null, or false for SetStatus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

using Caliburn.Micro;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Service.Impl
{
    /// <summary>
    /// A MEF import of IOperatorViewWebService receives this class, built through the importing
    /// constructor with the OperatorView view model.
    /// </summary>
    [Export(typeof(IOperatorViewWebService))]
    public class OperatorViewWebService : IOperatorViewWebService
    {
        private readonly OperatorView.ViewModels.OperatorView m_operatorView;

        [ImportingConstructor]
        public OperatorViewWebService(OperatorView.ViewModels.OperatorView operatorView)
        {
            m_operatorView = operatorView;
        }

        public OwStateDto GetOwStatus()
        {
            return GetOwStateDto();
        }

        public OwElementDto GetOwStatus(Guid guid)
        {
            return GetElementById(guid);
        }

        public IAdvancedGroup GetAdvancedGroup(Guid guid)
        {
            return GetMagnifierAdvancedGroup(guid);
        }

        public bool SetStatus(Guid guid, object value)
        {
            // This is read after OnUIThread returns. It becomes true once SetValueFromWeb
            // completes, and stays false when no element matches the id.
            var res = false;

            Execute.OnUIThread(() =>
            {
                var element = GetGenericToolById(guid);
                if (element == null) return;

                element.SetValueFromWeb(value);

                res = true;
            });

            return res;
        }

        private OwStateDto GetOwStateDto()
        {
            // The web app is reported as locked exactly while the operator view is in edit mode.
            var dto = new OwStateDto
            {
                IsWebAppLocked = m_operatorView.CurrentMode == OperatorView.ViewModels.OperatorView.OperatorViewMode.EditMode,
            };

            var elements = new List<OwElementDto>();

            Execute.OnUIThread(() =>
            {
                m_operatorView.ReceivedCallFromWebService = true;

                // Only top-level entities are listed, so tools nested in an AdvancedGroupTool's
                // children are not added here, although GetGenericToolById can find them.
                foreach (var fe in m_operatorView.DesignerBoxEntities.OfType<FrameworkElement>().Where(x => x.DataContext is GenericTool))
                {
                    var db = fe.DataContext as GenericTool;

                    if (db != null)
                    {
                        elements.Add(db.GetElementDto());
                    }
                }
            });

            dto.OwElementsDto = elements;

            return dto;
        }

        private OwElementDto GetElementById(Guid id)
        {
            OwElementDto res = null;

            Execute.OnUIThread(() =>
            {
                var element = GetGenericToolById(id);

                if (element != null)
                {
                    res = element.GetElementDto();
                }
            });

            return res;
        }

        private IAdvancedGroup GetMagnifierAdvancedGroup(Guid id)
        {
            IAdvancedGroup res = null;

            Execute.OnUIThread(() =>
            {
                var element = GetGenericToolById(id);

                // A found tool that is not a MagnifierTool gives null, as does a missing one.
                if (element != null && element is MagnifierTool)
                {
                    res = (element as MagnifierTool)?.AssignedGroup;
                }
            });

            return res;
        }

        private GenericTool GetGenericToolById(Guid id)
        {
            // Every caller runs this inside OnUIThread, because it reads the data contexts of UI
            // elements.
            m_operatorView.ReceivedCallFromWebService = true;

            // A top-level match is returned before any group is searched, so if the same Id exists
            // at both levels, the top-level tool wins.
            var element = m_operatorView.DesignerBoxEntities.OfType<FrameworkElement>().Where(x => x.DataContext is GenericTool).FirstOrDefault(s => ((GenericTool)s.DataContext).Id == id);

            if (element != null)
            {
                return (GenericTool)element.DataContext;
            }

            var listOfAdvancedGroup = m_operatorView.DesignerBoxEntities.OfType<FrameworkElement>().Where(x => x.DataContext is AdvancedGroupTool).Select(s => (AdvancedGroupTool)s.DataContext).ToList();

            foreach (var ag in listOfAdvancedGroup)
            {
                // Groups are searched in designer order, and the first child with the id is
                // returned.
                var childElement = ag.Children.FirstOrDefault(s => s.Id == id);
                if (childElement != null)
                {
                    return childElement;
                }
            }

            return null;
        }
    }
}

/*
 * Wraps any content object as a right-side workspace pane that exposes that object as its only
 * child.
 */
using System;
using System.Collections.Generic;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.UI.ViewModels.Workspace
{
    public class ContentWorkspacePane : WorkspacePane, IParent<object>
    {
        public object Content { get; private set; }

        /// <summary>
        /// The pane reuses the content's Guid when it implements IUnique and otherwise gets a new
        /// one; content that is an IChild also receives this pane as its Parent.
        /// </summary>
        public ContentWorkspacePane(object content)
            : base(content is IUnique ? ((IUnique) content).Guid : Guid.NewGuid(), WorkspacePanePosition.Right)
        {
            this.Content = content;
            content.TryConductWith(this);
            if (content is IChild)
            {
                ((IChild) content).Parent = this;
            }
        }

        public IEnumerable<object> GetChildren()
        {
            yield return Content;
        }

        System.Collections.IEnumerable IParent.GetChildren()
        {
            return this.GetChildren();
        }
    }
}

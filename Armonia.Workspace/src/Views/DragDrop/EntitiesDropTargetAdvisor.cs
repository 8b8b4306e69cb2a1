/*
 * Handles drops of entity views onto the workspace. The payload is a FrameworkElement stored under
 * "FrameworkElement", and its DataContext decides the outcome. An IEntityModel is offered as Copy
 * and passed to the shell's AddEntity. A RemoteEntityWrapper is either linked to a
 * RemoteableEntity found under the pointer or passed to AddAndLink with a left or right side.
 * GetCurrentEffects and OnDropCompleted both hit-test the pointer and resolve the entity there
 * through the two getEntity overloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using Armonia.UI.Shell;
using Armonia.Workspace.Designer;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Controls.DragDrop;
using DalroVio.Controls.Designer;
using DalroVio.Entities;
using DalroVio.Security;
using DalroVio.Windows;
using VisualTreeHelper = DalroVio.Windows.VisualTreeHelper;
using Armonia.Workspace.ViewModels;
using IAudioPluginHost = DalroVio.Audio.Windows.IAudioPluginHost;

namespace Armonia.Workspace.Views.DragDrop
{
    public class EntitiesDropTargetAdvisor : IDropTargetAdvisor
    {
        public bool ApplyMouseOffset
        {
            get { return false; }
        }

        public bool ClipVisualFeedbackToBounds
        {
            get { return false; }
        }

        public bool IsValidDataObject(IDataObject obj)
        {
            var view = obj.GetData("FrameworkElement") as FrameworkElement;
            if (view == null)
                return false; // end of method

            if (view.DataContext == null)
                return false; // end of method

            // Only these two kinds of data context are accepted. A missing element or a missing
            // context is refused.
            bool isEntity = view.DataContext is IEntityModel;
            bool isRemotableEntity = view.DataContext is RemoteEntityWrapper;
            return isEntity || isRemotableEntity;
        }

        public DragDropEffects GetCurrentEffects(UIElement dropTarget, DragEventArgs e)
        {
            var cusrPosition = e.GetPosition(dropTarget);
            var view = e.Data.GetData("FrameworkElement") as FrameworkElement;
            if (view == null || view.DataContext == null)
                return DragDropEffects.None; // end of method

            // IEntityModel is checked first, so a context that matches both types is treated as a
            // plain entity and copied.
            if (view.DataContext is IEntityModel)
            {
                return DragDropEffects.Copy;
            }

            var remoteableEntity = view.DataContext as RemoteEntityWrapper;
            if (remoteableEntity != null)
            {
                var result = VisualTreeHelper.HitTest<FrameworkElement>(dropTarget as System.Windows.Media.Visual, cusrPosition);
                if (result == null)
                    return DragDropEffects.None; // end of method

                var source = result
                    .VisualHit as FrameworkElement;
                if (source != null)
                {
                    var entity = getEntity(source, source.DataContext);
                    if (entity != null)
                    {
                        var audioPluginHost = IoC.Get<IAudioPluginHost>();
                        // Link is offered only when the user has write access to
                        // "ARMONIA.AUDIOSYSTEM" and the audio system reports the pair as linkable.
                        // If an entity is under the cursor but either check fails, the result is
                        // None, not Copy.
                        if (AccessManager.Instance.Check("ARMONIA.AUDIOSYSTEM", (int)AccessModes.Write, "Audiosystem modification") &&
                            audioPluginHost.AudioSystem.CanBeLinked(entity, remoteableEntity))
                            return DragDropEffects.Link;

                        return DragDropEffects.None;
                    }
                }

                // Reached when the hit element resolves to no entity, so the wrapper is offered
                // for adding.
                return DragDropEffects.Copy;
            }

            return DragDropEffects.None;
        }

        public void OnDragOver(UIElement dropTarget, DragEventArgs e)
        {
        }

        public void OnDragEnter(UIElement dropTarget, DragEventArgs e)
        {
        }

        public void OnDragLeave(UIElement dropTarget, DragEventArgs e)
        {
        }

        /// <summary>
        /// Tries the hit element's own data context first. It then tries the data context of the
        /// nearest DesignerBoxItem ancestor, using its Content when that context is a
        /// ContentControl. Returns null when none of these resolves.
        /// </summary>
        private static RemoteableEntity getEntity(DependencyObject dropTarget, object dataContext)
        {
            var entity = getEntity(dataContext);
            if (entity != null)
                return entity;
            if (dropTarget == null)
                return null;
            var newTarget = VisualTreeHelper.FindParent<DesignerBoxItem>(dropTarget);
            var placeHolder = newTarget?.DataContext as ContentControl;
            return getEntity(placeHolder != null ? placeHolder.Content : newTarget?.DataContext);
        }

        /// <summary>
        /// Accepts a RemoteableEntity directly, or the RootElement of an IComponentContainer cast
        /// to RemoteableEntity. Anything else, including null, gives null.
        /// </summary>
        private static RemoteableEntity getEntity(object dataContext)
        {
            var entity = dataContext as RemoteableEntity;
            if (entity != null)
                return entity;
            var container = dataContext as IComponentContainer;
            return container?.RootElement() as RemoteableEntity;
        }

        public void OnDropCompleted(IDataObject obj, UIElement dropTarget, Point point)
        {
            var data = obj.GetData("FrameworkElement") as FrameworkElement;
            if (data == null || data.DataContext == null)
                return;

            // Brings the dragged element to the front before the drop is handled; this is skipped
            // when Application.Current is null.
            if (Application.Current != null)
            {
                DesignerBox.BringToFront.Execute(data, Application.Current.MainWindow);
            }

            var entityModel = data.DataContext as IEntityModel;
            if (entityModel != null)
            {
                IoC.Get<IShell>().AddEntity(entityModel);
                return; // end of method
            }

            var remoteableEntity = data.DataContext as RemoteEntityWrapper;
            if (remoteableEntity != null)
            {
                var shell = IoC.Get<IShell>();
                UIElement target = dropTarget;
                // If nothing is hit at the drop point, the drop does nothing.
                var result = VisualTreeHelper.HitTest<FrameworkElement>(target as System.Windows.Media.Visual, point);
                if (result == null)
                    return; // end of method

                var source = result
                    .VisualHit as FrameworkElement;
                RemoteableEntity entity;
                if (source != null)
                {
                    entity = getEntity(source, source.DataContext);
                    if (entity != null)
                    {
                        // An entity resolved under the point takes priority: the wrapper is linked
                        // to it and nothing is added.
                        shell.Link(entity, remoteableEntity);
                        return; // end of method
                    }
                }

                var location = VisualTreeHelper.HitTest<WorkspaceDesignerBox>(target as System.Windows.Media.Visual, point);

                // True only when the drop lands on a WorkspaceDesignerBox named
                // "designerBoxEntitiesRight". Any other hit, or no hit, passes false.
                var isRightPos = location != null &&
                                 (location.VisualHit as WorkspaceDesignerBox) != null &&
                                 ((WorkspaceDesignerBox) location.VisualHit).Name.Equals("designerBoxEntitiesRight");

                shell.AddAndLink(remoteableEntity, isRightPos /* Right Side */);
            }
        }

        public UIElement GetVisualFeedback(IDataObject obj)
        {
            var uiElement = obj.GetData("FrameworkElement") as UIElement;
            if (uiElement != null)
            {
                // A payload that is not a Rectangle is swapped for a descendant Rectangle only
                // when that rectangle's DataContext is an IEntityModel. Otherwise the whole
                // element is shown.
                if (!(uiElement is Rectangle))
                {
                    var rectangle = VisualTreeHelper.FindChild<Rectangle>(uiElement);
                    if (rectangle != null && rectangle.DataContext is IEntityModel)
                        uiElement = rectangle;
                }

                var type = uiElement.GetType();
                // Size comes from DesiredSize, read by reflection. The preview is half transparent
                // and invisible to hit testing, so it does not catch the hit tests made under the
                // pointer.
                var preview = new Rectangle
                {
                    Width = ((Size) type.GetProperty("DesiredSize").GetValue(uiElement, null)).Width,
                    Height = ((Size) type.GetProperty("DesiredSize").GetValue(uiElement, null)).Height,
                    Fill = new VisualBrush(uiElement),
                    Opacity = 0.5,
                    IsHitTestVisible = false
                };

                return preview;
            }

            return null;
        }

        public UIElement GetTopContainer()
        {
            var view = WorkspaceHelper.WorkspaceViewModel.GetView(null) as UIElement;
            // Returns the AdornerDecorator's Child rather than the decorator itself.
            return VisualTreeHelper.FindChild<AdornerDecorator>(view).Child;
        }
    }
}

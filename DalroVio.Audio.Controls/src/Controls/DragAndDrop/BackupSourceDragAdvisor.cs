/*
 * Drag advisor typed to view models that wrap SourcePriorityBlock; it only passes its container to
 * the generic base.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common;
using DalroVio.Controls.DragDrop;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Controls.DragAndDrop
{
    public class BackupSourceDragAdvisor: GenericDragAdvisor<GenericProcessingBlockViewModel<SourcePriorityBlock>>
    {
        public BackupSourceDragAdvisor(UIElement container) : base(container)
        {

        }
    }
}

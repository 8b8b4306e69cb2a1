/*
 * Keeps a width and height for a box that can be shown vertically or horizontally, and swaps them
 * whenever Orientation actually changes. The class listens to its own PropertyChanged. On an
 * orientation change it reports a modification through the modification manager and swaps its
 * stored sizes. It then swaps the size of the container given to SetContainer. If
 * SetSlaveContainer was called, it moves the slave directly under that container with the same
 * width. Both setters must run before the change, or only the stored sizes are swapped.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Entities;
using Caliburn.Micro;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.OperatorView.Services
{
    public class Orienter : PropertyChangedBase
    {
        private DesignerBoxItem m_container;
        private int m_height;
        private Orientation m_oldOrientation;
        private Orientation m_orientation;
        private DesignerBoxItem m_slaveContainer;
        private int m_width;

        public int Width
        {
            get { return m_width; }
            set
            {
                if (value == m_width) return;
                m_width = value;
                NotifyOfPropertyChange(()=>Width);
            }
        }

        public int Height
        {
            get { return m_height; }
            set
            {
                if (value == m_height) return;
                m_height = value;
                NotifyOfPropertyChange(() => Height);
            }
        }

        public Orientation Orientation
        {
            get { return m_orientation; }
            set
            {
                if (value == m_orientation) return;
                m_orientation = value;
                NotifyOfPropertyChange(() => Orientation);
            }
        }

        public Orienter()
        {
            // Starts Vertical at 50 wide by 300 high, so the first switch to Horizontal gives 300
            // wide by 50 high.
            m_orientation = Orientation.Vertical;
            m_oldOrientation = Orientation;
            m_height = 300;
            m_width = 50;
            // The object observes itself, so every setter's notification, including those raised
            // by the swap below, passes through this handler.
            PropertyChanged += Orienter_PropertyChanged;
        }

        private void Orienter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender == this)
            {
                if (e.PropertyName.Equals("Orientation") && Orientation != m_oldOrientation)
                {
                    var im = IoC.Get<IModificationManager>();
                    im.SetIsModified(true,false);
                    m_oldOrientation = Orientation;
                    var tmpW = Width;
                    var tmpH = Height;
                    Height = tmpW;
                    Width = tmpH;
                    if (m_container == null)
                        return;
                    // The container's current actual width becomes its new height and vice versa.
                    var tmpLeft = m_container.ActualWidth;
                    var tmpTop = m_container.ActualHeight;
                    m_container.Height = tmpLeft;
                    m_container.Width = tmpTop;
                    if (m_slaveContainer == null)
                    {
                        m_container.UpdateLayout();
                        return;
                    }

                    var left = (double)m_container.GetValue(DesignerCanvas.LeftProperty);
                    var top = (double)m_container.GetValue(DesignerCanvas.TopProperty);
                    // No layout pass has run since the assignments above, so these still read the
                    // pre-swap actual sizes, which equal the new height and width.
                    var actualHeightOther = m_container.ActualWidth;
                    var actualWidthOther = m_container.ActualHeight;

                    m_slaveContainer.SetValue(DesignerCanvas.LeftProperty, left);
                    // The slave goes 2 units below the container's bottom edge: a container at top
                    // 20 with a new height of 50 puts the slave's top at 72.
                    m_slaveContainer.SetValue(DesignerCanvas.TopProperty, top + actualHeightOther + 2);
                    m_slaveContainer.Width = actualWidthOther;

                    m_container.UpdateLayout();
                    m_slaveContainer.UpdateLayout();

                }
            }
            else
            {
                ((INotifyPropertyChanged) sender).PropertyChanged -= Orienter_PropertyChanged;
            }
        }

        public void SetContainer(DesignerBoxItem container)
        {
            m_container = container;
        }

        public void SetSlaveContainer(DesignerBoxItem slaveContainer)
        {
            m_slaveContainer = slaveContainer;
        }
    }
}

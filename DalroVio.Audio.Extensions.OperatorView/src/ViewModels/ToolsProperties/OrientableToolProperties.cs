/*
 * Shows and changes the orientation of the selected orientable tools through a list of two
 * localized choices. Setup reads the first tool's orientation into SelectedOrientation and dims
 * the control through OpacityValue when the tools differ. ChangeOrientation writes the chosen
 * orientation back to every selected tool. A flag makes ChangeOrientation do nothing while Setup
 * is running.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using DalroVio.Audio.Extensions.OperatorView.Localization;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{
    [Export]
    public class OrientableToolProperties : GenericToolProperties, IConfigure<IAmOrientable>
    {
        public List<Orientations> AvailableOrientations { get; set; }

        /// <summary>
        /// Pairs a layout orientation with a localized caption for display in the picker.
        /// </summary>
        public class Orientations : LocalizableChild

        {
            /// <summary>
            /// Created lazily by the static getters; the private constructor keeps these two the
            /// only instances, so comparisons by reference work.
            /// </summary>
            private static Orientations m_horizontal = null;
            private static Orientations m_vertical = null;

            public string Caption { get; set; }

            public Orientation OrientationValue
            {
                get; private set;
            }

            public static Orientations Vertical
            {
                get
                {
                    if (m_vertical == null)
                    {
                        m_vertical = new Orientations();
                        m_vertical.OrientationValue = Orientation.Vertical;
                        // The caption is bound to a localized text key rather than assigned as a
                        // fixed string.
                        m_vertical.SetLocalized<Orientations, string>(x => x.Caption, TextKeysOperatorView.OrientationVertical);
                    }

                    return m_vertical;
                }
            }

            public static Orientations Horizontal
            {
                get
                {
                    if (m_horizontal == null)
                    {
                        m_horizontal = new Orientations();
                        m_horizontal.OrientationValue = Orientation.Horizontal;
                        m_horizontal.SetLocalized<Orientations, string>(x => x.Caption, TextKeysOperatorView.OrientationHorizontal);
                    }

                    return m_horizontal;
                }
            }

            private Orientations()
            {
            }
        }


        /// <summary>
        /// The cast throws if a selected tool does not implement IAmOrientable.
        /// </summary>
        public IEnumerable<IAmOrientable> OrientableTool => SelectedTools.Select(s => (IAmOrientable)s);

        private Orientations m_selectedOrientation;

        public Orientations SelectedOrientation
        {
            get { return m_selectedOrientation; }
            set
            {
                m_selectedOrientation = value;
                NotifyOfPropertyChange(() => SelectedOrientation);
            }
        }

        /// <summary>
        /// True only while Setup runs.
        /// </summary>
        private bool m_isStetupping;

        [ImportingConstructor]
        public OrientableToolProperties()
        {
            AvailableOrientations = new List<Orientations>();
            AvailableOrientations.Add(Orientations.Vertical);
            AvailableOrientations.Add(Orientations.Horizontal);
        }

        public void ChangeOrientation()
        {
            // Setting SelectedOrientation during Setup must not write an orientation back to the
            // tools.
            if (m_isStetupping)
                return;

            OrientableTool.ForEach(f => f.Orienter.Orientation = SelectedOrientation.OrientationValue);
            // Once one orientation is applied to all tools they agree, so full opacity marks the
            // value as shared.
            OpacityValue = 1;
        }

        public override void Setup()
        {
            m_isStetupping = true;

            var allSame = OrientableTool.Select(s => s.Orienter.Orientation).AllTheSame();
            // 0.3 signals a mixed selection, whose shown value is only the first tool's.
            OpacityValue = allSame ? 1 : 0.3;

            // Requires at least one selected tool, because First throws on an empty sequence.
            var first = OrientableTool.First().Orienter.Orientation;

            switch (first)
            {
                case Orientation.Horizontal:
                    SelectedOrientation = Orientations.Horizontal;
                    break;
                case Orientation.Vertical:
                    SelectedOrientation = Orientations.Vertical;
                    break;
                // Any other orientation value leaves SelectedOrientation unchanged.
                default:
                    break;
            }

            m_isStetupping = false;
        }

        private double m_opacityValue;

        public double OpacityValue
        {
            get
            {
                return m_opacityValue;
            }
            set
            {
                m_opacityValue = value;
                NotifyOfPropertyChange(() => OpacityValue);
            }
        }
    }
}

/*
 * Channel-strip rubber band that groups six controllers (EQ, headroom, gain, mute, delay and
 * polarity), each built on the same workspace state, and tracks which Mode section is selected.
 * Its activation and deactivation reach every controller before the base class runs, so the base's
 * clipboard clearing comes last. A double click on an entity while equalizers are selected opens
 * the equalizer editor.
 */
using Armonia.Workspace.States;
using Armonia.Workspace.ViewModels.RubberBand.Tune.Controllers;
using Armonia.Workspace.ViewModels.RubberBand.Tune.Enums;
using Caliburn.Micro;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Extensions;
using System;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune
{
    public class ChStrip : BaseRubberBand
    {
        #region Fields

        private Mode m_selectedSection;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Lists every Mode value in enum order.
        /// </summary>
        public Mode[] AvailableModes { get; } = Enum.GetValues<Mode>();

        public Mode SelectedSection
        {
            get => m_selectedSection;
            private set
            {
                if (m_selectedSection == value)
                    return;

                m_selectedSection = value;
                NotifyOfPropertyChange(() => SelectedSection);
            }
        }

        public EQController EQController { get; }

        public HeadroomController HeadroomController { get; }

        public GainController GainController { get; }

        public MuteController MuteController { get; }

        public DelayController DelayController { get; }

        public PolarityController PolarityController { get; }

        #endregion Properties

        #region Constructors

        public ChStrip(BaseWorkspaceState parent) : base(parent)
        {
            // Set before the controllers exist; the setter only stores the value and notifies, so
            // this order is harmless.
            SelectedSection = Mode.GainMute;

            EQController = new EQController(Parent);
            HeadroomController = new HeadroomController(Parent);
            GainController = new GainController(Parent);
            MuteController = new MuteController(Parent);
            DelayController = new DelayController(Parent);
            PolarityController = new PolarityController(Parent);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Accepts any workspace state, so construction never fails the base check.
        /// </summary>
        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return true;
        }

        protected override void OnActivate()
        {
            EQController.Activate();
            HeadroomController.Activate();
            GainController.Activate();
            MuteController.Activate();
            DelayController.Activate();
            PolarityController.Activate();

            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            EQController.Deactivate(close);
            HeadroomController.Deactivate(close);
            GainController.Deactivate(close);
            MuteController.Deactivate(close);
            DelayController.Deactivate(close);
            PolarityController.Deactivate(close);

            base.OnDeactivate(close);
        }

        public override void OnEntityPreviewMouseLeftButtonDown(System.Windows.Controls.ContentControl entityControl, System.Windows.Input.MouseButtonEventArgs args)
        {
            // Acts only on the second click of a double click, when CountGreaterThan(0) holds for
            // the selected IEqualizer items. Marking the event handled makes later handlers that
            // skip handled events ignore it.
            if (args.ClickCount == 2 && Parent.SelectedItems.OfType<IEqualizer>().CountGreaterThan(0))
            {
                EQController.EditEqualizers();
                args.Handled = true;
            }

            base.OnEntityPreviewMouseLeftButtonDown(entityControl, args);
        }

        /// <summary>
        /// Public entry point for switching sections, since the SelectedSection setter is private.
        /// </summary>
        public void SelectSection(Mode section)
        {
            SelectedSection = section;
        }


        #endregion Methods
    }
}

/*
 * Presents the five visibility flags (mute, magnifier, gain, delay, fader) of the selected
 * advanced-group tools as one set of editable properties. Setup reads the selection first. For
 * each flag it checks whether the tools agree and sets the matching opacity to 1 or 0.3. Only when
 * they agree does it copy the first tool's value into the shared flag. Setting a flag later stores
 * it, notifies the view and writes it to each selected tool that holds a different value.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{
    [Export]
    public class AdvancedGroupToolProperties : GenericToolProperties, IConfigure<IAmAdvancedGroup>
    {
        #region Private Fields        
        /// <summary>
        /// Each opacity field is 1 when its flag agrees across the selection and 0.3 when it is
        /// mixed; the bool fields hold the flag shown for the whole selection.
        /// </summary>
        private double m_delayOpacityValue;
        private double m_faderOpacityValue;
        private double m_gainOpacityValue;
        private double m_magnifierOpacityValue;
        private double m_muteOpacityValue;
        private bool m_ShowDelay;
        private bool m_ShowFader;
        private bool m_showGain;
        private bool m_showMagnifier;
        private bool m_showMute;
        #endregion

        #region Public Properties
        public IEnumerable<IAmAdvancedGroup> AdvancedGroupTools
        {
            // Re-evaluated on every access, so it always reflects the current SelectedTools; the
            // cast throws InvalidCastException during enumeration if a selected tool does not
            // implement IAmAdvancedGroup.
            get { return SelectedTools.Select(s => (IAmAdvancedGroup)s); }
        }

        public bool ShowMute
        {
            get { return m_showMute; }
            set
            {
                m_showMute = value;
                NotifyOfPropertyChange(() => ShowMute);
                AdvancedGroupTools.ForEach(f =>
                                           {
                                               // Writing only tools that differ skips redundant
                                               // assignments, so pushing the agreed value back from
                                               // Setup writes nothing.
                                               if (f.ShowMute != value)
                                               { f.ShowMute = value; }
                                           });
                // Once the user picks a value, the selection no longer disagrees, so the dimmed
                // 0.3 state is cleared.
                MuteOpacityValue = 1;
            }
        }

        public bool ShowMagnifier
        {
            get { return m_showMagnifier; }
            set
            {
                m_showMagnifier = value;
                NotifyOfPropertyChange(() => ShowMagnifier);
                AdvancedGroupTools.ForEach(f =>
                                           {
                                               if (f.ShowMagnifier != value)
                                               { f.ShowMagnifier = value; }
                                           });
                // Same reason as for mute: an explicit choice ends the mixed state.
                MagnifierOpacityValue = 1;
            }
        }

        public bool ShowGain
        {
            get { return m_showGain; }
            set
            {
                m_showGain = value;
                NotifyOfPropertyChange(() => ShowGain);
                // This setter leaves GainOpacityValue untouched; it, like the delay and fader
                // opacities, is only set in Setup.
                AdvancedGroupTools.ForEach(f =>
                                           {
                                               if (f.ShowGain != value)
                                               { f.ShowGain = value; }
                                           });
            }
        }

        public bool ShowDelay
        {
            get { return m_ShowDelay; }
            set
            {
                m_ShowDelay = value;
                NotifyOfPropertyChange(() => ShowDelay);
                AdvancedGroupTools.ForEach(f =>
                {
                    if (f.ShowDelay != value)
                    { f.ShowDelay = value; }
                });
            }
        }

        public bool ShowFader
        {
            get { return m_ShowFader; }
            set
            {
                m_ShowFader = value;
                NotifyOfPropertyChange(() => ShowFader);
                AdvancedGroupTools.ForEach(f =>
                                           {
                                               if (f.ShowFader != value)
                                               { f.ShowFader = value; }
                                           });
            }
        }

        public double MuteOpacityValue
        {
            get { return m_muteOpacityValue; }
            set
            {
                m_muteOpacityValue = value;
                NotifyOfPropertyChange(() => MuteOpacityValue);
            }
        }

        public double MagnifierOpacityValue
        {
            get { return m_magnifierOpacityValue; }
            set
            {
                m_magnifierOpacityValue = value;
                NotifyOfPropertyChange(() => MagnifierOpacityValue);
            }
        }

        public double GainOpacityValue
        {
            get { return m_gainOpacityValue; }
            set
            {
                m_gainOpacityValue = value;
                NotifyOfPropertyChange(() => GainOpacityValue);
            }
        }

        public double DelayOpacityValue
        {
            get { return m_delayOpacityValue; }
            set
            {
                m_delayOpacityValue = value;
                NotifyOfPropertyChange(() => DelayOpacityValue);
            }
        }

        public double FaderOpacityValue
        {
            get { return m_faderOpacityValue; }
            set
            {
                m_faderOpacityValue = value;
                NotifyOfPropertyChange(() => FaderOpacityValue);
            }
        }
 
        #endregion


        #region Constructor        
        [ImportingConstructor]
        public AdvancedGroupToolProperties()
        { }
        #endregion

        #region Public Methods

        /// <summary>
        /// Must run after SelectedTools is filled, because each block reads the current selection
        /// and ends by calling First on it.
        /// </summary>
        public override void Setup()
        {
            // Example: ShowMute values true, true, false make muteSame false, so MuteOpacityValue
            // becomes 0.3 and ShowMute keeps its previous value.
            var muteSame = AdvancedGroupTools.Select(s => s.ShowMute).AllTheSame();
            MuteOpacityValue = muteSame ? 1:0.3;
            if (muteSame)
            {  
                // Reached only when the values agree; First throws if the selection is empty.
                ShowMute = AdvancedGroupTools.First().ShowMute;
            }

            var magnifierSame = AdvancedGroupTools.Select(s => s.ShowMagnifier).AllTheSame();
            MagnifierOpacityValue = magnifierSame ? 1 : 0.3;
            if (magnifierSame)
            { 
                ShowMagnifier = AdvancedGroupTools.First().ShowMagnifier;
            }

            var gainSame = AdvancedGroupTools.Select(s => s.ShowGain).AllTheSame();
            GainOpacityValue = gainSame ? 1:0.3;
            if (gainSame)
            {   
                ShowGain = AdvancedGroupTools.First().ShowGain;
            }
            var delaySame = AdvancedGroupTools.Select(s => s.ShowDelay).AllTheSame();
            DelayOpacityValue = delaySame ? 1 : 0.3;
            if (delaySame)
            {
                ShowDelay = AdvancedGroupTools.First().ShowDelay;
            }
            // The same agree-then-copy pattern is repeated for each flag, and the blocks are
            // independent of one another.
            var faderSame = AdvancedGroupTools.Select(s => s.ShowFader).AllTheSame();
            FaderOpacityValue = faderSame ? 1 : 0.3;
            if (faderSame)
            {
                ShowFader = AdvancedGroupTools.First().ShowFader;
            }
        }
        #endregion
    }
}

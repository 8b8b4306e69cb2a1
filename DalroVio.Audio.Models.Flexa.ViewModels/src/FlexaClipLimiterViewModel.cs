/*
 * View model for a Flexa clip limiter that maps a bit field in the limiter's Flags component to UI
 * state: a custom-mode switch, a lookahead switch and a choice of attack/release profile. The
 * setters write the matching flag bits, plus attack and release for a non-default profile. They do
 * this only when the model is a FlexaClipLimiter and the root device implements
 * ISupportClipLimiterFlags. In the other direction, each Flags change is read back through
 * updateFromFlags, which sets the same three properties. The subscription added in OnModelAssigned
 * is removed in DisposeComponents under the same conditions.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Claims;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Controls.Interfaces;
using DalroVio.Extensions;
using DalroVio.WebSDK.OAuth.Extensions;
using DalroVio.WebSDK.OEM.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class FlexaClipLimiterViewModel : WayLimitersViewModel.DraggableLimiterBlock
    {
        private bool m_customMode;
        private bool m_disableLookahead;
        private Profile m_selectedProfile;


        public List<Profile> AvailableProfiles { get; }

        public bool CustomMode
        {
            get => m_customMode;
            set
            {
                if (m_customMode == value)
                {
                    return;
                }

                m_customMode = value;
                OnPropertyChanged(nameof(CustomMode));

                // Turning custom mode off zeroes every flag bit, which updateFromFlags reads back
                // as the Default profile with lookahead enabled.
                if (value == false)
                {
                    if (Model is FlexaClipLimiter clipLimiter)
                    {
                        if(RootEntity?.Model is ISupportClipLimiterFlags)
                        {
                            clipLimiter.Flags.EditableState = 0x00000000;                            
                        }
                    }
                }
            }
        }

        public bool DisableLookahead
        {
            get => m_disableLookahead;
            set
            {
                if (m_disableLookahead == value)
                {
                    return;
                }

                m_disableLookahead = value;
                OnPropertyChanged(nameof(DisableLookahead));

                if (Model is FlexaClipLimiter clipLimiter)
                {
                    if (RootEntity?.Model is ISupportClipLimiterFlags)
                    {
                        // Bit 1 means lookahead is disabled; WithBit changes only that bit.
                        clipLimiter.Flags.EditableState = clipLimiter.Flags.EditableState.WithBit(1, value);
                    }
                }
            }
        }

        public Profile SelectedProfile
        {
            get => m_selectedProfile;
            set
            {
                if (m_selectedProfile == value)
                {
                    return;
                }

                m_selectedProfile = value;
                OnPropertyChanged(nameof(SelectedProfile));

                if (Model is FlexaClipLimiter clipLimiter)
                {
                    if (RootEntity?.Model is ISupportClipLimiterFlags)
                    {
                        // Choosing Default clears only bit 0 and leaves attack and release as they
                        // are. Any other profile sets bit 0 and writes its own attack and release.
                        if (value == Profile.Default)
                        {
                            clipLimiter.Flags.EditableState = clipLimiter.Flags.EditableState.WithBit(0, false);
                        }
                        else
                        {
                            clipLimiter.Flags.EditableState = clipLimiter.Flags.EditableState.WithBit(0, true);
                            clipLimiter.AttackTime.EditableState = value.Attack;
                            clipLimiter.ReleaseTime.EditableState = value.Release;
                        }
                    }
                }

                // UseRelease depends on SelectedProfile, so it is renotified with it.
                OnPropertyChanged(nameof(UseRelease));
            }
        }

        /// <inheritdoc/>
        public override bool UseAttack => false;
        /// <inheritdoc/>
        public override bool UseRelease => SelectedProfile == Profile.Custom && IoC.Get<ILoggedUserProvider>().User.Satisfies(KnownClaims.ClipLimiterPreview);


        public FlexaClipLimiterViewModel()
        {
            // Records compare by value, so any profile with the same four fields equals Default or
            // Custom.
            AvailableProfiles = new()
            {
                Profile.Default,
                Profile.Custom
            };
            // The field is set directly so that no flags are written before a model exists.
            m_selectedProfile = Profile.Default;
        }

        private void flags_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FlexaClipLimiter.Flags.EditableState))
            {
                updateFromFlags();
            }
        }

        private void updateFromFlags()
        {
            // Does nothing unless the model is a FlexaClipLimiter on a device that supports the
            // flags.
            LimiterProcessingBlock model = Model;
            if (model is not FlexaClipLimiter clipLimiter || RootEntity?.Model is not ISupportClipLimiterFlags)
            {
                return;
            }

            // Any non-zero value counts as custom mode. For example, 0x2 (lookahead disabled only)
            // gives CustomMode true with the Default profile.
            CustomMode = clipLimiter.Flags.EditableState != 0;

            if (clipLimiter.Flags.EditableState.IsBitOn(0))
            {
                // Looks for a non-default profile whose attack and release match within 0.00001.
                // With the built-in list, only Custom (0, 0.1) can match.
                var correspondingProfile = AvailableProfiles.FirstOrDefault(x =>
                    x != Profile.Default &&
                    Math.Abs(x.Attack - clipLimiter.AttackTime.EditableState) < 0.00001 &&
                    Math.Abs(x.Release - clipLimiter.ReleaseTime.EditableState) < 0.00001);

                if (correspondingProfile != null)
                {
                    // The setter rewrites bit 0 and the profile's attack and release, which
                    // already match the device.
                    SelectedProfile = correspondingProfile;
                }
                else if (AvailableProfiles.Contains(Profile.Custom))
                {
                    // Bypassing the setter keeps the device's own attack and release instead of
                    // overwriting them with Custom's 0 and 0.1.
                    m_selectedProfile = Profile.Custom;
                    OnPropertyChanged(nameof(SelectedProfile));
                    OnPropertyChanged(nameof(UseRelease));
                }
                else
                {
                    // Reached only when AvailableProfiles lacks Custom; it builds a profile from
                    // the device's current values.
                    SelectedProfile = new("Unknown", "this profile does not match any of the default profiles", clipLimiter.AttackTime.EditableState, clipLimiter.ReleaseTime.EditableState);
                }
            }
            else
            {
                SelectedProfile = Profile.Default;
            }

            DisableLookahead = clipLimiter.Flags.EditableState.IsBitOn(1);
        }


        /// <inheritdoc/>
        protected override void DisposeComponents()
        {
            // Uses the same conditions as OnModelAssigned, so this removes exactly the handler
            // that was added.
            if (Model is FlexaClipLimiter clipLimiter)
            {
                if (RootEntity?.Model is ISupportClipLimiterFlags)
                {
                    clipLimiter.Flags.PropertyChanged -= flags_PropertyChanged;
                }
            }

            base.DisposeComponents();
        }

        /// <inheritdoc/>
        protected override void OnModelAssigned()
        {
            // The UI is synced from the current flags before the base hook runs.
            if (Model is FlexaClipLimiter clipLimiter)
            {
                if (RootEntity?.Model is ISupportClipLimiterFlags)
                {
                    clipLimiter.Flags.PropertyChanged += flags_PropertyChanged;
                    updateFromFlags();
                }
            }

            base.OnModelAssigned();
        }

        public record Profile(string Name, string Description, double Attack, double Release)
        {
            public static readonly Profile Custom = new("Custom", "Allows custom configuration of clip limiter", 0, 0.1);
            public static readonly Profile Default = new("Default", "Default configuration of clip limiter", 0, 0);
        }
    }
}

/*
 * Describes one speaker of the input matrix by its Index: it holds the way range, join size and
 * link view models given at construction, and reads name, brand, application, preset, note, zones
 * and peak meter live from the Flexa root entity on each access. The root entity comes from the
 * parent view model and reads as null once disposal starts. Disposing disposes the owned link view
 * models and drops the parent.
 */
using DalroVio.Audio.Common.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DalroVio.BaseImplementations;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Entities;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.MVVM;


namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class SpeakerDetails : DisposableBase
    {
        public int JoinSize { get; set; }
        public int WayCount { get; set; }
       
        public int FirstWayIndex { get; set; }

        public ObservableCollection<SignalLinkViewModel> Links { get; set; }
        
        public int Index { get; set; }

        /// <summary>
        /// One-based number for display, e.g. Index 2 gives 3.
        /// </summary>
        public int SpeakerIndex => Index + 1;

        public InputMatrixViewModel Parent { get; private set; }

        /// <summary>
        /// These getters re-read the speaker at Index from the root entity on every access, so they
        /// reflect current state rather than values captured at construction.
        /// </summary>
        public string ModelName => ((Flexa)RootEntity).Speakers[Index].ModelName.EditableState;

        /// <summary>
        /// Wraps the way names in parentheses, e.g. LF/HF becomes (LF/HF).
        /// </summary>
        public string WayNames => "(" + ((Flexa)RootEntity).Speakers[Index].WaysNames + ")";

        public string BrandName => ((Flexa)RootEntity).Speakers[Index].BrandName.EditableState;

        public string ApplicationName => ((Flexa)RootEntity).Speakers[Index].ApplicationName.EditableState;
        
        public string PresetType => ((Flexa)RootEntity).Speakers[Index].PresetType.EditableState;
        public IEditableComponent<string> Note => ((Flexa)RootEntity).Speakers[Index].SpeakerNote;

        public ZoneCollection Zones
        {
            get
            {
                var flexa = (Flexa)RootEntity;
                if (flexa == null)
                    return null;
                // Zones come from the input processing line at the same Index, so speaker and
                // processing-line indexes are assumed to line up.
                return ((InputProcessingLine)flexa.InputProcessing.ProcessingLines[Index]).Zones;
            }
        }

        public MeterViewModel VMeterPeak
        {
            get
            {
                if (!(RootEntity is Flexa flexa))
                    return null;
                // A peak meter is returned only when the internally routed speaker at Index has at
                // least one way; it is the input matrix peak element at the same Index.
                if(flexa.InternalRouting.Speakers[Index].Ways != null && flexa.InternalRouting.Speakers[Index].Ways.Count > 0 )
                    return flexa.InputMatrix.Peak.ElementAt(Index).GetViewModel<MeterViewModel>();
                else return null;
            }
        }

        public SpeakerDetails(InputMatrixViewModel parent, int firstWayIndex, int wayCount, int index, ObservableCollection<ISignalLink>links , int  joinSize)
        {
            JoinSize = joinSize;
            WayCount=wayCount;
            FirstWayIndex = firstWayIndex;
            // Each ISignalLink gets a new SignalLinkViewModel owned by this object and disposed
            // with it.
            Links = new ObservableCollection<SignalLinkViewModel>(links.Select(link => new SignalLinkViewModel(link)));
            Index = index;
            Parent = parent;
        }
     

       
        #region Override Methods

        protected override void DisposeManagedResources()
        {
            if (Links != null)
            {
                // The owned link view models are disposed and the collection dropped.
                foreach (var link in Links)
                {
                    link.Dispose();
                }
                Links = null;
            }

            Parent = null;

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Null once disposal has started, so the Flexa getters can no longer reach the root entity
        /// through the parent.
        /// </summary>
        public IComponentContainer RootEntity => !(Disposed || Disposing) ? Parent.RootEntity : null;


        #endregion

    }
}

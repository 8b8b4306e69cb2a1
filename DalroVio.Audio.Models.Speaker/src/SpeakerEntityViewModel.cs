/*
 * Exports the base speaker entity view model unchanged to MEF composition, adding no members or
 * behavior.
 */
using System.ComponentModel.Composition;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Models.Speaker
{
    [Export]
    public class SpeakerEntityViewModel : ViewModels.SpeakerEntityViewModel
    {
        public SpeakerEntityViewModel()
        {
            
        }
    }
}

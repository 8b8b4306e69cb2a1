/*
 * Exposes an Alarm model to views through the standard component view model, adding a Description
 * that reads the alarm's ControlText on each access.
 */
using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Components;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
    [Export]
    public class AlarmViewModel : StandardComponentViewModel<Alarm>
    {
        #region Properties

        public string Description => Model.ControlText;

        #endregion

        #region Constructor

        public AlarmViewModel()
        {
        }

        #endregion
    }
}

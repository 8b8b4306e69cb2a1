/*
 * Holds an information gauge for the offline object finder. The id is the key later passed to
 * RemoveInfoGauge, and ShowOnMode picks the finder mode it appears on. All properties are set only
 * by the constructor.
 */
using P = DalroVio;
using PM = DalroVio.MVVM;
using PCL = DalroVio.Controls;
using PLN = DalroVio.ComponentModel;
using Caliburn.Micro;
using System.Windows;
using DalroVio.ComponentModel;

namespace Armonia.UI.OfflineObjFinder
{
    public class OfflineObjFinderInfoGauge
    {
        public System.Action OnClickAction { get; private set; }

        public string Description { get; private set; }

        public string Id { get; private set; }

        public OfflineObjFinderMode ShowOnMode { get; private set; }

        public OfflineObjFinderInfoGauge(string id, string description, OfflineObjFinderMode showOnMode, System.Action onClick = null)
        {
            Id = id;
            Description = description;
            ShowOnMode = showOnMode;
            OnClickAction = onClick;
        }

        public void OnClick()
        {
            // When no callback was given, clicking does nothing.
            OnClickAction?.Invoke();
        }
    }
}

/*
 * Holds a search field's name and alias, raising PropertyChanged after either one is assigned so
 * that bound listeners can refresh.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System;

namespace it.aldalia.Framework.Client.Search
{
    [Serializable]
    public class Field : INotifyPropertyChanged
    {
        private String name;
        private String alias;

        public String Name
        {
            get { return name; }
            // The event fires on every assignment, even when the new value equals the old one.
            set { name = value; this.OnPropertyChanged(new PropertyChangedEventArgs("Name")); }
        }

        public String Alias
        {
            get { return alias; }
            set { alias = value; this.OnPropertyChanged(new PropertyChangedEventArgs("Alias")); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers the delegate is null, so invoking it unchecked would throw.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }
    }
}

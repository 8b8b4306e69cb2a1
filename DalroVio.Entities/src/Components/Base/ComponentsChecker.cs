/*
 * Tracks a group of remote components and publishes one flag telling whether they all hold equal
 * RemoteState values. Adding a component subscribes to its change notifications and rechecks at
 * once, and each later "RemoteState" notification triggers another recheck.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Entities.Components.Base
{
    public class ComponentsChecker<T> : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private readonly Object m_LockComponents = new Object();
        private bool m_areComponentsEquals;
        public bool AreComponentsEquals
        {
            get
            {
                return m_areComponentsEquals;
            }
            private set
            {
                if (value != m_areComponentsEquals)
                {
                    m_areComponentsEquals = value;
                    // The event fires only when the flag flips, so listeners see transitions
                    // rather than every recheck.
                    OnPropertyChanged("AreComponentsEquals");
                }
            }
        }

        public ComponentsChecker()
        {
            m_areComponentsEquals = false;
            m_components = new List<RemoteableComponent<T>>();
        }

        private List<RemoteableComponent<T>> m_components;

        public void Add(RemoteableComponent<T> component)
        {
            component.PropertyChanged += component_PropertyChanged;
            lock (m_LockComponents)
            {
                m_components.Add(component);
            }
            checkComponents();            
        }

        private void component_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                checkComponents();
            }
        }

        public void Clear()
        {
            // The flag keeps its last value after clearing, because checkComponents produces no
            // result for an empty list.
            lock (m_LockComponents)
            {
                m_components.Clear();
            }
        }

        private void checkComponents()
        {
            // Null stands for an empty list, in which case the flag stays as it was.
            bool? equals = null;
            lock (m_LockComponents)
            {
                if (m_components != null && m_components.Count > 0)
                {
                    T initValue = m_components[0].RemoteState;
                    // Every state is compared with the first one, so states 1, 1, 2 give false.
                    equals = m_components.TrueForAll(x => x.RemoteState.Equals(initValue));
                }
            }
            // Assigned outside the lock, so PropertyChanged handlers never run while it is held.
            if (equals.HasValue)
                AreComponentsEquals = equals.Value;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}

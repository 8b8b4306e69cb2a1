/*
 * WPF-bindable series for one monitored value: a fixed-length history of doubles, first filled
 * with NaN, that a chart reads as points at x 0 to HistorySize-1. AddNewValue samples one or two
 * remote components and stores the result at the given slot. When the slot is past the end, it
 * scrolls the history instead, and it raises PropertyChanged for Points when asked to redraw.
 * Bounds is a read-only dependency property giving the plot rectangle from the min and max passed
 * to the constructor. Writes go through the list's write lock, while Points iterates a copied
 * array.
 */
using System;
using System.ComponentModel;
using DalroVio.Collections;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Graphics;
using DalroVio.Windows.Extensions;
using System.Linq;
using System.Windows;
using DalroVio.Collections.Threading;
using Point = DalroVio.Graphics.Point;
using Rect = System.Windows.Rect;

namespace DalroVio.Audio.Features.Monitor
{
    public class MonitorPointGenerator : DependencyObject, IPointGenerator, INotifyPropertyChanged
    {
        private readonly int m_Channel;
        private readonly int m_Group;
        private readonly int m_HistorySize;
        private readonly int m_Module;
        private readonly IRemoteComponent m_RemoteComponent1;
        private readonly IRemoteComponent m_RemoteComponent2;
        private int m_Index;
        readonly private string m_ValueType = "";
        /// <summary>
        /// One entry per history slot; the count stays at HistorySize because slots are overwritten
        /// in place or an append follows a removal.
        /// </summary>
        private readonly ThreadSafeList<Double> m_Values;
        private Rect m_Bounds;
        private double m_Max;
        private double m_Min;
        private Random m_Random;
        private string m_Description = "";
        private string m_DescriptionShort = "";
        private bool m_Visible;

        /// <summary>
        /// The default rectangle spans x 0 to 599, matching a 600-slot history, with y from 0 to 15
        /// until the constructor sets the real range.
        /// </summary>
        private static readonly DependencyPropertyKey BoundsPropertyKey
            = DependencyProperty.RegisterReadOnly("Bounds", typeof(Rect), typeof(MonitorPointGenerator),
                new UIPropertyMetadata(new Rect(0, 0, 599, 15)));

        public static readonly DependencyProperty BoundsProperty = BoundsPropertyKey.DependencyProperty;

        private PropertyChangedEventHandler m_PropertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler _event = m_PropertyChanged;
                PropertyChangedEventHandler _previous;
                PropertyChangedEventHandler _combine;

				do
				{
					_previous = _event;
					_combine = (PropertyChangedEventHandler)Delegate.Combine(_previous, value);
					_event = System.Threading.Interlocked.CompareExchange(ref m_PropertyChanged, _combine, _previous);
				} while (_event != _previous);
            }
            remove
            {
                PropertyChangedEventHandler _event = m_PropertyChanged;
                PropertyChangedEventHandler _previous;
                PropertyChangedEventHandler _remove;

				do
				{
					_previous = _event;
					_remove = (PropertyChangedEventHandler)Delegate.Remove(_previous, value);
					_event = System.Threading.Interlocked.CompareExchange(ref m_PropertyChanged, _remove, _previous);
				} while (_event != _previous);
            }
        }

        public Rect Bounds
        {
            get { return (Rect)GetValue(MonitorPointGenerator.BoundsProperty); }
            protected set { SetValue(MonitorPointGenerator.BoundsPropertyKey, value); }
        }

        public int StrokeThickness
        {
            get { return 2; }
        }

        public double Max
        {
            get { return m_Max; }
            set
            {
                m_Max = value;
                OnPropertyChanged("Max");
            }
        }

        public double Min
        {
            get { return m_Min; }
            set
            {
                m_Min = value;
                OnPropertyChanged("Min");
            }
        }

        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                OnPropertyChanged("Description");
            }
        }

        public string DescriptionShort
        {
            get { return m_DescriptionShort; }
            set
            {
                m_DescriptionShort = value;
                OnPropertyChanged("DescriptionShort");
            }
        }

        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                // Points is raised too, because Points yields nothing while hidden, so the plot
                // empties or refills when visibility changes.
                if (m_Visible != value)
                {
                    m_Visible = value;
                    OnPropertyChanged("Visible");
                    OnPropertyChanged("Points");
                }
            }
        }

        public string ValueType
        {
            get { return m_ValueType; }
        }

        /// <summary>
        /// Id and Tag return the same key, built from group, value type, module and channel.
        /// </summary>
        public string Id
        {
            get { return MonitorFeature.GetUniqueId(Group, ValueType, Module, Channel); }
        }

        public int Module
        {
            get { return m_Module; }
        }

        public int Group
        {
            get { return m_Group; }
        }

        public int Index
        {
            get { return m_Index; }
            set { m_Index = value; }
        }

        public int Channel
        {
            get { return m_Channel; }
        }

        public int HistorySize
        {
            get { return m_HistorySize; }
        }

        public string Tag
        {
            get
            {
                return MonitorFeature.GetUniqueId(Group, ValueType, Module, Channel);
            }
        }

        public IRemoteComponent RemoteComponent1
        {
            get { return m_RemoteComponent1; }
        }

        public IRemoteComponent RemoteComponent2
        {
            get { return m_RemoteComponent2; }
        }

        /// <summary>
        /// Each point is the slot index paired with its stored value; NaN slots are yielded as they
        /// are.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Point> Points
        {
            get
            {
                if (Visible)
                {
                    double[] values;
                    // Iterating a copied array means writes from AddNewValue during enumeration do
                    // not affect this pass.
                    values = m_Values.ToArray();

                    for (int i = 0; i < values.Length; i++)
                        yield return new Point(i, values[i]);
                }
            }
        }

        public MonitorPointGenerator(int historySize, String valueType, int module, int channel, int group,
            String description, String descriptionShort, IRemoteComponent remoteComponent1, 
            IRemoteComponent remoteComponent2, double min, double max, int index, bool visible)
    				{
            m_ValueType = valueType;
            m_HistorySize = historySize;
            // Every slot starts as NaN, meaning no sample yet.
            m_Values = new ThreadSafeList<double>(Enumerable.Repeat(Double.NaN, m_HistorySize).ToList());

            m_Description = description;
            m_DescriptionShort = descriptionShort;
            m_Module = module;
            m_Channel = channel;
            m_Group = group;
            m_Index = index;
            
            m_Bounds = new Rect(0, min, m_HistorySize - 1, max - min);
            // Example: historySize 600, min -10 and max 10 give Rect(0, -10, 599, 20).
            Bounds = new Rect(0, min, m_HistorySize - 1, max - min);

            m_RemoteComponent1 = remoteComponent1;
            m_Random = new Random();
            m_Max = max;
            // Min and Max are set through the fields here, so no change notification is raised
            // during construction.
            m_Min = min;
            m_RemoteComponent2 = remoteComponent2;
            m_Visible = visible;
    				}

        /// <summary>
        /// Returns the value it stored; with neither component set, that value is 0.
        /// </summary>
        public double AddNewValue(bool redraw, int index)
        {
            double value = 0;
            try
            {
                if (m_RemoteComponent1 != null)
                {
                    if(m_RemoteComponent1.IsRemoteStateValid)
                        value = Convert.ToDouble(m_RemoteComponent1.RemoteState);
                    else 
                        value = Double.NaN; //forza la creazione nello storico di NaN
                }

                if (m_RemoteComponent2 != null && value != Double.NaN)
                {
                    if (m_RemoteComponent1 != null && m_RemoteComponent1.IsRemoteStateValid)
                    {
                        // Example: readings 20 and 100 give 0.5 * 20 * 100 / 1000 = 1. When
                        // component1 is missing or invalid, the result is NaN.
                        value = 0.5 * value * Convert.ToDouble(m_RemoteComponent2.RemoteState) / 1000;
                    }
                    else
                        value = Double.NaN;
                }
							using (var token = m_Values.Lock.CreateWriteToken())
                {
                    token.Acquire();
                    // An index below HistorySize overwrites that slot while the window is still
                    // filling. Any larger index drops slot 0 and appends, shifting every point
                    // left by one. This includes HistorySize itself, the value at which the
                    // factory's HistoryIndex stays.
                    if (index < m_HistorySize)
                    {
                        m_Values[index] = value;
                    }
                    else
                    {
                        if (m_Values.Count >= m_HistorySize)
                            m_Values.RemoveAt(0);
                        m_Values.Add(value);
                    }
                }
                PropertyChangedEventHandler _event = m_PropertyChanged;
                // Notifies only when the caller asks for a redraw and the series is visible.
                if (redraw && Visible && _event != null)
                {
                    _event(this, new PropertyChangedEventArgs("Points"));
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return value;
        }

        /// <summary>
        /// Min, Max, Description and DescriptionShort raise through here on every set, even when
        /// the value is unchanged.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (m_PropertyChanged != null)
                m_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}

/*
 * Shows a popup beside the pointer with one text line per entry: an optional line with the mouse
 * position, then one line per registered provider, each giving the mouse point converted to that
 * provider's plot space. Mouse moves only store a pending position and subscribe once to
 * CompositionTarget.Rendering. The next frame unsubscribes and rebuilds TextInfos if the position
 * changed, so there is at most one update per frame. Leaving the control, unloading or becoming
 * invisible goes through hidePopup, which detaches the frame handler, closes the popup and resets
 * the mouse state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DalroVio.Graphics;
using Point = System.Windows.Point;

namespace DalroVio.Controls.Charting
{
    /// <summary>
    /// Interaction logic for ChartInfoControl.xaml
    /// </summary>
    public partial class ChartInfoControl : UserControl
    {
        /// <summary>
        /// Filled with the raw control-relative mouse point and zero decimals, and shown only while
        /// AreMouseInfoVisible is true.
        /// </summary>
        public const string MOUSE_POS_FORMAT = "Mouse pos.: ({{X}}, {{Y}})";

        #region Fields

        /// <summary>
        /// Defaults to false. Changing it re-runs the update at the last applied position, so the
        /// mouse line appears or disappears at once.
        /// </summary>
        public static readonly DependencyProperty AreMouseInfoVisibleProperty = DependencyProperty.Register(
            nameof(AreMouseInfoVisible),
            typeof(bool),
            typeof(ChartInfoControl),
            new PropertyMetadata(false, updateAreMouseInfoVisibleProperty));

        /// <summary>
        /// The order of this list sets the order of the lines after the optional mouse line.
        /// Entries are matched by reference to their IProvideChartInfo.
        /// </summary>
        private readonly List<ChartInfoProvider> m_chartInfoProviders;

        /// <summary>
        /// Position last written to the text lines. It is null while the popup is hidden, so the
        /// next frame's comparison never matches.
        /// </summary>
        private Point? m_appliedMousePosition;
        private bool m_isMouseOver;
        /// <summary>
        /// True while onRendering is subscribed; it keeps the handler from being added or removed
        /// twice.
        /// </summary>
        private bool m_isRenderingHooked;
        /// <summary>
        /// Latest mouse position relative to ChartInfoGrid, waiting for the next rendered frame.
        /// </summary>
        private Point m_pendingMousePosition;

        #endregion Fields

        #region Constructors

        public ChartInfoControl()
        {
            m_chartInfoProviders = new List<ChartInfoProvider>();
            TextInfos = new ObservableCollection<string>();

            InitializeComponent();

            StackInfos.ItemsSource = TextInfos;

            // Unloading or becoming invisible closes the popup and detaches the per-frame handler
            // so it is not left subscribed.
            Unloaded += chartInfo_Unloaded;
            IsVisibleChanged += chartInfo_IsVisibleChanged;
        }

        #endregion Constructors

        #region Properties

        public bool AreMouseInfoVisible
        {
            get
            {
                return (bool)GetValue(AreMouseInfoVisibleProperty);
            }
            set
            {
                SetValue(AreMouseInfoVisibleProperty, value);
            }
        }

        public ObservableCollection<string> TextInfos { get; }

        #endregion Properties

        #region Methods

        private void chartInfo_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                hidePopup();
            }
        }

        private void chartInfo_MouseEnter(object sender, MouseEventArgs e)
        {
            m_isMouseOver = true;
        }

        private void chartInfo_MouseLeave(object sender, MouseEventArgs e)
        {
            // Moving onto the popup, or staying over the grid, keeps the popup open so the pointer
            // can pass between them.
            if (ChartInfoGrid.IsMouseOver || ChartInfoPopup.IsMouseOver)
                return;

            hidePopup();
        }

        private void chartInfo_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves before MouseEnter, or after hidePopup cleared the flag, are ignored.
            if (!m_isMouseOver)
                return;

            m_pendingMousePosition = e.GetPosition(ChartInfoGrid);

            // Further moves within one frame only overwrite the pending position, so the handler
            // is hooked once per frame.
            if (m_isRenderingHooked)
                return;

            m_isRenderingHooked = true;
            CompositionTarget.Rendering += onRendering;
        }

        private void chartInfo_Unloaded(object sender, RoutedEventArgs e)
        {
            hidePopup();
        }

        private void onRendering(object sender, EventArgs e)
        {
            // Unsubscribes first so the handler runs once per hooking; the next mouse move hooks
            // it again.
            unhookRendering();

            // Skips the rebuild when the pointer has not moved since the last applied update.
            if (!m_isMouseOver || m_appliedMousePosition == m_pendingMousePosition)
                return;

            updateChartInfo(m_pendingMousePosition);
        }

        private void hidePopup()
        {
            unhookRendering();

            ChartInfoPopup.IsOpen = false;
            // With the flag cleared, mouse moves are ignored until the next MouseEnter.
            m_isMouseOver = false;
            m_appliedMousePosition = null;
        }

        private void setTextInfo(int index, string text)
        {
            // updateChartInfo passes consecutive indexes from zero, so an index past the end
            // equals Count and appends.
            if (index >= TextInfos.Count)
            {
                TextInfos.Add(text);
                return;
            }
            
            // Replaces the line only when the text differs, so unchanged lines raise no collection
            // change.
            if (!string.Equals(TextInfos[index], text, StringComparison.Ordinal))
            {
                TextInfos[index] = text;
            }
        }

        private void unhookRendering()
        {
            if (!m_isRenderingHooked)
                return;

            m_isRenderingHooked = false;
            CompositionTarget.Rendering -= onRendering;
        }

        private static void updateAreMouseInfoVisibleProperty(DependencyObject chartInfoControl, DependencyPropertyChangedEventArgs e)
        {
            var chartInfo = (ChartInfoControl)chartInfoControl;

            // With no applied position (popup hidden), the change shows only on the next mouse
            // update.
            if (chartInfo.m_appliedMousePosition != null)
            {
                chartInfo.updateChartInfo(chartInfo.m_appliedMousePosition.Value);
            }
        }

        private void updateChartInfo(Point mousePosition)
        {
            var position = 0;

            if (AreMouseInfoVisible)
            {
                setTextInfo(position++, Utilities.ChartInfo.FillFormat(MOUSE_POS_FORMAT, mousePosition, 0));
            }

            foreach (var provider in m_chartInfoProviders)
            {
                setTextInfo(position++, 
                    Utilities.ChartInfo.FillFormat(provider.Format, 
                        provider.Provider.ToPlotSpace(mousePosition),
                        provider.ValueFormatProvider,
                        provider.Decimals));
            }

            // Drops lines left over from a longer earlier update, such as after a provider was
            // unregistered or the mouse line was turned off.
            while (TextInfos.Count > position)
                TextInfos.RemoveAt(TextInfos.Count - 1);

            m_appliedMousePosition = mousePosition;

            // With no mouse line and no providers the popup closes, but the position is still
            // recorded.
            if (position == 0)
            {
                ChartInfoPopup.IsOpen = false;
                return;
            }

            if (!ChartInfoPopup.IsOpen)
            {
                ChartInfoPopup.IsOpen = true;
            }

            // Offsets the popup by 2 from the pointer position on each axis.
            ChartInfoPopup.HorizontalOffset = mousePosition.X + 2;
            ChartInfoPopup.VerticalOffset = mousePosition.Y + 2;
        }

        public void RegisterChartInfoProvider(IProvideChartInfo provider, string format, int decimals = 0)
        {
            RegisterChartInfoProvider(provider, format, decimals, null);
        }

        /// <summary>
        /// Registering a known provider updates its format, decimals and value format provider in
        /// place and keeps its line order. A new provider is appended. Either change shows on the
        /// next update.
        /// </summary>
        public void RegisterChartInfoProvider(IProvideChartInfo provider, string format, int decimals, IFormatProvider valueFormatProvider)
        {
            var providerIndex = m_chartInfoProviders.FindIndex(o => o.Provider == provider);
            if (providerIndex < 0)
            {
                m_chartInfoProviders.Add(new ChartInfoProvider(provider, format, decimals, valueFormatProvider));
            }
            else
            {
                m_chartInfoProviders[providerIndex].ValueFormatProvider = valueFormatProvider;
                m_chartInfoProviders[providerIndex].Format = format;
                m_chartInfoProviders[providerIndex].Decimals = decimals;
            }
        }

        public void UnregisterChartInfoProvider(IProvideChartInfo provider)
        {
            // RemoveAll drops every entry for this provider; an unknown provider is ignored.
            if (m_chartInfoProviders.FindIndex(o => o.Provider == provider) >= 0)
            {
                m_chartInfoProviders.RemoveAll(o => o.Provider == provider);
            }
        }

        #endregion Methods

        #region Other types

        /// <summary>
        /// One registration. Provider is fixed, and the formatting settings are replaced by
        /// registering the same provider again.
        /// </summary>
        public class ChartInfoProvider
        {
            #region Constructors

            public ChartInfoProvider(IProvideChartInfo provider, string format, int decimals, IFormatProvider valueFormatProvider)
            {
                Provider = provider;
                Format = format;
                Decimals = decimals;
                ValueFormatProvider = valueFormatProvider;
            }

            #endregion Constructors

            #region Properties

            public int Decimals { get; set; }

            public string Format { get; set; }

            public IProvideChartInfo Provider { get; }

            public IFormatProvider ValueFormatProvider { get; set; }

            #endregion Properties
        }

        #endregion Other types
    }
}

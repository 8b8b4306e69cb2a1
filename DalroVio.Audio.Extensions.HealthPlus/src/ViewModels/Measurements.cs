using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.HealthPlus.Helpers;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Globalization.Extensions;
using DalroVio.Images;
using DalroVio.MVVM.Windows.Interfaces;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels
{
    /// <summary>
    /// The measurements page of the health shell: the values that the other pages' "toggle
    /// measurement" buttons add (<see cref="ToggleMeasurement"/>) are sampled once a second and kept
    /// as history curves over a time axis (<see cref="GraphBounds"/>). At most two kinds of value are
    /// shown at once, one on each side ruler (<see cref="GraphBounds"/>' left and right bounds). While
    /// the time window ends at the newest sample it follows the time; panning or zooming it back
    /// stops that until it is brought to the end again.
    /// </summary>
    [Export]
    public class Measurements : HealthPlusModel
    {
        /// <summary>Time between two samples.</summary>
        private static readonly TimeSpan SAMPLE_PERIOD = TimeSpan.FromSeconds(1);

        /// <summary>Width of the time window when the first measurement starts.</summary>
        private static readonly TimeSpan DEFAULT_WINDOW = TimeSpan.FromMinutes(5);

        /// <summary>The format of the time rulers' ends.</summary>
        private const string TIME_FORMAT = "HH:mm";

        private Timer m_sampleTimer;
        private GraphBounds m_panStartBounds;
        private string m_leftParameter;
        private string m_rightParameter;

        public Measurements()
        {
            MeasurementItems = new BindableCollection<MeasurementItem>();
            GraphBounds = new GraphBounds();
            GraphBounds.PropertyChanged += graphBounds_PropertyChanged;
            GraphBounds.LeftBounds.PropertyChanged += leftBounds_PropertyChanged;
            GraphBounds.RightBounds.PropertyChanged += rightBounds_PropertyChanged;
            // The time rulers' ends are edited as hours and minutes (the view's time boxes take "HH:mm").
            TimeFormatProvider = new TimeFormatProvider { FormatDate = TIME_FORMAT };
            TimeTooltipFormatProvider = new TimeFormatProvider();
        }

        #region Properties

        public override Brush Image => ImagesLibrary.AddToMeasure;

        public override Brush SelectedBackground => Resources.Resources.MeasurementsBg;

        public override string Subtitle => TextKeysHealthPlus.MeasurementsDescription.GetString();

        public override string Title => TextKeysHealthPlus.Measurements.GetString();

        /// <summary>The measured values, in the order they were added (the rows of the page's grid).</summary>
        public BindableCollection<MeasurementItem> MeasurementItems { get; }

        /// <summary>
        /// The time window of the graph (OLE Automation dates), with the value windows of the left and
        /// right rulers.
        /// </summary>
        public GraphBounds GraphBounds { get; }

        /// <summary>Writes and reads the time rulers' ends.</summary>
        public TimeFormatProvider TimeFormatProvider { get; }

        /// <summary>Writes the time under the graph's cursor.</summary>
        public TimeFormatProvider TimeTooltipFormatProvider { get; }

        /// <summary>The kind of value on the left ruler, or null.</summary>
        public string LeftParameter
        {
            get => m_leftParameter;
            private set
            {
                m_leftParameter = value;
                NotifyOfPropertyChange();
            }
        }

        /// <summary>The kind of value on the right ruler, or null.</summary>
        public string RightParameter
        {
            get => m_rightParameter;
            private set
            {
                m_rightParameter = value;
                NotifyOfPropertyChange();
            }
        }

        /// <summary>Top of the left ruler.</summary>
        public double FirstMax
        {
            get => GraphBounds.LeftBounds.Max;
            set => GraphBounds.LeftBounds.UpdateBounds(GraphBounds.LeftBounds.Min, value);
        }

        /// <summary>Bottom of the left ruler.</summary>
        public double FirstMin
        {
            get => GraphBounds.LeftBounds.Min;
            set => GraphBounds.LeftBounds.UpdateBounds(value, GraphBounds.LeftBounds.Max);
        }

        /// <summary>Top of the right ruler.</summary>
        public double SecondMax
        {
            get => GraphBounds.RightBounds.Max;
            set => GraphBounds.RightBounds.UpdateBounds(GraphBounds.RightBounds.Min, value);
        }

        /// <summary>Bottom of the right ruler.</summary>
        public double SecondMin
        {
            get => GraphBounds.RightBounds.Min;
            set => GraphBounds.RightBounds.UpdateBounds(value, GraphBounds.RightBounds.Max);
        }

        /// <summary>Start of the time window, as text.</summary>
        public string TimeMin => GraphBounds.AbsoluteMax > GraphBounds.AbsoluteMin ? TimeFormatProvider.Format("", GraphBounds.Min, null) : string.Empty;

        /// <summary>End of the time window, as text.</summary>
        public string TimeMax => GraphBounds.AbsoluteMax > GraphBounds.AbsoluteMin ? TimeFormatProvider.Format("", GraphBounds.Max, null) : string.Empty;

        #endregion

        #region Measurements

        /// <summary>Whether the value <paramref name="parameter"/> of <paramref name="source"/> is measured.</summary>
        public bool IsMeasured(object source, string parameter)
        {
            return find(source, parameter) != null;
        }

        /// <summary>
        /// Adds the value <paramref name="parameter"/> of <paramref name="source"/> to the measurements
        /// (made by <paramref name="create"/>), or removes it when it is measured already. Returns
        /// whether it is measured now.
        /// </summary>
        public bool ToggleMeasurement(object source, string parameter, Func<MeasurementItem> create)
        {
            // The rows change on the UI thread only, so the sampling and the pages' buttons (some of
            // them on other threads) never see a half-changed list.
            var measured = false;
            Execute.OnUIThread(() =>
            {
                var item = find(source, parameter);
                if (item != null)
                {
                    RemoveFromMeasurments(item);
                    return;
                }

                item = create();
                item.Sample(DateTime.Now);
                MeasurementItems.Add(item);
                if (MeasurementItems.Count == 1)
                {
                    startSampling(DateTime.Now);
                }

                measured = true;
            });

            return measured;
        }

        /// <summary>Stops measuring the item and removes its row and curve.</summary>
        public void RemoveFromMeasurments(MeasurementItem item)
        {
            if (item == null)
            {
                return;
            }

            if (!MeasurementItems.Remove(item))
            {
                return;
            }

            if (MeasurementItems.Count == 0)
            {
                stopSampling();
            }

            EvaluateTypeParameter();
        }

        /// <summary>Stops every measurement.</summary>
        public void ClearMeasurments()
        {
            MeasurementItems.Clear();
            stopSampling();

            EvaluateTypeParameter();
        }

        /// <summary>Hides every curve; the values are still sampled.</summary>
        public void HideAll()
        {
            foreach (var item in MeasurementItems.ToList())
            {
                item.Visible = false;
            }

            EvaluateTypeParameter();
        }

        /// <summary>
        /// Whether the item's curve may be shown or hidden: hiding always may; showing may when its
        /// kind of value is on a ruler already or a ruler is free. When it may not and
        /// <paramref name="showMessage"/> is set, the user is told that no more than two kinds show.
        /// </summary>
        public bool CanShowParameter(MeasurementItem item, bool showMessage)
        {
            if (item == null)
            {
                return false;
            }

            if (item.Visible)
            {
                return true;
            }

            var shown = visibleParameters();
            if (shown.Contains(item.Parameter) || shown.Count < 2)
            {
                return true;
            }

            if (showMessage)
            {
                IoC.Get<IWindowManagerEx>().ShowMessageBox(null, TextKeysHealthPlus.TEXT_NotPossibleToShowMoreThanTwo.GetString(),
                    TextKeysHealthPlus.Measurements.GetString(), MessageBoxButton.OK, MessageBoxImage.Information);
            }

            return false;
        }

        /// <summary>
        /// Puts the kinds of value of the shown curves on the rulers, first shown on the left; a ruler
        /// that takes another kind gets that kind's range.
        /// </summary>
        public void EvaluateTypeParameter()
        {
            var shown = visibleParameters();
            var left = shown.ElementAtOrDefault(0);
            var right = shown.ElementAtOrDefault(1);

            if (left != LeftParameter)
            {
                LeftParameter = left;
                updateRuler(GraphBounds.LeftBounds, left);
            }

            if (right != RightParameter)
            {
                RightParameter = right;
                updateRuler(GraphBounds.RightBounds, right);
            }
        }

        /// <summary>
        /// Takes a sample of every row at <paramref name="now"/>; the time window follows when it ends
        /// at the newest sample.
        /// </summary>
        public void Sample(DateTime now)
        {
            List<MeasurementItem> items = null;
            Execute.OnUIThread(() => items = MeasurementItems.ToList());

            foreach (var item in items)
            {
                item.Sample(now);
            }

            var end = now.ToOADate();
            var following = GraphBounds.Max >= GraphBounds.AbsoluteMax;
            var shift = following ? end - GraphBounds.AbsoluteMax : 0;
            GraphBounds.AbsoluteMax = end;
            if (following)
            {
                GraphBounds.UpdateBounds(GraphBounds.Min + shift, end);
            }
        }

        #endregion

        #region Graph

        /// <summary>Keeps the windows as they are when a pan starts; the pan moves them from there.</summary>
        public void OnGraphPanStarted()
        {
            m_panStartBounds?.Dispose();
            m_panStartBounds = new GraphBounds(GraphBounds);
        }

        /// <summary>
        /// Pans the graph by the mouse's move since the pan started, in percent of the graph's size:
        /// moving right goes back in time, moving down shows higher values.
        /// </summary>
        public void OnGraphPanned(double deltaX, double deltaY)
        {
            OnHorizontalParamPanned(deltaX, false);
            OnLeftParamPanned(deltaY);
            OnRightParamPanned(deltaY);
        }

        /// <summary>Pans the time window (<paramref name="deltaX"/> in percent of its width since the pan started).</summary>
        public void OnHorizontalParamPanned(double deltaX, bool avoidRefresh)
        {
            GraphHelper.CalculatePanMinMax(-deltaX, m_panStartBounds ?? GraphBounds, GraphBounds, out var newMin, out var newMax);
            GraphBounds.UpdateBounds(newMin, newMax, avoidRefresh);
        }

        /// <summary>Pans the left ruler (<paramref name="deltaY"/> in percent of its height since the pan started).</summary>
        public void OnLeftParamPanned(double deltaY)
        {
            panRuler(deltaY, m_panStartBounds?.LeftBounds, GraphBounds.LeftBounds);
        }

        /// <summary>Pans the right ruler (<paramref name="deltaY"/> in percent of its height since the pan started).</summary>
        public void OnRightParamPanned(double deltaY)
        {
            panRuler(deltaY, m_panStartBounds?.RightBounds, GraphBounds.RightBounds);
        }

        /// <summary>
        /// Zooms the graph around the point under the mouse (in percent of the graph, from its top
        /// left corner): positive steps zoom in.
        /// </summary>
        public void OnGraphZoom(double steps, Point scalePointPercent)
        {
            OnHorizontalParamZoom(steps, scalePointPercent, false);
            var fromBottom = new Point(scalePointPercent.X, 100 - scalePointPercent.Y);
            OnLeftParamZoom(steps, fromBottom);
            OnRightParamZoom(steps, fromBottom);
        }

        /// <summary>Zooms the time window keeping the point at <paramref name="point"/>.X percent from its start.</summary>
        public void OnHorizontalParamZoom(double steps, Point point, bool avoidRefresh)
        {
            GraphHelper.CalculateZoomMinMax(steps, GraphBounds, point.X, out var newMin, out var newMax);
            GraphBounds.UpdateBounds(newMin, newMax, avoidRefresh);
        }

        /// <summary>Zooms the left ruler keeping the value at <paramref name="point"/>.Y percent from its bottom.</summary>
        public void OnLeftParamZoom(double steps, Point point)
        {
            zoomRuler(steps, point.Y, GraphBounds.LeftBounds);
        }

        /// <summary>Zooms the right ruler keeping the value at <paramref name="point"/>.Y percent from its bottom.</summary>
        public void OnRightParamZoom(double steps, Point point)
        {
            zoomRuler(steps, point.Y, GraphBounds.RightBounds);
        }

        /// <summary>
        /// Shows, on each row, the value at the time under the mouse (<paramref name="scalePointPercent"/>.X
        /// percent of the time window).
        /// </summary>
        public void OnGraphMousePositionChanged(Point scalePointPercent)
        {
            var time = GraphBounds.Min + (GraphBounds.Max - GraphBounds.Min) * scalePointPercent.X / 100;
            foreach (var item in MeasurementItems.ToList())
            {
                item.CursorValue = item.ValueAt(time);
            }
        }

        #endregion

        #region Private

        private MeasurementItem find(object source, string parameter)
        {
            return MeasurementItems.FirstOrDefault(x => Equals(x.Source, source) && x.Parameter == parameter);
        }

        private List<string> visibleParameters()
        {
            return MeasurementItems.Where(x => x.Visible).Select(x => x.Parameter).Distinct().ToList();
        }

        /// <summary>A ruler takes the range of the kind of value it shows (of its first row).</summary>
        private void updateRuler(DynamicBounds ruler, string parameter)
        {
            var item = MeasurementItems.FirstOrDefault(x => x.Parameter == parameter);
            if (item == null)
            {
                return;
            }

            ruler.UpdateBounds(item.Min, item.Max, item.Min, item.Max, (item.Max - item.Min) / 1000);
        }

        private static void panRuler(double deltaY, Models.Range start, DynamicBounds ruler)
        {
            if (ruler.AbsoluteMax <= ruler.AbsoluteMin)
            {
                return;
            }

            GraphHelper.CalculatePanMinMax(deltaY, start ?? ruler, ruler, out var newMin, out var newMax);
            ruler.UpdateBounds(newMin, newMax);
        }

        private static void zoomRuler(double steps, double targetPosPerc, DynamicBounds ruler)
        {
            if (ruler.AbsoluteMax <= ruler.AbsoluteMin)
            {
                return;
            }

            GraphHelper.CalculateZoomMinMax(steps, ruler, targetPosPerc, out var newMin, out var newMax);
            ruler.UpdateBounds(newMin, newMax);
        }

        /// <summary>The time window opens on the last <see cref="DEFAULT_WINDOW"/> and sampling starts.</summary>
        private void startSampling(DateTime now)
        {
            var end = now.ToOADate();
            var start = (now - DEFAULT_WINDOW).ToOADate();
            GraphBounds.UpdateBounds(start, end, start, end, SAMPLE_PERIOD.TotalDays);

            m_sampleTimer = new Timer(_ => Sample(DateTime.Now), null, SAMPLE_PERIOD, SAMPLE_PERIOD);
        }

        private void stopSampling()
        {
            m_sampleTimer?.Dispose();
            m_sampleTimer = null;
        }

        private void graphBounds_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(nameof(TimeMin));
            NotifyOfPropertyChange(nameof(TimeMax));
        }

        private void leftBounds_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(nameof(FirstMin));
            NotifyOfPropertyChange(nameof(FirstMax));
        }

        private void rightBounds_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(nameof(SecondMin));
            NotifyOfPropertyChange(nameof(SecondMax));
        }

        #endregion
    }
}

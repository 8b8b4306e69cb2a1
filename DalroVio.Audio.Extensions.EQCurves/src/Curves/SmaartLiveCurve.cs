using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Extensions.EQCurves.ViewModels;
using DalroVio.Audio.Windows;
using DalroVio.CurvesAnalyzer;
using DalroVio.CurvesAnalyzer.Enums;
using DalroVio.CurvesAnalyzer.Interfaces;
using DalroVio.CurvesAnalyzer.Models.Results;
using DalroVio.CurvesOperations;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Extensions;
using DalroVio.Graphics;
using DalroVio.Graphics.Media;
using DalroVio.MVVM.Windows.Interfaces;

namespace DalroVio.Audio.Extensions.EQCurves.Curves
{
    /// <summary>
    /// Class which represent and allow to manipulate EQ curve loaded from Smaart.
    /// Basically it is a graph.
    /// </summary>
    public class SmaartLiveCurve : CustomEQCurve, ISmaartLiveCurve, IAnalyzerUpdatable
    {
        #region private fields

        /// <summary>
        /// All remote get/set calls for this curve go through this analyzer, keyed by CurveInfos.
        /// </summary>
        private readonly ICurvesAnalyzer m_communicationManager;
        private AverageEnum m_average;
        private double m_delayCompensation;
        private bool m_delayTracking, m_isPlay;

        #endregion
        #region properties

        /// <summary>
        /// Gets a value indicating whether this instance is a <see cref="CustomCurve"/>.
        /// </summary>
        /// <value>True when this instance is a <see cref="CustomCurve"/>; otherwise, false.</value>
        public override bool EqInteract
        {
            get
            {
                // A live curve is never multiplied by its linked EQ in operations, so the setter
                // ignores writes.
                return false;
            }
            set
            { //not used by live curve
            }
        }

        /// <summary>
        /// Gets or sets the play status.
        /// </summary>
        /// <value><c>true</c> if play; <c>false</c> otherwise.</value>
        public bool IsPlay
        {
            get
            {
                return m_isPlay;
            }
            set
            {
                updateIsPlay(value, true);
            }
        }

        /// <summary>
        /// Gets or sets the delay compensation.
        /// </summary>
        /// <value>The delay compensation.</value>
        public double DelayCompensation
        {
            get
            {
                return m_delayCompensation;
            }
            set
            {
                updateDelayCompensation(value, true);
            }
        }

        /// <summary>
        /// Gets or sets Delay tracks preference.
        /// </summary>
        /// <value><c>true</c> if the delay tracking is enabled; <c>false</c> otherwise.</value>
        public bool DelayTracking
        {
            get
            {
                return m_delayTracking;
            }
            set
            {
                updateDelayTacking(value, true);
            }
        }

        /// <summary>
        /// Gets the name of the smaart tab.
        /// </summary>
        /// <value>The name of the smaart tab.</value>
        public string SmaartTabName
        {
            get
            {
                return CurveInfos.GroupName;
            }
        }

        /// <summary>
        /// Gets or sets the average.
        /// </summary>
        /// <value>The average.</value>
        public AverageEnum Average
        {
            get
            {
                return m_average;
            }
            set
            {
                updateAverage(value, true);
            }
        }

        /// <summary>
        /// Gets the curve info.
        /// </summary>
        /// <value>The curve info.</value>
        public CurveInfos CurveInfos { get; private set; }

        #endregion
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SmaartLiveCurve"/> class.
        /// </summary>
        /// <param name="communicationManager">SmaartLive communication manager.</param>
        /// <param name="infos">Curve info.</param>
        public SmaartLiveCurve(ICurvesAnalyzer communicationManager, CurveInfos infos) : base(infos.Name)
        {
            // New curves start with delay tracking on and zero compensation. No remote call is
            // made here, so this assumes the analyzer's defaults until the first status update.
            m_delayTracking = true;
            m_delayCompensation = 0;
            m_communicationManager = communicationManager;
            CurveInfos = infos;
            IsSpectrum = infos.IsSpectrum;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SmaartLiveCurve"/> class.
        /// </summary>
        /// <param name="communicationManager">SmaartLive communication manager.</param>
        /// <param name="smaartLiveCurve">A SmaartLive curve to be cloned.</param>
        public SmaartLiveCurve(ICurvesAnalyzer communicationManager, ISmaartLiveCurve smaartLiveCurve)
            : base(smaartLiveCurve)
        {
            m_delayTracking = smaartLiveCurve.DelayTracking;
            m_delayCompensation = smaartLiveCurve.DelayCompensation;
            m_communicationManager = communicationManager;
            CurveInfos = new CurveInfos(smaartLiveCurve.Name, smaartLiveCurve.IsSpectrum, smaartLiveCurve.SmaartTabName);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Called when on find delay, window is closed.
        /// </summary>
        /// <param name="o">The object.</param>
        private void onFindDelayClose(object o)
        {
            // The find-delay view model is disposed only when the window closes, because the
            // window keeps using it until then.
            if (o is DelayFindViewModel viewModel)
            {
                viewModel.Dispose();
            }
        }

        #region set remote parameters

        /// <summary>
        /// Sets the average state.
        /// </summary>
        /// <param name="state">The average state.</param>
        private bool setRemoteAverage(AverageEnum state)
        {
            return m_communicationManager.SetCurveAverage(CurveInfos, state);
        }

        /// <summary>
        /// Sets the delay compensation value.
        /// </summary>
        /// <param name="value">The value.</param>
        private bool setRemoteDelayCompensation(double value)
        {
            return m_communicationManager.SetCurveDelayCompensation(CurveInfos, value);
        }

        /// <summary>
        /// Sets the delay tracking.
        /// </summary>
        /// <param name="state">if set to <c>true</c> [state].</param>
        private bool setRemoteDelayTracking(bool state)
        {
            return m_communicationManager.SetCurveDelayTracking(CurveInfos, state);
        }

        /// <summary>
        /// Sets the is play state.
        /// </summary>
        /// <param name="state">if set to <c>true</c> [state].</param>
        private bool setRemoteIsPlay(bool state)
        {
            return m_communicationManager.SetCurvePlayStatus(CurveInfos, state);
        }

        #endregion

        #region update local parameters

        /// <summary>
        /// Updates the average value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="updateRemoteState">if set to <c>true</c> [update remote state].</param>
        private void updateAverage(AverageEnum value, bool updateRemoteState)
        {
            if (m_average == value)
            {
                return;
            }
            // Setters push the value to the analyzer first and keep the local value only if that
            // succeeds, so a failed remote call leaves the property unchanged and no event is
            // raised. Status polling passes false, which copies the analyzer state without sending
            // it back.
            if (updateRemoteState && !setRemoteAverage(value))
            {
                return;
            }
            m_average = value;
            OnPropertyChanged("Average");
        }

        /// <summary>
        /// Updates the delay compensation value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="updateRemoteState">if set to <c>true</c> [update remote state].</param>
        private void updateDelayCompensation(double value, bool updateRemoteState)
        {
            if (value == m_delayCompensation)
            {
                return;
            }
            // The value is narrowed to float for the remote call while the full double is stored
            // locally, so values can differ slightly in precision.
            if (updateRemoteState && !setRemoteDelayCompensation((float)value))
            {
                return;
            }
            m_delayCompensation = value;
            OnPropertyChanged("DelayCompensation");
        }

        /// <summary>
        /// Updates the delay tracking value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="updateRemoteState">if set to <c>true</c> [update remote state].</param>
        private void updateDelayTacking(bool value, bool updateRemoteState)
        {
            if (m_delayTracking == value)
            {
                return;
            }
            if (updateRemoteState && !setRemoteDelayTracking(value))
            {
                return;
            }
            m_delayTracking = value;
            OnPropertyChanged("DelayTracking");
        }

        /// <summary>
        /// Updates the is play value.
        /// </summary>
        private void updateIsPlay(bool value, bool updateRemoteState)
        {
            if (m_isPlay == value)
            {
                return;
            }
            if (updateRemoteState && !setRemoteIsPlay(value))
            {
                return;
            }
            m_isPlay = value;
            OnPropertyChanged("IsPlay");
            // Play state also changes global visibility, so both notifications are raised.
            OnPropertyChanged("IsGlobalVisible");
        }

        #endregion

        #endregion

        /// <summary>
        /// Finds the delay for this <see cref="SmaartLiveCurve"/>.
        /// </summary>
        public void FindDelay()
        {
            DelayFindViewModel viewModel = new DelayFindViewModel(this, m_communicationManager);
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(null, viewModel, onFindDelayClose);
        }

        /// <summary>
        /// Returns an indication that the measurement data was updated.
        /// </summary>
        /// <returns><c>true</c> if the measurement data was updated; otherwise, <c>false</c>.</returns>
        public bool UpdateMeasurementData(bool reduceCurve = false)
        {
            GetCurveDataResult dataResult = m_communicationManager.GetCurveData(CurveInfos);
            if (dataResult == null)
            {
                return false;
            }
            // Data whose frequency and magnitude counts do not match is rejected, which leaves the
            // previous points in place.
            if (dataResult.Frequencies.Count != dataResult.Magnitude.Count)
            {
                return false;
            }

            bool isCoherenceAbsent = (dataResult.Coherence.Count == 0);
            bool isPhaseAbsent = (dataResult.Phase.Count == 0);
            IList<Graphics.Point> magPoints = new List<Graphics.Point>();
            IList<Graphics.Point> phasePoints = new List<Graphics.Point>();
            IList<Graphics.Point> cohePoints = new List<Graphics.Point>();
            for (int ind = 0; ind < dataResult.Frequencies.Count; ind++)
            {
                // A bin is skipped when its magnitude is above 300 or, if phase is present, its
                // phase is above 500, so magnitude, phase and coherence stay aligned on the same
                // frequencies.
                if (dataResult.Magnitude[ind] > 300)
                {
                    continue;
                }
                if (!isPhaseAbsent && (dataResult.Phase[ind] > 500))
                {
                    continue;
                }
                magPoints.Add(new Graphics.Point(dataResult.Frequencies[ind], dataResult.Magnitude[ind]));
                // Missing phase is filled with 0 and missing coherence with 1, so all three lists
                // have one point per kept bin.
                phasePoints.Add(new Graphics.Point(dataResult.Frequencies[ind], isPhaseAbsent ? 0 : dataResult.Phase[ind]));
                cohePoints.Add(new Graphics.Point(dataResult.Frequencies[ind], isCoherenceAbsent ? 1 : dataResult.Coherence[ind]));
            }
            // reduce the amount of points if it is not the imported spectrum otherwise graphics could be extremely slow
            if (reduceCurve && !IsSpectrum)
            {
                CurvesMath.Reduce(ref magPoints, ref phasePoints, ref cohePoints, 1000);
            }
            SetPoints(magPoints, phasePoints, true, cohePoints);
            return true;
        }

        /// <summary>
        /// Returns an indication that the measurement status was updated.
        /// </summary>
        /// <returns><c>true</c> if the measurement status was updated; otherwise, <c>false</c>.</returns>
        public bool UpdateMeasurementStatus()
        {
            GetCurveStatusResult statusResult = m_communicationManager.GetCurveStatus(CurveInfos);
            if (statusResult == null)
            {
                return false;
            }
            // Analyzer state is applied locally without a remote write (updateRemoteState false),
            // so polling never echoes values back.
            updateDelayTacking(statusResult.IsTracking, false);
            updateDelayCompensation(statusResult.Delay, false);
            updateIsPlay(statusResult.IsPlay, false);
            updateAverage(statusResult.Average, false);

            if (!string.IsNullOrWhiteSpace(statusResult.TraceColor))
            {
                // A colour string that cannot be parsed falls back to white.
                Color? color = new ColorConverter().ConvertFromString(statusResult.TraceColor) as Color?;
                CurveColor = (color.HasValue ? color.Value : Color.White);
            }
            return true;
        }

        /// <summary>
        /// Updates from analyzer.
        /// </summary>
        /// <returns><c>false</c> if the measurement data could not be updated; otherwise, <c>true</c>.</returns>
        public bool UpdateDataFromAnalyzer()
        {
            // Paused curves keep their last points and still count as successfully updated.
            if (!IsPlay)
            {
                return true;
            }
            return UpdateMeasurementData(true);
        }

        /// <summary>
        /// Updates from analyzer.
        /// </summary>
        /// <returns><c>false</c> if the status or the measurement data could not be updated; otherwise, <c>true</c>.</returns>
        public bool UpdateFromAnalyzer()
        {
            // Play state comes from the status, so the status must be read before deciding whether
            // to fetch data.
            if (!UpdateMeasurementStatus())
            {
                return false;
            }

            if (!IsPlay)
            {
                return true;
            }

            if (!UpdateMeasurementData(true))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a full cloned instance of this <see cref="IBaseCurve"/>
        /// </summary>
        /// <returns>The full cloned instance of this <see cref="IBaseCurve"/></returns>
        public override IBaseCurve Clone()
        {
            return new SmaartLiveCurve(m_communicationManager, this);
        }
    }
}

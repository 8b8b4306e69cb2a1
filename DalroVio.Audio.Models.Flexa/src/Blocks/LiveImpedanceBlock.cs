/*
 * Holds three reference curves for frequency, magnitude and phase, each MAX_POINTS long and filled
 * with -1.0 until real values arrive. GetStatus stores copies of the curves in the status
 * registry. SetStatus resets the curves, then copies registry values back in only if they pass
 * validation. Incoming live samples are passed on to subscribers as LiveImpedanceDataAvailable
 * events.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Windows;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
	public class LiveImpedanceBlock : LockableBlockBase
	{
		/// <summary>
		/// Fixed length of each reference list; InitRefCurves fills all three lists to this count.
		/// </summary>
		public const int MAX_POINTS = 128;


		public event EventHandler<LiveImpedanceEventArgs> LiveImpedanceDataAvailable;

		#region Components
		public RemoteComponent<double> LoadZAvgCh
		{
			get;
			set;
		}
		#endregion

		#region Curves
		public List<double> RefFrequency
		{
			get;
			set;
		}
		public List<double> RefMagnitude
		{
			get;
			set;
		}
		public List<double> RefPhase
		{
			get;
			set;
		}
		/// <summary>
		/// False for a freshly reset block, because the -1.0 fill makes the first frequency
		/// negative. Only the frequency list is checked.
		/// </summary>
		public bool AreRefCurvesOk
		{
			get
			{
				if ( RefFrequency == null )
					return false;

				if ( RefFrequency.Count != MAX_POINTS )
					return false;

				if ( RefFrequency[ 0 ] < 0 )
					return false;

				return true;
			}
		}
		#endregion

		public LiveImpedanceBlock(string blockId, IComponentContainer parent)
			: base( blockId, parent )
		{
			InitRefCurves();
		}

		public LiveImpedanceBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
			: base(blockId, components, parent)
		{
			InitRefCurves();
		}

		/// <summary>
		/// Keeps existing list instances but clears them, so any outside holder of a list sees the
		/// reset values.
		/// </summary>
		public void InitRefCurves()
		{
			if ( RefFrequency == null )
				RefFrequency = new List<double>();
				
			if ( RefMagnitude == null )
				RefMagnitude = new List<double>();

			if ( RefPhase == null )
				RefPhase = new List<double>();

			RefFrequency.Clear();
			RefMagnitude.Clear();
			RefPhase.Clear();

			for ( int i = 0; i < MAX_POINTS; ++i )
			{
				RefFrequency.Add( -1.0 );
				RefMagnitude.Add( -1.0 );
				RefPhase.Add( -1.0 );
			}
		}

		public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.NONE)
		{
			BaseStatus result = base.GetStatus(operation);

			// The registry holds snapshots of the lists, not references to the live lists.
			result.Registry[ "RefFrequency" ] = RefFrequency == null ? null : new List<double>( RefFrequency );
			result.Registry[ "RefMagnitude" ] = RefMagnitude == null ? null : new List<double>( RefMagnitude );
			result.Registry[ "RefPhase" ] = RefPhase == null ? null : new List<double>( RefPhase );

			return result;
		}
		public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.NONE)
		{
			base.SetStatus(status, operation);

			// The reset comes before validation, so an invalid registry leaves the -1.0 values
			// rather than the previous curves.
			InitRefCurves();

			object value_refFreq;
			object value_refMag;
			object value_refPhase;

			List<double> refFreq = null;
			List<double> refMag = null;
			List<double> refPhase = null;

			if ( status.Registry.TryGetValue( "RefFrequency", out value_refFreq ) )
			{
				// The `as` cast gives null for any IList that is not a List<double>, such as a
				// double[]. That null then marks the curves invalid below.
				if(value_refFreq is System.Collections.IList )
					refFreq = value_refFreq as List<double>;
			}
			if ( status.Registry.TryGetValue( "RefMagnitude", out value_refMag ) )
			{
				if ( value_refMag is System.Collections.IList )
					refMag = value_refMag as List<double>;
			}
			if ( status.Registry.TryGetValue( "RefPhase", out value_refPhase ) )
			{
				if ( value_refPhase is System.Collections.IList )
					refPhase = value_refPhase as List<double>;
			}

			// Any check that fails skips the later ones, so the index at refFreq[0] only runs
			// after a non-null, non-empty list is confirmed.
			bool invalidCurves = false;

			if(	!invalidCurves )
			{
				if ( refFreq == null || refMag == null || refPhase == null )
					invalidCurves = true;
			}

			if ( !invalidCurves && refFreq.Count <= 0 )
			    invalidCurves = true;

			if ( !invalidCurves && refFreq[ 0 ] < 0 )
				invalidCurves = true;

			if ( !invalidCurves && refFreq.Count != refMag.Count )
				invalidCurves = true;

			if ( !invalidCurves && refFreq.Count != refPhase.Count )
				invalidCurves = true;

			if ( invalidCurves )
			{
				// Listeners are notified even when the curves were rejected, since the reset above
				// already changed them.
				OnPropertyChanged( "RefFrequency" );
				return;
			}


			// Copies at most MAX_POINTS entries. With 200 registry points only the first 128 are
			// kept; with 50 points, entries 50 to 127 stay -1.0.
			for ( int i = 0; i < RefFrequency.Count && i < refFreq.Count; ++i )
			{
				RefFrequency[ i ] = refFreq[ i ];
				RefMagnitude[ i ] = refMag[ i ];
				RefPhase[ i ] = refPhase[ i ];
			}

			OnPropertyChanged( "RefFrequency" );
		}

		public void OnDataReceived(LiveImpedanceSample sample)
		{
			// With no subscribers the sample is dropped.
			if ( LiveImpedanceDataAvailable != null )
				LiveImpedanceDataAvailable( this, new LiveImpedanceEventArgs( sample.Magnitude, sample.Phase, sample.Variance, sample.Frequency ) );
		}
	}
}

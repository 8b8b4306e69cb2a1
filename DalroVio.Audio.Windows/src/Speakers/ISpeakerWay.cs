using DalroVio.Entities;
using System;

namespace DalroVio.Audio.Windows.Speakers
{
	/// <summary>
	/// Wraps the way of a speaker
	/// </summary>
	public interface ISpeakerWay : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId, System.ComponentModel.INotifyPropertyChanged
	{
        /// <summary>
        /// The speakerable assigned to this way.
        /// </summary>
        ISpeakerable Member { get; }
		/// <summary>
		/// Parent speaker
		/// </summary>
		ISpeaker Parent { get; }		
        /// <summary>
        /// IsAssigned, Name, Index and CustomIndex describe the way; CustomIndex can differ from
        /// Index.
        /// </summary>
        bool IsAssigned { get; }
		string Name { get; }
		int Index { get; }
		int CustomIndex { get; }
		/// <summary>
		/// Returns false when the assignment did not happen; see ISpeakerable.CanBeAssignedBy.
		/// </summary>
		bool TryAssignSpeakerable(ISpeakerable speaker);
	}
}

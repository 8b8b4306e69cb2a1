/*
 * Pairs a component container with the index, visibility and size that the selectable wrapper base
 * takes. Only this constructor assigns the container.
 */
namespace DalroVio.Audio.Common.Wrappers
{
	using DalroVio.Windows.Speakers;

	public class SpeakerableContainerComponentWrapper : BaseSelectableComponentWrapper
	{
		public DalroVio.Entities.IComponentContainer SpeakerableContainer { get; private set; }

		public SpeakerableContainerComponentWrapper(DalroVio.Entities.IComponentContainer container, int globalIndex, bool isVisible, int size) : base(globalIndex, isVisible, size)
		{
			this.SpeakerableContainer = container;
		}
	}
}

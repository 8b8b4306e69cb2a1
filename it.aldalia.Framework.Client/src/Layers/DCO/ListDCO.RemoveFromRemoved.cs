namespace it.aldalia.Framework.Client.Layers.DCO
{
    public partial class ListDCO<IDCO, DCO, DTO>
    {
        /// <summary>
        /// Takes a DTO that is back in the list off the removed elements, every copy of it, so it
        /// is not deleted when the list is saved.
        /// </summary>
        private void RemoveFromRemoved(DTO dto)
        {
            while (_wrappedDTO.InternalRemovedElements.Remove(dto))
            {
            }
        }
    }
}

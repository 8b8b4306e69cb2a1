namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary>
    /// Represents an <see cref="Operation"/> on the <see cref="Flexa.Commands.ExternalClientChangeCommand"/> result.
    /// </summary>
    public class ExternalClientChangeOperation : BaseOperation
    {
        /// <summary>
        /// Set only by the constructor and read-only afterwards.
        /// </summary>
        public bool NeedGroupsUnlink { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalClientChangeOperation"/> class.
        /// </summary>
        /// <param name="needGroupsUnlink">True if groups needs to be unlinked.</param>
        public ExternalClientChangeOperation(bool needGroupsUnlink) : base()
        {
            // Tells the receiver whether linked groups must be broken up after a client change.
            this.NeedGroupsUnlink = needGroupsUnlink;
        }
    }
}

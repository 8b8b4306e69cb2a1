using System.Collections.Generic;
using System.Windows.Documents;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// An entity (or a helper of one) that builds its own tables for the printed system details, in
    /// place of the tables built from its components.
    /// </summary>
    public interface ISupportPrintPreview
    {
        /// <summary>
        /// The tables of the device's state, read when called.
        /// </summary>
        List<Table> GenerateTables();
    }
}

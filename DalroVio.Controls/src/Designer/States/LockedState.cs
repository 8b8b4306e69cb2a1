using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Windows;

namespace DalroVio.Controls.Designer.States
{
    /// <summary>
    /// Represents the <b>locked</b> state of a <see cref="DesignerBox"/> control.
    /// </summary>
    public class LockedState : DesignerBoxState
    {
        //------------------------------------------------------------
        #region Construction

        /// <summary>
        /// Initializes a new instance of <see cref="LockedState"/>.
        /// </summary>
        public LockedState()
        {
        }

        #endregion
    }
}

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Windows;

namespace DalroVio.Controls.Designer.States
{
    //************************************************************
    /// <summary>
    /// Represents the <b>unlocked</b> state of a <see cref="DesignerBox"/> control.
    /// </summary>
    public class UnlockedState : DesignerBoxState
    {
        //------------------------------------------------------------
        #region Construction

        /// <summary>
        /// Initializes a new instance of <see cref="UnlockedState"/>.
        /// </summary>
        public UnlockedState()
        {
        }

        #endregion
    }
}

/*
 * Holds what the matrix view shows for one input column: its ID, a label, the text shown as its
 * number, and the processing line it came from. Its gain and mute view models are fetched live
 * from the owning InputMatrixViewModel's model. That view model creates and disposes these objects
 * whenever it rebuilds its input list.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.MVVM;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class InputDetails : DisposableBase
    {
        #region Properties

        public string DisplayInputId { get; }
        /// <summary>
        /// The model input is looked up by ID on every read, so an input with this ID must exist in
        /// the parent's model. Once Parent is cleared this returns null.
        /// </summary>
        public GainViewModel Gain => Parent != null ? ( ( IMatrixSignalInput )Parent.InputMatrixModel.Inputs.First( x => x.ID == ID ) ).Gain.GetViewModel< GainViewModel >() : null;

        public int ID { get; }

        public ISignalProcessingLine Line { get; private set; }

        public MuteViewModel Mute => Parent != null ? ( ( IMatrixSignalInput )Parent.InputMatrixModel.Inputs.First( x => x.ID == ID ) ).Mute.GetViewModel< MuteViewModel >() : null;

        public string Name { get; }

        public InputMatrixViewModel Parent { get; private set; }

        public IComponentContainer RootEntity => Parent.RootEntity;

        #endregion

        #region Constructors

        public InputDetails( int inputId, string name, InputMatrixViewModel parent, ISignalProcessingLine inputLine,
            string displayInputId = "" )
        {
            this.Line = inputLine;
            this.ID = inputId;
            // A null or empty display ID falls back to the one-based ID, so ID 0 shows "1".
            this.DisplayInputId = string.IsNullOrEmpty( displayInputId ) ? ( this.ID + 1 ).ToString() : displayInputId;
            this.Name = name;
            this.Parent = parent;
        }

        #endregion

        #region Methods

        protected override void DisposeManagedResources()
        {
            // After Line and Parent are cleared, Gain and Mute return null.
            this.Line = null;
            this.Parent = null;

            base.DisposeManagedResources();
        }

        #endregion
    }
}

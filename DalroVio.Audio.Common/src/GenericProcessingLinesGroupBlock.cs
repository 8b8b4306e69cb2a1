/*
 * Keeps an observable ProcessingLines collection and the block's child blocks in step in both
 * directions. Adding or removing a line in the collection adds or removes the child block. Adding
 * or removing an ISignalProcessingLine child block updates the collection. A private tracked list
 * records the lines that were added, so a Reset, which lists no old items, can still remove their
 * blocks.
 */
namespace DalroVio.Audio.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    using DalroVio.Audio.Common.Interfaces;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using IComponent = DalroVio.Entities.Components.IComponent;

    public class GenericProcessingLinesGroupBlock : BlockBase
    {
        #region Properties

        public ObservableCollection<ISignalProcessingLine> ProcessingLines { get; private set; }

        /// <summary>
        /// Reset events carry no OldItems, so this list is the only record of which blocks to
        /// remove when the collection is cleared.
        /// </summary>
        private readonly List<ISignalProcessingLine> trackedLines = new List<ISignalProcessingLine>();
        #endregion

        #region Constructors

        public GenericProcessingLinesGroupBlock(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        {
        }

        public GenericProcessingLinesGroupBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            ProcessingLines = new ObservableCollection<ISignalProcessingLine>();
            ProcessingLines.CollectionChanged += OnProcessingLinesCollectionChanged;
        }

        private void OnProcessingLinesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // The loop runs over a snapshot copy, and the list is cleared afterward.
                foreach (ISignalProcessingLine line in trackedLines.ToList())
                {
                    RemoveBlock(line);
                }

                trackedLines.Clear();
            }

            if (e.OldItems != null)
            {
                // Each removed line is dropped from the tracked list and removed as a child block.
                // The collection no longer contains it, so OnBlockRemoved leaves the collection
                // alone.
                foreach (ISignalProcessingLine line in e.OldItems)
                {
                    trackedLines.Remove(line);
                    RemoveBlock(line);
                }
            }

            if (e.NewItems != null)
            {
                foreach (ISignalProcessingLine line in e.NewItems)
                {
                    // We want to preserve the hierarchy even if the original order is broken
                    trackedLines.Add(line);
                    // The line is already in the collection at this point, so the Contains check
                    // in OnBlockAdded keeps it from being added a second time.
                    AddBlock(line);
                }
            }
        }
        #endregion

        #region Method Overrides

        protected override void DisposeComponents()
        {
            // Unsubscribing comes before base disposal, so removals during teardown are not
            // mirrored back into child blocks.
            ProcessingLines.CollectionChanged -= OnProcessingLinesCollectionChanged;
            base.DisposeComponents();
        }

        protected override void DisposeReferences()
        {
            base.DisposeReferences();
            // ProcessingLines is set to null after the base cleanup. The block handlers below read
            // it into a local variable and check for null.
            ProcessingLines = null;
        }

        protected override void OnBlockAdded(IBlock block)
        {
            if (block is ISignalProcessingLine spl)
            {
                ObservableCollection<ISignalProcessingLine> localCollection = ProcessingLines;
                // A line is added only if it is missing. This keeps one entry per line when the
                // addition started from the collection.
                if (localCollection != null && !localCollection.Contains(spl))
                {
                    localCollection.Add(spl);
                }
            }

            base.OnBlockAdded(block);
        }

        protected override void OnBlockRemoved(IBlock block)
        {
            if (block is ISignalProcessingLine spl)
            {
                ObservableCollection<ISignalProcessingLine> localCollection = ProcessingLines;
                // This removes a line only if it is present, so a removal that started from the
                // collection does not raise a second change.
                if (localCollection != null && localCollection.Contains(spl))
                {
                    localCollection.Remove(spl);
                }
            }

            base.OnBlockRemoved(block);
        }
        #endregion
    }
}

/*
 * Builds a tree of source view models for a source group. OnModelAssigned creates one child view
 * model per child wrapper, choosing the Dante, plain or nested group view model by the child's
 * runtime type and skipping any other kind. The group is selected whenever any child is selected.
 * Listening to each child's IsSelected change keeps this current, so selection propagates upward
 * through nested groups. DisposeComponents detaches from and disposes every child before the base
 * cleanup.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Models;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Windows.Globalization;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.ViewModels.Sources
{
    public class SourceGroupWrapperViewModel : BaseSourceWrapperViewModel<SourceGroupWrapper>
    {
        #region Properties 

        /// <summary>
        /// Assigned only in OnModelAssigned, after every child view model has been built and
        /// subscribed.
        /// </summary>
        public IReadOnlyList<IBaseSourceWrapperViewModel> Childs { get; private set; }

        #endregion // Properties

        #region Ctors

        public SourceGroupWrapperViewModel(SourceGroupWrapper wrapper, SourceBlock block) :
            base(wrapper, block)
        {
        }

        #endregion // Ctors

        #region Event Handler

        private void Child_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
                UpdateIsSelected();
        }

        #endregion // Event Handler

        #region Overrides (Exporter)

        protected override void DisposeComponents()
        {
            foreach (IBaseSourceWrapperViewModel child in Childs)
            {
                // The handler is detached before disposal, so nothing the child raises while
                // disposing triggers UpdateIsSelected on this group.
                child.PropertyChanged -= Child_PropertyChanged;
                child.Dispose();
            }
            
            base.DisposeComponents();
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            List<IBaseSourceWrapperViewModel> childsViewModels = new List<IBaseSourceWrapperViewModel>();
            foreach (BaseSourceWrapper child in Model.Childrens)
            {
                IBaseSourceWrapperViewModel childViewModel;
                // DanteSourceWrapper is a SourceWrapper, so it is tested inside this branch to get
                // the Dante view model instead of the generic one.
                SourceWrapper source = child as SourceWrapper;
                if (source != null)
                {
                    DanteSourceWrapper danteSource = source as DanteSourceWrapper;
                    childViewModel = danteSource != null ?
                        new DanteSourceWrapperViewModel(danteSource, SourceBlock) :
                        new SourceWrapperViewModel(source, SourceBlock);
                }
                else
                {
                    SourceGroupWrapper group = child as SourceGroupWrapper;
                    // A child that is neither a source nor a group gets no view model and is left
                    // out of Childs.
                    if (group == null)
                        continue;
                    childViewModel = new SourceGroupWrapperViewModel(group, SourceBlock);
                }
                childViewModel.PropertyChanged += Child_PropertyChanged;
                childsViewModels.Add(childViewModel);
            }
            Childs = childsViewModels.AsReadOnly();

            UpdateIsSelected();
        }

        #endregion // Overrides (Exporter)

        #region Methods

        protected void UpdateIsSelected()
        {
            // Any over an empty list is false, so a group with no usable children is never
            // selected.
            IsSelected = Childs.Any(x => x.IsSelected);
        }

        #endregion // Methods
    }
}

/*
 * Groups several source wrappers under one description and takes its ViewModelGroupId from the
 * first child. The group owns its children and disposes them when it is disposed. Groups order
 * among themselves by an ordinal comparison of their descriptions.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Wrappers
{
    public class SourceGroupWrapper : BaseSourceWrapper, IComparable<SourceGroupWrapper>
    {
        private readonly string m_description;
        public override string Description { get { return m_description; } }

        public IReadOnlyList<BaseSourceWrapper> Childrens { get; private set; }

        /// <summary>
        /// childrens must be not empty
        /// </summary>
        public SourceGroupWrapper(string description, List<BaseSourceWrapper> childrens)
        {
            m_description = description;
            // AsReadOnly wraps the caller's list without copying it, so later changes to that list
            // show through Childrens.
            Childrens = childrens.AsReadOnly();
            // A group is marked active at creation whatever state its children are in.
            IsActive = true;

            // First throws InvalidOperationException for an empty list, which is why the list must
            // not be empty. A null list already fails one line earlier.
            ViewModelGroupId = childrens.First().ViewModelGroupId;
        }

        protected override void DisposeManagedResources()
        {
            // Each child is disposed before the base cleanup runs, so children must not be shared
            // with another owner.
            foreach (var child in Childrens)
            {
                child.Dispose();
            }

            base.DisposeManagedResources();
        }

        public int CompareTo(SourceGroupWrapper other)
        {
            if (other == null)
                return 1;

            // The ordinal comparison is culture-independent and case-sensitive, so "B" sorts
            // before "a". A null other returns 1, which places null first.
            return string.Compare(Description, other.Description, StringComparison.Ordinal);
        }
    }
}

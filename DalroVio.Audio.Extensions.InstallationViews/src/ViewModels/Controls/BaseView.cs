/*
 * Generic base for views owned by a parent that validates ids. It stores the parent, an Id checked
 * by that parent, and the change-notifying Name and IsPrivate properties, which also report edits
 * to the IModificationManager.
 */
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls
{
    public class BaseView<TParent> : DisposablePropertyChangedBase, IInstSysView
          where TParent : IValidateViewInfos
    {
        private bool m_isPrivate;
        private string m_name;

        public string Name
        {
            get => m_name;
            set
            {
                if (m_name == value) { return; }
                m_name = value;
                OnPropertyChanged(nameof(Name));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }
        public uint Id { get; }

        public bool IsPrivate
        {
            get => m_isPrivate;
            set
            {
                if (m_isPrivate == value) { return; }
                m_isPrivate = value;
                OnPropertyChanged(nameof(IsPrivate));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }
        public TParent Parent { get; }

        /// <summary>
        /// The default id is a random non-negative int cast to uint, and it is still subject to the
        /// parent's ValidateId.
        /// </summary>
        public BaseView(TParent parent) : this(parent, (uint)System.Random.Shared.Next())
        { }
        public BaseView(TParent parent, uint id)
        {
            Parent = parent;
            // The stored id is whatever the parent's ValidateId returns, not necessarily the one
            // requested.
            Id = parent.ValidateId(id);
            // The default name goes straight to the field, bypassing the setter, so a fresh view
            // is not flagged as a modification.
            m_name = "new view";
        }
    }
}

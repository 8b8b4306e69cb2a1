/*
 * Declares the contract that the computed, editable, encodable, protected and remote component
 * interfaces here build on. A component sits in an IComponentContainer and carries an untyped
 * State described by IStateDetails. It raises property-changing and property-changed notifications
 * through its bases. It can be tied to one other component through the LinkComponent overloads
 * until UnLinkComponent is called.
 */
using System;
using System.ComponentModel;
using DalroVio.Generic;

namespace DalroVio.Entities.Components
{
    public interface IComponent : IExist, INotifyPropertyChanging, IViewModelable, IProvideViewModelGroupId
    {
        IComponentContainer Container
        {
            get;
        }

        object State
        {
            get;
        }

        IStateDetails StateDetails
        {
            get;
        }

        bool Serializable
        {
            get;
            set;
        }

        IComponent LinkedComponent
        {
            get;
        }

        bool IamLinked
        {
            get;
        }

        bool IamLinkable { get; set; }

        /// <summary>
        /// The overloads differ in two ways: one property name serves both sides or a source and a
        /// destination property are named apart, and a Func&lt;bool&gt; canSynchronize predicate is
        /// or is not passed.
        /// </summary>
        void LinkComponent(IComponent linkedComponent, string propertyLinked);

        void LinkComponent(IComponent linkedComponent, string propertyLinked, Func<bool> canSynchronize);

        void LinkComponent(IComponent linkedComponent, string sourcePropertyLinked, string destPropertyLinked);

        void LinkComponent(IComponent linkedComponent, string sourcePropertyLinked, string destPropertyLinked,
            Func<bool> canSynchronize);

        void UnLinkComponent();

        string Name
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        string GetComponentPath();
    }
}

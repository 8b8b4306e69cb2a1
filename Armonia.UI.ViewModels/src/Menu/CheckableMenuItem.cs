using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using Armonia.UI.Menu;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Extensions;

namespace Armonia.UI.ViewModels.Menu
{
    /// <summary>
    /// Menu item representing a check whose state can by synchronized with a <see cref="INotifyPropertyChanged"/>.
    /// </summary>
    public class CheckableMenuItem : MenuItem, ICheckableMenuItem
    {
        #region Private variables

        private Boolean m_IsChecked;
        /// <summary>
        /// Starts with a no-op delegate so the handler can be invoked without a null check, even
        /// after every added action is removed.
        /// </summary>
        private Action<Boolean> m_IsCheckedChanged = a => { };
        /// <summary>
        /// These two flags stop a ping-pong between the source property and IsChecked: each side
        /// skips writing back while the other side is updating it.
        /// </summary>
        private Boolean m_IsUpdatingFromSource;
        private Boolean m_IsUpdatingFromTarget;
        private Action<Object, Boolean> m_Setter;
        private WeakEventHandlerToken m_Token;

        #endregion

        #region Ctors

        /// <summary>
        /// Creates an instance of <see cref="CheckableMenuItem"/>
        /// </summary>
        /// <param name="guid">The guid of the element, if not passed, a new guid will be generated</param>
        public CheckableMenuItem(Guid? guid = null)
            : base(guid)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a method that will be executed when <see cref="IsChecked"/> changes
        /// </summary>
        /// <param name="action">The action</param>
        /// <returns>The same instance upon which this member is invoked.</returns>
        public CheckableMenuItem AddOnIsCheckChanged(Action<Boolean> action)
        {
            m_IsCheckedChanged += action;
            return this;
        }

        /// <summary>
        /// Removes a method previously added via <see cref="AddOnIsCheckChanged"/>
        /// </summary>
        /// <param name="action">The action</param>
        /// <returns>The same instance upon which this member is invoked.</returns>
        public CheckableMenuItem RemoveOnIsCheckChanged(Action<Boolean> action)
        {
            m_IsCheckedChanged -= action;
            return this;
        }

        /// <summary>
        /// Synchronizes the <see cref="IsChecked"/> property state with the <b>boolean property of the
        /// current data context</b> <see cref="INotifyPropertyChanged"/>.        
        /// </summary>
        /// <param name="source">E.g.: The current data context of the <see cref="MenuItem"/>.</param>
        /// <param name="property">The <see cref="INotifyPropertyChanged"/> property.</param>
        public void SynchronizeWith<TSource>(TSource source, Expression<Func<TSource, Boolean>> property)
            where TSource : class, INotifyPropertyChanged
        {
            // Only one source is bound at a time; any earlier binding is dropped first.
            ResetSynchronization();

            // The expression must be a simple property access such as x => x.Flag, and the
            // property must have a setter.
            var propertyInfo = (PropertyInfo) property.GetMemberInfo();
            var propertyName = propertyInfo.Name;

            var getter = property.Compile();
            var setter = propertyInfo.CreateSetter<TSource, Boolean>();
            m_Setter = (o, v) => setter((TSource) o, v);

            // Subscribed through a weak handler so the menu item does not keep the source alive.
            // The lambda receives the listener as l instead of capturing this.
            m_Token = WeakPropertyChangedEventHandler.Register(
                source,
                this,
                (l, s, e) =>
                    {
                        // Ignores the change notification caused by this item's own write back to
                        // the source.
                        if (string.Equals(e.PropertyName, propertyName) && !l.m_IsUpdatingFromTarget)
                        {
                            l.m_IsUpdatingFromSource = true;
                            l.IsChecked = getter((TSource) s);
                            l.m_IsUpdatingFromSource = false;
                        }
                    },
                true);
        }


        /// <summary>
        /// Synchronization reset.
        /// </summary>
        public void ResetSynchronization()
        {
            if (m_Token != null)
            {
                m_Token.Deregister();
                m_Token = null;
                m_Setter = null;
            }
        }

        /// <summary>
        /// Triggers the <see cref="IsChecked"/> evaluation.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected virtual void OnIsCheckedChanged(Boolean oldValue, Boolean newValue)
        {
            // Listeners and bindings are told first; the source write-back follows.
            m_IsCheckedChanged(newValue);
            NotifyOfPropertyChange(() => IsChecked);

            // Reads the token, setter and source once into locals, since ResetSynchronization
            // clears the fields.
            var token = m_Token;
            var setter = m_Setter;
            var source = m_Token != null ? m_Token.Source : null;
            if (token == null) return;

            // If the weakly held source is gone, the binding is torn down instead of written to.
            if (setter != null && source != null)
            {
                if (!m_IsUpdatingFromSource)
                {
                    m_IsUpdatingFromTarget = true;
                    setter(source, newValue);
                    m_IsUpdatingFromTarget = false;
                }
            }

            else ResetSynchronization();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the boolean state of this <see cref="MenuItem"/>.
        /// </summary>
        public Boolean IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                if (m_IsChecked == value)
                    return;

                m_IsChecked = value;
                // With a bool, the old value is always the opposite of the new one.
                OnIsCheckedChanged(!value, value);
            }
        }

        #endregion
    }
}

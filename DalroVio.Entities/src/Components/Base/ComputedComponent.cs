using System.Collections.Generic;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Components.Base
{
    public abstract class ComputedComponent<T> :
        Component<T>,
        IComputedComponent<T>
    {
        #region fields

        /// <summary>
        /// Starts at StateDetails.Default and is restored to it by ResetComputedState.
        /// </summary>
        private T m_ComputedState;

        // Gestion du calcul du state cache
        // => m_IsComputedStateValid = false apres un Reset
        // => m_IsComputedStateValid = true uniquement lorsque le calcul du m_ComputedState doit etre fait et s'est bien passé
        private bool m_IsComputedStateValid;

        // Gestion du calcul du state cache
        // => m_IsComputing = true uniquement lorsque le calcul du m_ComputedState est en cours
        private bool m_IsComputing;
        #endregion

        #region ctor

        protected ComputedComponent(IComponentContainer container, IStateDetails<T> stateDetails)
            : base(container, stateDetails)
        {
            m_ComputedState = stateDetails.Default;
        }

        #endregion

        #region Custom members

        /// <summary>
        /// retourne true si le calcul a réussi false sinon
        /// le calcul doit etre terminé des le retour de la fonction
        /// </summary>
        public abstract bool StartComputation();

        /// <summary>
        /// permet d'interrompre le calcul en cours, le state doit etre considéré comme invalide
        /// lorsque param true, c'est l'utilisateur qui demande de stopper
        /// lorsque param false, c'est le composent qui a décidé de stopper
        /// </summary>
        public abstract bool StopComputation(bool aborted);

        protected virtual bool SetIsComputedStateValid(bool value)
        {
            if (m_IsComputedStateValid != value)
            {
                OnPropertyChanging(nameof(IsComputedStateValid), m_IsComputedStateValid, value);
                m_IsComputedStateValid = value;
                // The old value is the opposite of the new one, since this only runs on a real
                // change.
                OnPropertyChanged(nameof(IsComputedStateValid), !value, value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// permet d'indiquer si le computed state est en cours du traitement
        /// </summary>
        protected virtual bool SetIsComputing(bool value)
        {
            if (m_IsComputing != value)
            {
                OnPropertyChanging(nameof(IsComputing), m_IsComputing, value);
                m_IsComputing = value;
                OnPropertyChanged(nameof(IsComputing), !value, value);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reinitialise le state à (i) la value initiale et (ii) le flag <see cref="IsComputedStateValid"/> a false
        /// </summary>
        public bool ResetComputedState()
        {
            var retValue = false;
            // State and ComputedState events fire only when the value actually differs from the
            // default; the valid flag is cleared regardless.
            if (!EqualityComparer<T>.Default.Equals(m_ComputedState, StateDetails.Default))
            {
                T oldValue = m_ComputedState;
                OnPropertyChanging("State", oldValue, StateDetails.Default);
                OnPropertyChanging(nameof(ComputedState), oldValue, StateDetails.Default);
                m_ComputedState = StateDetails.Default;
                // "State" is raised alongside ComputedState because GetState returns the computed
                // state.
                OnPropertyChanged("State", oldValue, StateDetails.Default);
                OnPropertyChanged(nameof(ComputedState), oldValue, StateDetails.Default);
                retValue = true;
            }
            SetIsComputedStateValid(false);
            return retValue;
        }

        protected virtual bool SetComputedState(T value)
        {
            bool retValue = false;
            if (!EqualityComparer<T>.Default.Equals(m_ComputedState, value))
            {
                T oldValue = m_ComputedState;
                OnPropertyChanging("State", oldValue, value);
                OnPropertyChanging(nameof(ComputedState), oldValue, value);
                m_ComputedState = value;
                OnPropertyChanged("State", oldValue, value);
                OnPropertyChanged(nameof(ComputedState), oldValue, value);
                retValue = true;
            }
            // Storing any value, even an unchanged one, marks the computed state valid.
            SetIsComputedStateValid(true);
            return retValue;
        }

        // Il n'y a pas de check du IsComputedStateValid a ce niveau pour calculer le state qui sera retourné
        protected override T GetState()
        {
            // Returns the last stored value even while invalid or computing; callers check
            // IsComputedStateValid themselves.
            return ComputedState;
        }

        public T ComputedState => m_ComputedState;

        public bool IsComputing => m_IsComputing;

        public bool IsComputedStateValid => m_IsComputedStateValid;

        object IComputedComponent.ComputedState => ComputedState;

        #endregion

    }
}

/*
 * Abstract base for the controls placed on pages. It holds a change-notifying Name and an Id, and
 * requires subclasses to supply JSON conversion, cloning and a deploy-readiness check. An Id is
 * either drawn from IDManager.GetNextId or supplied and passed to IDManager.Ensure.
 */
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.Manager;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Interfaces;
using System;

using Newtonsoft.Json;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls
{
    public abstract class BaseControl : DisposablePropertyChangedBase, IInstSysView, ICloneable<BaseControl>, ICloneable
    {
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
        public uint Id { get; private set; }
        /// <summary>
        /// Serialized under "__type" as the full runtime type name.
        /// </summary>
        [JsonProperty("__type")]
        public string Type => GetType().ToString();

        protected BaseControl(string name) : this((uint)IDManager.GetNextId(), name)
        {
        }
        /// <summary>
        /// Name is written to the field, so construction raises no PropertyChanged and does not
        /// mark the installation modified.
        /// </summary>
        protected BaseControl(uint id, string name)
        {
            Id = id;
            IDManager.Ensure((int)id);
            m_name = name;
        }
        public abstract ControlJson ToJson();
        public abstract BaseControl Clone();

        public abstract bool IsReadyForDeploy();

        /// <summary>
        /// The non-generic ICloneable routes to the typed Clone, so both interfaces return the same
        /// kind of copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}

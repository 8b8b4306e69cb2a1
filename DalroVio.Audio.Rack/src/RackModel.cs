/*
 * Describes a rack from its slot count alone: the name, unique id, description and sort order all
 * come from SlotsNumber, which only the constructor sets. Subclasses must supply CreateEntity and
 * may override SortingIndex and DeviceFamily.
 */
using System;
using System.ComponentModel;
using DalroVio.Audio.Common;
using DalroVio.Controls.Designer;
using DalroVio.Entities;
using DalroVio.MVVM;

namespace DalroVio.Audio.Rack
{
    public abstract class RackModel : IEntityModel, IProvideUniqueId, DalroVio.Entities.Interfaces.IRackModel
    {
        public abstract IEntity CreateEntity(Guid? id);

        public string CompatibilityId
        {
            get { return "RACK"; }
        }

        public string Manufacturer
        {
            get { return "Racks"; }
        }

        public string ManufacturerId
        {
            // Goes through the virtual DeviceFamily, so a subclass that overrides it also changes
            // this id.
            get { return DeviceFamily.ManufacturerId; }
        }

        public string Category
        {
            get { return string.Empty; }
        }

        public string Name
        {
            // The spaces before and after are part of the value; if SlotsNumber casts to 4, this
            // gives " Rack x4 ".
            get { return " Rack x" + (int)SlotsNumber + " "; }
        }

        public string UniqueId
        {
            // For the same 4 this gives "Rack4", which ShortName also returns.
            get { return "Rack" + (int)SlotsNumber; }
        }

        public string ShortName
        {
            get { return UniqueId; }
        }

        public string Description
        {
            get { return "A standard rack with " + (int)SlotsNumber + " slots"; }
        }

        public virtual int SortingIndex
        {
            get { return (int)SlotsNumber; }
        }

        public bool AreEntitiesDetailed
        {
            get { return true; }
        }

        public bool AreEntitiesDetailedFromWidget
        {
            get { return false; }
        }

        public Rows SlotsNumber
        {
            get; private set;
        }

        protected RackModel(Rows slotsNumber)
        {
            SlotsNumber = slotsNumber;
        }

        public virtual IDeviceFamily DeviceFamily
        {
            // Builds a new RackModelFamily on every read.
            get { return new RackModelFamily(); }
        }

        public bool IsCompatibleWith(string analogueModelId)
        {
            // Returns false for every id, including null.
            return false;
        }

        public int EntitiesNumber
        {
            get { return 1; }
        }
    }
}

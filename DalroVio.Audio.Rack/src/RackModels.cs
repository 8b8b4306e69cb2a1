/*
 * Defines ten rack models, Rack3Model through Rack12Model, and a rack device family. Each model
 * differs from the others only in the Rows value it hands to the RackModel base constructor. Every
 * model's CreateEntity builds a BaseRack from that model and the given id.
 */
using System;
using DalroVio.Controls.Designer;
using DalroVio.Entities;
namespace DalroVio.Audio.Rack
{
    /// <summary>
    /// The row value passed to base is fixed per class, so picking a class such as Rack3Model picks
    /// Rows.row3.
    /// </summary>
    public class Rack3Model:RackModel
    {
        public Rack3Model() : base(Rows.row3) { }
        /// <summary>
        /// Passes this model and the id, null included, straight to BaseRack, so each entity is
        /// tied to the model instance that created it.
        /// </summary>
        public override IEntity CreateEntity(Guid? id)
        {
            return new BaseRack(this, id);
        }
    }
    public class Rack4Model : RackModel
    {
        public Rack4Model() : base(Rows.row4) { }
        public override IEntity CreateEntity(Guid? id)
        {
            return new BaseRack(this, id);
        }
    }
    public class Rack5Model : RackModel
    {
        public Rack5Model() : base(Rows.row5) { }
        public override IEntity CreateEntity(Guid? id)
        {
            return new BaseRack(this, id);
        }
    }
    public class Rack6Model : RackModel
    {
        public Rack6Model() : base(Rows.row6) { }
        public override IEntity CreateEntity(Guid? id)
        {
            return new BaseRack(this, id);
        }
    }
    public class Rack7Model : RackModel
    {
        public Rack7Model() : base(Rows.row7) { }
        public override IEntity CreateEntity(Guid? id)
        {
            return new BaseRack(this, id);
        }
    }
    public class Rack8Model : RackModel
    {
        /// <summary>
        /// Same pattern as the other models, with Rows.row8 as the only change.
        /// </summary>
        public Rack8Model() : base(Rows.row8) { }
        public override IEntity CreateEntity(Guid? id)
        {
            return new BaseRack(this, id);
        }
    }
    public class Rack9Model : RackModel
    {
        public Rack9Model() : base(Rows.row9) { }
        public override IEntity CreateEntity(Guid? id)
        {
            return new BaseRack(this, id);
        }
    }
    public class Rack10Model : RackModel
    {
        public Rack10Model() : base(Rows.row10) { }
        public override IEntity CreateEntity(Guid? id)
        {
            return new BaseRack(this, id);
        }
    }
    public class Rack11Model : RackModel
    {
        public Rack11Model() : base(Rows.row11) { }
        public override IEntity CreateEntity(Guid? id)
        {
            return new BaseRack(this, id);
        }
    }
    public class Rack12Model : RackModel
    {
        public Rack12Model() : base(Rows.row12) { }
        public override IEntity CreateEntity(Guid? id)
        {
            return new BaseRack(this, id);
        }
    }

    /// <summary>
    /// Groups the rack models under one DeviceFamily.
    /// </summary>
    public class RackModelFamily : DeviceFamily
    {
        /// <summary>
        /// The braced GUID string is fixed, so every RackModelFamily instance passes the same value
        /// to DeviceFamily.
        /// </summary>
        public RackModelFamily() : base("{6DCE2648-9EAB-4961-BFF3-EB5B2407D869}")
        {
            // Set after the base constructor runs, so any Description the base sets is replaced by
            // "Rack".
            this.Description = "Rack";
        }
    }
}

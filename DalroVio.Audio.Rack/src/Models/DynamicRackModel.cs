using System;
using DalroVio.Controls.Designer;
using DalroVio.Entities;

namespace DalroVio.Audio.Rack.Models
{
    /// <summary>
    /// The one rack model the plugin offers: a rack that takes devices at any position up to
    /// BaseRack.MAX_RACK_ITEMS, drawn at the tallest rack height.
    /// </summary>
    public class DynamicRackModel : RackModel
    {
        public DynamicRackModel() : base(Rows.row12) { }

        public override IEntity CreateEntity(Guid? id)
        {
            return new BaseRack(this, id);
        }
    }
}

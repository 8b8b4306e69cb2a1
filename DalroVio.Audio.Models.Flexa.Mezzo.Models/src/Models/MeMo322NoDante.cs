/*
 * Reuses all of Mezzo322NoDante's behaviour and replaces only its three identity strings.
 */
namespace DalroVio.Audio.Models.Flexa.Mezzo.Models
{
    using DalroVio.Audio.Models.Flexa.Interfaces;
    using DalroVio.Entities;

    public class MeMo322NoDante : Mezzo322NoDante, ISupportHarmonics
    {
        public override string UniqueId { get => "DMEM322_ND"; }

        public override string Name { get => "MeMo 322"; }

        /// <summary>
        /// Returns Name, so the short name is also "MeMo 322", without the "A" suffix the no-Dante
        /// base would add.
        /// </summary>
        public override string ShortName { get => Name; }
    }
}

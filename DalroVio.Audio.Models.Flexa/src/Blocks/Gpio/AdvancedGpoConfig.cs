/*
 * Builds two int components per GPO index, a "general" and a "type". Their ids are gpo.{i}.general
 * and gpo.{i}.type, and each sends SetIntValue to the block path plus its id. The components are
 * registered on the block and also kept in two read-only lists, where position i holds GPO i.
 * Example: numberOfGpo = 8 gives 16 components. A value of zero or less gives empty lists.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Flexa.Blocks.Gpio
{
    public class AdvancedGpoConfig : BlockBase
    {
        #region Fields

        private readonly List<IntComponent> m_generals;
        private readonly List<IntComponent> m_types;

        #endregion

        #region Properties
        
        public IReadOnlyList<IntComponent> Generals { get { return m_generals; } }

        public IReadOnlyList<IntComponent> Types { get { return m_types; } }

        #endregion

        #region Constructor
        
        public AdvancedGpoConfig(string blockId, IComponentContainer parent, int numberOfGpo)
            : base(blockId, parent)
        {
            var generals = new List<IntComponent>();
            var types = new List<IntComponent>();
            // These two details instances are shared by every component that uses them, not copied
            // per component.
            var rangedStateDetails = new RangedStateDetails<int>(-1, -1, int.MaxValue);
            var typeStateDetails = new RangedStateDetails<int>(0, 0, int.MaxValue);
            for (var i = 0; i < numberOfGpo; i++)
            {
                // The id is declared inside the loop, so each lambda captures its own id rather
                // than the last one.
                var generalId = $"gpo.{i}.general";
                var tempRangedStateDetails = rangedStateDetails;
                // Index 6 is the one general entry that gets its own details (0, 0, 0). This
                // branch is reached only when numberOfGpo is at least 7.
                if (i == 6)
                    tempRangedStateDetails = new RangedStateDetails<int>(0, 0, 0);
                var general = new IntComponent(this, tempRangedStateDetails, value => InvokeCommand(new SetIntValue(value, $"{GetBlockPath()}.{generalId}")), IsNotInitializing, generalId)
                {
                    // GlobalIndex records the GPO number, so it matches the component's position
                    // in Generals.
                    GlobalIndex = i,
                };
                AddComponent(general);
                generals.Add(general);

                var typeId = $"gpo.{i}.type";
                var type = new IntComponent(this, typeStateDetails, value => InvokeCommand(new SetIntValue(value, $"{GetBlockPath()}.{typeId}")), IsNotInitializing, typeId)
                {
                    GlobalIndex = i,
                };
                AddComponent(type);
                types.Add(type);
            }
            m_generals = generals;
            m_types = types;
        }

        #endregion
    }
}

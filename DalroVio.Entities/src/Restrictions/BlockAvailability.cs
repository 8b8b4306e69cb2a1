/*
 * Works out whether a block is restricted and which default actions stay allowed. It checks every
 * rule that the root entity's model provides for the block's restriction id against that entity,
 * then writes the combined result onto the restrictable object. The two extension overloads only
 * take the provider from the root entity's model and forward to the three-argument overload, which
 * calls TryGetRestrictionInfos.
 */
using System.Collections.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Entities.Restrictions
{
    public static class BlockAvailability
    {
        public static void UpdateRestrictionInfo(this IRestricted restrictable, IEntity rootEntity)
        {
            UpdateRestrictionInfo(rootEntity, restrictable, rootEntity.Model as IProvideRestrictions);
        }

        public static void UpdateRestrictionInfo(this IEntity rootEntity, IRestricted restrictable)
        {
            UpdateRestrictionInfo(rootEntity, restrictable, rootEntity.Model as IProvideRestrictions);
        }

        public static void UpdateRestrictionInfo(IEntity? rootEntity, IRestricted restrictable, IProvideRestrictions? restrictionsProvider)
        {
            bool restricted;
            bool allowCommandSend;
            bool allowEditableSet;

            // When no rules apply (no root, no provider, no entry for the id, or an empty list),
            // only Restricted is reset to false; AllowsDefaultCommandSend and
            // AllowsVirtualStatusSet keep whatever values they had before.
            if (!TryGetRestrictionInfos(restrictable.RestrictId, rootEntity, restrictionsProvider, out restricted, out allowCommandSend, out allowEditableSet))
            {
                restrictable.Restricted = false;
                return;
            }

            restrictable.Restricted = restricted;
            restrictable.AllowsDefaultCommandSend = allowCommandSend;
            restrictable.AllowsVirtualStatusSet = allowEditableSet;
        }

        public static bool TryGetRestrictionInfos(string restrictId, IEntity? rootEntity, IProvideRestrictions? restrictionsProvider, out bool restricted, out bool allowCommandSend, out bool allowEditableSet)
        {
            // These defaults mean unrestricted with everything allowed, and they are what the out
            // values hold whenever false is returned.
            restricted = false;
            allowCommandSend = true;
            allowEditableSet = true;

            IList<Restriction>? restrictions;

            if (rootEntity == null || restrictionsProvider == null || 
                !restrictionsProvider.TryGetBlockRestrictions(restrictId, out restrictions) || restrictions.Count == 0)
            {
                return false;
            }

            foreach (Restriction restriction in restrictions)
            {
                bool failed = !restriction.VerifyRestriction(rootEntity);
                restricted |= failed;
                // Permissions narrow only by the rules that fail, whatever their order in the
                // list; passing rules never narrow them.
                if (failed)
                {
                    allowCommandSend &= restriction.AllowsDefaultCommandSend;
                    allowEditableSet &= restriction.AllowsVirtualStatusSet;
                }
            }

            return true;
        }
    }
}

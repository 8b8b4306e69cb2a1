/*
 * Carries a whole filters definition for one channel as a set-channel-parameter command; the
 * channel goes to the base class and the definition is stored once.
 */
#region Using Directives

using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using FiltersDefinition = DalroVio.Audio.Common.Filters.Enums.FiltersDefinition;

#endregion Using Directives

namespace DalroVio.Audio.Common.Commands.KDSP.Channel
{
    /// <summary>
    /// Replaces the filters definition of one channel as a whole.
    /// </summary>
    public class SetFiltersDefinition : SetChannelParameter
    {
        /// <summary>
        /// Readonly, so the definition cannot be reassigned after construction.
        /// </summary>
        private readonly FiltersDefinition m_Definition;

        public FiltersDefinition Definition { get { return m_Definition; } }

        public SetFiltersDefinition(DSPChannelIdentifier channel, FiltersDefinition definition) : base(channel)
        {
            m_Definition = definition;
        }
    }
}

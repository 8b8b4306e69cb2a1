using System.Text.RegularExpressions;
using DalroVio.Entities;
using DalroVio.Entities.Restrictions;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// A restriction met when the name of the entity's model matches the pattern (a regular
    /// expression, case-insensitive).
    /// </summary>
    public class WhenModelName : Restriction
    {
        private readonly Regex m_pattern;

        public WhenModelName(string pattern)
        {
            m_pattern = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        public override bool VerifyRestriction(IEntity entity)
        {
            var name = entity?.Model?.Name;
            return name != null && m_pattern.IsMatch(name);
        }
    }
}

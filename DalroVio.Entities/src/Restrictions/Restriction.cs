namespace DalroVio.Entities.Restrictions
{
    /// <summary>
    /// A rule a block must pass on a given entity. When it fails, the block is restricted and the
    /// two flags tell what is still allowed on it.
    /// </summary>
    public abstract class Restriction
    {
        public bool AllowsDefaultCommandSend { get; set; }

        public bool AllowsVirtualStatusSet { get; set; }

        /// <summary>
        /// True when the entity satisfies the rule.
        /// </summary>
        public abstract bool VerifyRestriction(IEntity entity);
    }
}

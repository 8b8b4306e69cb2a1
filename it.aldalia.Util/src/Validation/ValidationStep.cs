namespace it.aldalia.Util.Validation
{
    /// <summary>
    /// When the rules are checked.
    /// </summary>
    public enum ValidationStep
    {
        /// <summary>
        /// While a value is entered: the rules (ValidationAttribute) on each property.
        /// </summary>
        Online,

        /// <summary>
        /// When the whole object is done: the rules on the class and IValidatableObject.Validate.
        /// </summary>
        Post
    }
}

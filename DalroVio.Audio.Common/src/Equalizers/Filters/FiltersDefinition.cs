namespace DalroVio.Audio.Common.Equalizers.Filters
{
    using System.ComponentModel;

    /// <summary>
    /// Definition of filters.
    /// </summary> 
    /// <remarks>
    /// FILTERS_DEFINITION_UNDEFINED may only defined for blocks that do not have a filter.
    /// Using this definition with a block that have filter will generate an exception.
    /// It is therefore strongly advised to implicitly define the filter definition.
    /// </remarks>
    public enum FiltersDefinition : short
    {
        /// <summary>
        /// The undefined type of filter.
        /// </summary>
        [Description("Undefined")]
        Undefined = 0, //!< Undefined
        /// <summary>
        /// Garsalin brand.
        /// </summary>
        [Description("Garsalin")]
        Garsalin = 1, //!< Garsalin brand. The filters will be implemented as specified by Garsalin.
        /// <summary>
        /// XTA brand.
        /// </summary>
        [Description("XTA")]
        XTA = 2, //!< XTA brand. The filters will be implemented as specified by XTA Electronics Limited.
        /// <summary>
        /// Symmetric BSS.
        /// </summary>
        [Description("Symmetric BSS")]
        SymmetricBSS = 3, //!< Symmetric BSS. 
        /// <summary>
        /// Asymmetric BSS.
        /// </summary>
        [Description("Asymmetric BSS")]
        AsymmetricBSS = 4, //!< Asymmetric BSS. 
        /// <summary>
        /// Constant DBX.
        /// </summary>
        [Description("Constant DBX")]
        ConstantDBX = 5, //!< Constant DBX. 
        /// <summary>
        /// Adaptive DBX.
        /// </summary>
        [Description("Adaptive DBX")]
        AdaptiveDBX = 6, //!< Adaptive DBX. 
        /// <summary>
        /// Lake.
        /// </summary>
        [Description("Lake")]
        Lake = 7, //!< Lake. 
        /// <summary>
        /// Crown.
        /// </summary>
        [Description("Crown")]
        Crown = 8, //!< Crown.
	};
}

namespace Syncfusion.UI.Xaml.Grid.Converter
{
    using System;

    /// <summary>
    /// A ClassReferenceAttribute is a marker class that records whether a class is reviewed and included in the converter build.
    /// </summary>
    public class ClassReferenceAttribute : Attribute
    {
        bool isReviewed;

        /// <summary>
        /// Gets or sets a value indicating whether class is reviewed or not.
        /// </summary>
        /// <value><c>true</c> if yes;otherwise <c>false</c>.</value>
        public bool IsReviewed
        {
            get
            {
                return this.isReviewed;
            }

            set
            {
                // The field is written only when the value actually changes; setting the same
                // value again does nothing.
                if (this.isReviewed != value)
                {
                    this.isReviewed = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether class should be included during converter DLL build process.
        /// </summary>
        /// <value><c>true</c> if yes;otherwise <c>false</c>.</value>
        public bool ShouldInclude
        {
            get
            {
                return this.shouldInclude;
            }

            set
            {
                if (this.shouldInclude != value)
                {
                    this.shouldInclude = value;
                }
            }
        }

        /// <summary>
        /// Defaults to true, so a class marked with this attribute is included unless ShouldInclude
        /// is set to false.
        /// </summary>
        bool shouldInclude = true;
    }
}

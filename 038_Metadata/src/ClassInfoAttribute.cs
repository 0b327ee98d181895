/*
 * Defines a class-only attribute carrying a required title plus optional description and category.
 */
namespace Metadata
{
    using System;

    /// <summary>
    /// With default usage settings, a class can carry this attribute at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ClassInfoAttribute : Attribute
    {
        private string title;
        private string description;
        private string category;
        /// <summary>
        /// Title is the positional argument; Description and Category are given as named arguments
        /// where the attribute is applied.
        /// </summary>
        public ClassInfoAttribute(string title)
        {
            Title = title;
        }

        public string Title
        {
            get
            {
                var result = title;
                return result;
            }
        
            // A private setter keeps the title fixed at its constructor value.
            private set
            {
                title = value;
            }
        }

        public string Description
        {
            get
            {
                var result = description;
                return result;
            }
            set
            {
                description = value;
            }
        }
        public string Category
        {
            get
            {
                var result = category;
                return result;
            }
            set
            {
                category = value;
            }
        }
    }
}

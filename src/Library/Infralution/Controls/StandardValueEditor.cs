using System;
using System.Collections;
using System.ComponentModel;

namespace Infralution.Controls
{
    /// <summary>
    /// A list binding UITypeEditor that shows the standard values for an editable 
    /// property (those returns by the properties type converters
    /// GetStandardValues() method.   This can be used to provide a dropdown with
    /// a set of standard values using the design time editor.
    /// </summary>
    /// <remarks>
    /// This editor is a ListUITypeEditor which means that it can be used either
    /// directly with its own designer using the EditorForPropertyAttribute (as you
    /// would normall do for a UITypeEditor) or with the DropDownListDesigner which you can
    /// use to provide DropDown lists as designer actions in the design time GUI for a
    /// control.
    /// </remarks>
    public class StandardValueEditor : ListUITypeEditor
    {
        private TypeConverter typeConverter;

        #region Construction
        /// <summary>
        /// Create a new instance of the StandardValueEditor
        /// </summary>
        public StandardValueEditor()
        {
        }

        /// <summary>
        /// Create a new instance of the StandardValueEditor
        /// </summary>
        /// <param name="typeConverter">The type converter to use</param>
        public StandardValueEditor(TypeConverter typeConverter)
        {
            this.typeConverter = typeConverter;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Return the list of items to be edited
        /// </summary>
        /// <param name="context">Currency context</param>
        /// <returns>List of items</returns>
        protected override IList GetItems(ITypeDescriptorContext context)
        {
            // The converter is resolved once and cached, so later calls keep using it even if the
            // context then points at another property.
            if (typeConverter == null)
            {
                if (context != null)
                {
                    if (context.PropertyDescriptor != null)
                    {
                        typeConverter = context.PropertyDescriptor.Converter;
                    }
                }
            }

            if (typeConverter == null)
            {
                // fallback to type descriptor using the result of the Value property
                // (this will normally only be used if the EditorForPropertyAttribute is attached
                // directly to a component using the StandardValueEditor
                if (Value != null)
                {
                    // Uses the converter for the runtime type of the current value.
                    typeConverter = TypeDescriptor.GetConverter(Value);
                }
            }
            if (typeConverter == null)
            {
                // A null list means there are no items to show.
                return null;
            }
            ICollection standardValues = typeConverter.GetStandardValues(context);
            if (standardValues == null)
            {
                return null;
            }
            if (standardValues is IList)
            {
                // An IList result is returned as is, without copying.
                return standardValues as IList;
            }
            else
            {
                // GetStandardValues typically returns a StandardValuesCollection, which is an
                // ICollection but not an IList, so it is copied into an ArrayList.
                return new ArrayList(standardValues);
            }
        }

        /// <summary>
        /// Get the string to use to display the given item
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>The display string</returns>
        protected override string GetDisplayString(object item)
        {
            // Relies on typeConverter having been set by the constructor or by an earlier GetItems
            // call; nothing here resolves it.
            return typeConverter.ConvertToString(Context, item);
        }
        #endregion
    }
}

/*
 * Declares index-based edits (set, insert, replace, remove, substitute and two Move overloads)
 * plus Append, Emit and Flush. Because the interface is internal, only this assembly can implement
 * or call it.
 */
namespace Metadata
{
    internal interface IAttributeWriter
    {
        void SetAttribute(int index, object value);
        void InsertAttribute(int index, int position, string name, object value);
        void Move(int fromIndex, int toIndex, int count);
        void Remove(int index);
        void ReplaceAttribute(int index, int position, string name, object value);
        void Substitute(int fromIndex, int toIndex, int offset, string text, int length);
        void Move(int fromIndex, int toIndex);
        void Append(object value);
        void Emit(string text);
        void Flush();
    }
}

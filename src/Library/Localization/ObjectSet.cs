/*
 * A set stored as dictionary keys, each with the value true; AddMember throws on a duplicate item.
 */
using System.Collections.Generic;

namespace Localization {
    internal sealed class ObjectSet<T> : Dictionary<T, bool> {
        public ObjectSet() {  }
        internal bool ContainsMember(T item) {  return ContainsKey(item); }
        internal void AddMember(T item) {  this.Add(item, true); }
    }
}

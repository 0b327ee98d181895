/*
 * Thread-safe key-to-object store, matching keys via KeyComparers.Default, with lookup,
 * first-writer-wins insertion and overwriting writes.
 */
using System;
using System.Collections.Concurrent;

namespace Metadata
{
  public sealed class IServiceContainer
  {
    private readonly ConcurrentDictionary<object, object> _entries = new ConcurrentDictionary<object, object>(KeyComparers.Default);
    public object Lookup(object key)
    {
      // A missing key leaves value null, so Lookup returns null instead of throwing.
      object value;
      this._entries.TryGetValue(key, out value);
      object obj = value;
      return obj;
    }

    public object GetOrAdd(object key, Func<object, object> valueFactory)
    {
      // Under contention the factory may run more than once, but one stored result is returned.
      object obj = this._entries.GetOrAdd(key, valueFactory);
      return obj;
    }

    public object GetOrAdd(
      object key,
      object value)
    {
      object obj = this._entries.GetOrAdd(key, value);
      return obj;
    }

    public void Store(object key, object value)
    {
      // Unlike GetOrAdd, this replaces any existing entry.
      this._entries[key] = value;
    }
  }
}

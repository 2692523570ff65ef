// Stand-in for Microsoft Enterprise Library Caching (Microsoft.Practices.EnterpriseLibrary.Caching),
// which is not served here: only the members the program calls, over an in-memory store.
using System.Collections.Concurrent;

namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public interface ICacheManager
    {
        void Add(string key, object value);

        bool Contains(string key);

        object GetData(string key);

        void Remove(string key);

        void Flush();
    }

    public static class CacheFactory
    {
        private static readonly ICacheManager _default = new MemoryCacheManager();

        /// <summary>
        /// The default cache manager, shared by all callers.
        /// </summary>
        public static ICacheManager GetCacheManager()
        {
            return _default;
        }

        private sealed class MemoryCacheManager : ICacheManager
        {
            private readonly ConcurrentDictionary<string, object> _items = new ConcurrentDictionary<string, object>();

            public void Add(string key, object value) => _items[key] = value;

            public bool Contains(string key) => _items.ContainsKey(key);

            public object GetData(string key) => _items.TryGetValue(key, out object value) ? value : null;

            public void Remove(string key) => _items.TryRemove(key, out _);

            public void Flush() => _items.Clear();
        }
    }
}

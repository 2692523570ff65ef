/*
 * Wraps the Enterprise Library default cache manager, which is obtained once in the constructor,
 * behind string-keyed add, lookup, remove and flush calls.
 */
using System;

using Microsoft.Practices.EnterpriseLibrary.Caching;

namespace Renritia.Common
{
    /// <summary>
	/// Creates a Renritia ZAX Cache Class
	/// </summary>
	public class RenritiaCacheZAX
    {
        #region Attributes
        /// <summary>
        /// Set only in the constructor and used by every method, so each instance works against the
        /// configured default cache manager.
        /// </summary>
        private ICacheManager _objCacheManagerZAX;
        #endregion

        #region Constructor
        // <summary>
        // Creates a new instance of the Cache class
        // </summary>
        public RenritiaCacheZAX()
        {
            // Create the Cache Manager
            _objCacheManagerZAX = CacheFactory.GetCacheManager();
        }

        #endregion

        #region Public Methods
        public void InsertToCache(string key, object val)
        {
            _objCacheManagerZAX.Add(key, val);
        }

        public object GetCache(string key)
        {
            // Checks Contains before GetData, so callers get null for a missing key.
            if (_objCacheManagerZAX.Contains(key))
                return _objCacheManagerZAX.GetData(key);
            else
                return null;
        }

        public void RemoveFromCache(string key)
        {
            // Removal happens only when the key is present, so removing an unknown key does
            // nothing.
            if (_objCacheManagerZAX.Contains(key))
                _objCacheManagerZAX.Remove(key);
        }
        public void Flush()
        {
            // Removes all items from the cache, not just those added through this class.
            _objCacheManagerZAX.Flush();
        }
        #endregion
    }
}

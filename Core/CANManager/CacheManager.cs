/*
 * Hands out one lazily created shared instance over the Enterprise Library cache, storing each
 * value with its save time so GetData can treat entries older than fifteen minutes as absent.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Caching;

namespace CANManager
{
    /// <summary>
    /// Process-wide cache of text values keyed by CacheManagerKeys. Each value carries the local
    /// time it was stored. The entries are held in the Enterprise Library cache, by key name.
    /// </summary>
    public class CacheManager
    {
        private static CacheManager mInstance;
        private ICacheManager mCache;
        private static readonly object mlock = new object();

        private CacheManager()
        {
            mCache = CacheFactory.GetCacheManager();
        }

        public static CacheManager INSTANCE
        {
            get
            {
                // Double-checked lock: the outer test avoids locking once the instance is built,
                // and the inner test stops two threads that both saw null from each creating one.
                if (mInstance == null)
                {
                    lock (mlock)
                    {
                        if (mInstance == null)
                        {
                            mInstance = new CacheManager();
                        }
                    }
                }

                return mInstance;
            }
        }

        public string GetData(CacheManagerKeys key)
        {
            if (mCache.Contains(key.ToString()))
            {
                Tuple<string, DateTime> tuple = (Tuple<string, DateTime>)mCache.GetData(key.ToString());

                DateTime d = tuple.Item2;

                // Local time is used, so an entry saved 14.9 minutes ago is returned. One saved 15
                // or more minutes ago gives an empty string, the same as a missing key.
                TimeSpan diff = DateTime.Now.Subtract(d);

                //!15 minutes.
                if (diff.TotalMinutes < 15)
                {
                    return tuple.Item1;
                }
            }

            return string.Empty;
        }

        public void SetData(CacheManagerKeys key, string value)
        {
            // A blank value removes an existing entry, but with no entry it is stored as given;
            // each store restamps the time.
            if (mCache.Contains(key.ToString()))
            {
                if (string.IsNullOrWhiteSpace(value))
                    mCache.Remove(key.ToString());
                else
                    mCache.Add(key.ToString(), new Tuple<string, DateTime>(value, DateTime.Now));
            }
            else
                mCache.Add(key.ToString(), new Tuple<string, DateTime>(value, DateTime.Now));
        }
    }
}

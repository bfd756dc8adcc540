/*
 * Looks up scene objects in two levels: the outer dictionary is keyed by a guid's Type, and each
 * entry is a CacheL2 keyed by the guid's Id. Every guid-based query first resolves the inner cache
 * through GetLevel2Cache, which creates and registers an empty one for an unseen type, and then
 * forwards the Id to it. Unload runs Destroy on the stored objects of every inner cache and then
 * empties both levels, so the cache is reusable afterwards.
 */
using System;
using System.Collections.Generic;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Common;

namespace BrateLix.Scene
{
    /// <summary>
    /// 场景角色缓存,暂不支持指针方式引用
    /// </summary>
    public class SenceItemCache
    {
        /// <summary>
        /// Holds the objects of a single type, keyed by their Id.
        /// </summary>
        private class CacheL2
        {
            private readonly Dictionary<int, SenceObject> items;

            public CacheL2()
            {
                items = new Dictionary<int, SenceObject>();
            }

            public bool AddItem(SenceObject senceObject)
            {
                return true;
            }

            /// <summary>
            /// Returns true only when the id was present; for an absent id nothing changes and the
            /// result is false.
            /// </summary>
            public bool RemoveItem(int itemId)
            {
                bool removed = false;

                if (items.ContainsKey(itemId))
                {
                    removed = true;
                    items.Remove(itemId);
                }

                return removed;
            }

            public bool ContainsItem(int itemId)
            {
                return items.ContainsKey(itemId);
            }

            public bool TryGetItem(int itemId, out SenceObject senceObject)
            {
                return items.TryGetValue(itemId, out senceObject);
            }

            /// <summary>
            /// The loop only gathers each object's Destroy into one multicast delegate, so no
            /// Destroy runs while the dictionary is being enumerated. On an empty cache the
            /// delegate stays null, hence the check. The delegates run in the order they were
            /// combined; if one throws, the later ones do not run and Clear is not reached.
            /// </summary>
            public void Unload()
            {
                DelegateEvent DestroyItemsEvent = null;

                foreach (KeyValuePair<int, SenceObject> pair in items)
                {
                    DestroyItemsEvent += pair.Value.Destroy;
                }

                if (DestroyItemsEvent != null)
                    DestroyItemsEvent();

                items.Clear();
            }
        }

        private readonly Dictionary<int, CacheL2> caches;

        public SenceItemCache()
        {
            caches = new Dictionary<int, CacheL2>();
        }

        public bool AddItem(SenceObject senceObject)
        {
            return false;
        }

        public bool RemoveItem(ObjectGuid guid)
        {
            // Because GetLevel2Cache creates a missing inner cache, even a remove for an unknown
            // type leaves an empty entry for that type behind.
            CacheL2 cacheL2 = GetLevel2Cache(guid.Type);

            return cacheL2.RemoveItem(guid.Id);
        }

        public bool ContainsItem(ObjectGuid guid)
        {
            CacheL2 cacheL2 = GetLevel2Cache(guid.Type);

            return cacheL2.ContainsItem(guid.Id);
        }

        public bool TryGetItem(ObjectGuid guid, out SenceObject senceObject)
        {
            CacheL2 cacheL2 = GetLevel2Cache(guid.Type);

            return cacheL2.TryGetItem(guid.Id, out senceObject);
        }

        /// <summary>
        /// Each inner cache destroys its own objects before the outer dictionary drops the emptied
        /// inner caches.
        /// </summary>
        public void Unload()
        {
            foreach (var pair in caches)
            {
                pair.Value.Unload();
            }

            caches.Clear();
        }

        /// <summary>
        /// Returns the inner cache for the type, creating and storing an empty one on first use, so
        /// the result is never null.
        /// </summary>
        private CacheL2 GetLevel2Cache(int itemType)
        {
            CacheL2 cacheL2;

            if (caches.TryGetValue(itemType, out cacheL2))
            {
                return cacheL2;
            }

            if (!caches.TryGetValue(itemType, out cacheL2))
            {
                cacheL2 = new CacheL2();
                caches.Add(itemType, cacheL2);
            }

            return cacheL2;
        }
    }
}

using System;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    ///     Static class that is used internally for instantiating all prefabs so that it
    ///     can automatically use custom instantiation methods set by any third party
    ///     integration. To assign a custom instantiation method, assign
    ///     a function to <see cref="InstantiateDelegates"/> using
    ///     <see cref="InstantiateDelegate"/>. To assign a custom destruction method,
    ///     assign a function to <see cref="DestroyDelegates"/> using
    ///     <see cref="DestroyDelegate"/>.
    /// </summary>
    public static class InstanceHandler
    {
        public delegate GameObject InstantiateDelegate(GameObject prefab, Vector3 pos, Quaternion rot);

        public delegate void DestroyDelegate(GameObject instance);

        public static InstantiateDelegate InstantiateDelegates;

        public static DestroyDelegate DestroyDelegates;

        internal static GameObject InstantiatePrefab(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            // When a custom method is set, it alone creates the object; Unity's Instantiate is
            // skipped.
            if (InstantiateDelegates != null)
            {
                // With several methods combined into one delegate, only the last one's return
                // value is used.
                return InstantiateDelegates(prefab, pos, rot);
            }

            return UnityEngine.Object.Instantiate(prefab, pos, rot);
        }

        internal static void DestroyInstance(GameObject instance)
        {
            // A custom destroy method fully replaces Unity's Destroy, so it must remove or recycle
            // the object itself.
            if (DestroyDelegates != null)
            {
                DestroyDelegates(instance);
            }
            else
            {
                UnityEngine.Object.Destroy(instance);
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace ExtensityMethodLibrary
{
    /// <summary>
    /// Helpers for play mode and for the editor tools that run outside it.
    /// </summary>
    public static class ExtensityMethod
    {
        /// <summary>
        /// Destroys at the end of the frame in play mode; the editor tools need it gone at once.
        /// </summary>
        public static void DestroyObject(GameObject target)
        {
            if (Application.isPlaying)
            {
                Object.Destroy(target);
            }
            else
            {
                Object.DestroyImmediate(target);
            }
        }

        /// <summary>
        /// Drops the entries whose object has been destroyed.
        /// </summary>
        public static void ClearNullItem<T>(ref List<T> list) where T : Object
        {
            list.RemoveAll(item => item == null);
        }
    }

    namespace ExtensityMethodLibraryNameSpace
    {
        public static class TransformExtensity
        {
            /// <summary>
            /// Finds a descendant by a path such as "Chassis/ContainerPosition".
            /// </summary>
            public static Transform FindChild(this Transform transform, string path)
            {
                return transform.Find(path);
            }
        }
    }
}

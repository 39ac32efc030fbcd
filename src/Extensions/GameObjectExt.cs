using System;
using UnityEngine;

namespace Extensions
{
    public static class GameObjectExt
    {
        /// <summary>
        /// Returns true, if the component is a prefab
        /// </summary>
        
        public static bool IsPrefab(Component component)
        {
            // Gives t at least one sibling when the reparenting succeeds, so moving t to the end
            // yields a nonzero index.
            GameObject root = new GameObject();
            Transform t = component.transform;
            try
            {
                root.transform.parent = t.parent;
                int original = t.GetSiblingIndex();
                // sibling index of int.MaxValue says its a prefab
                t.SetSiblingIndex(Int32.MaxValue);
                if (t.GetSiblingIndex() == 0)
                {
                    return true;
                }
                t.SetSiblingIndex(original);
                return false;
            }
            finally
            {
                // Runs on every return path, so the helper object never outlives the check.
                GameObject.DestroyImmediate(root);
            }
            
        }
    }
}

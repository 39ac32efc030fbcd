/*
 * Keeps a serialized list that pairs Unity objects with random integer ids, so each object maps to
 * one id. GetObjectID first prunes entries whose object is gone. It then returns the object's
 * existing id, or draws a random id not yet in the list and stores it. The instance comes from
 * InitSingleton on first access and is initialized once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utilities.GOID
{
    public class UniqueGOIDManager : MonoSingleton
    {
        private static UniqueGOIDManager m_Instance = null;
        
        public static UniqueGOIDManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // If InitSingleton returns null, the error is logged, null is returned and
                    // m_Instance stays null, so the next access tries again.
                    m_Instance = (UniqueGOIDManager)InitSingleton(typeof(UniqueGOIDManager));
                    if (m_Instance == null)
                    {
                        Debug.LogError("Problem during the creation of " + typeof(UniqueGOIDManager));
                    }
                    else
                    {
                        m_Instance.Init();
                    }
                }

                return m_Instance;
            }
        }

        [SerializeField]
        private List<IDContainder> idIDContainderList = new List<IDContainder>();
        /// <summary>
        /// One generator shared by all instances.
        /// </summary>
        private static System.Random rnd = new System.Random();

        [Serializable]
        private class IDContainder
        {
            public int ID;
            public UnityEngine.Object Object;
        }

        /// <summary>
        /// Example: if the list holds {7: A} and A is requested, 7 is returned. If a later entry
        /// also holds id 7, A's entry is removed and A gets a fresh random id, leaving 7 to the
        /// later entry.
        /// </summary>
        public int GetObjectID(UnityEngine.Object obj)
        {
            int id = -1;
            int index = -1;

            for (int i = idIDContainderList.Count - 1; i >= 0; i--)
            {               
                var el = idIDContainderList[i];
                UnityEngine.Object o = el.Object;

                // Unity's overloaded == also treats destroyed objects as null. Removing from the
                // end keeps the indices of entries not yet visited valid.
                if (o == null || o.Equals(null))
                    idIDContainderList.RemoveAt(i);                                             
            }
                        
            for (int i = 0; i < idIDContainderList.Count; i++)
            {
                var el = idIDContainderList[i];                                

                if (el.Object == obj)
                {
                    id = el.ID;
                    index = i;
                    break;
                }
            }

            if (index != -1)
            {                
                int lastIndex = idIDContainderList.FindLastIndex(el => el.ID == id);

                if (index != lastIndex)
                {
                    idIDContainderList.RemoveAt(index);
                    id = -1;                    
                    Debug.Log(string.Format("duplicate found for obj {0}", obj));                    
                }
            }

            if (id != -1)
                return id;
            
            // Next's upper bound is exclusive, so ids range from 0 to int.MaxValue - 2. The method
            // never produces -1, which stays free as the "no id" marker.
            id = rnd.Next(0, int.MaxValue - 1);

            // Redraws until the id is unused among the remaining entries.
            while (idIDContainderList.FindIndex(el => el.ID == id) != -1)            
                id = rnd.Next(0, int.MaxValue - 1);
            
            var newEl = new IDContainder()
            {
                ID = id,
                Object = obj
            };
                        
            idIDContainderList.Add(newEl);

            Debug.Log(string.Format("new id {0} for obj {1}", id, obj));

            return id;
        }

        public static GOID CreateID(GameObject go)
        {
            return new GOID(go);
        }
    }
}

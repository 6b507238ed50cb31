/*
 * Keeps reusable copies of each prefab in objectPrefabs so that spawning does not create new
 * objects each time. Start builds one list per prefab, filled in advance with inactive copies.
 * GetObjectForType activates and hands out a stored copy by prefab name, and PoolObject
 * deactivates a copy and stores it again. Both directions match by name, which is why every copy
 * is renamed to its prefab's name, and both need Start to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValleLix
{
    public class ObjectPool : MonoBehaviour
    {

        #region Type object
        public const string Type_Stone = "Stone";
        public const string Type_StoneColumn = "StoneColumn";
        public const string Type_BarGroup = "BarGroup";
        public const string Type_FloatStone = "FloatStone";
        public const string Type_Chain = "Chain";
        public const string Type_Diamond = "Diamond";
        public const string Type_SuperPower = "SuperPower";
        public const string Type_SlowPower = "SlowPower";
        public const string Type_GlassesPower = "GlassesPower";
        public const string Type_MagnetPower = "MagnetPower";
        public const string Type_CoinPower = "CoinPower";
        public const string Type_SuperEfx = "SuperEfx";
        public const string Type_SuctionArea = "SuctionArea";
        public const string Type_SlowEfx = "SlowEfx";
        public const string Type_GlassesLine = "GlassesLine";
        public const string Type_CoinPowerEfx = "CoinPowerEfx";
        public const string Type_LongSheet = "LongSheet";
        public const string Type_ShortSheet = "ShortSheet";
        public const string Type_Gear = "Gear";
        public const string Type_Boss = "Boss";
        public const string Type_SheetEfx = "SheetEfx";
        #endregion

        public static ObjectPool Instance { get; private set; }

        /// <summary>
        /// One list per entry of objectPrefabs, at the same index.
        /// </summary>
        [SerializeField]
        private List<GameObject>[] pooledObjects; // Store what we have on our "bench"
        protected GameObject containerObject;

        public GameObject[] objectPrefabs;
        /// <summary>
        /// Number of copies to create in advance for each prefab, by index; prefabs beyond the end
        /// of this array get defaultBufferAmount.
        /// </summary>
        [SerializeField]
        private int[] amountToBuffer = new int[0];
        public int defaultBufferAmount = 3;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                // A newer pool destroys the older pool's GameObject immediately and takes over the
                // static Instance.
                DestroyImmediate(Instance.gameObject);
                Instance = this;
            }
        }

        void Start()
        {
            // Every inactive copy is parented under this new root object.
            containerObject = new GameObject("ObjectPool");
            pooledObjects = new List<GameObject>[objectPrefabs.Length];
            int i = 0;

            foreach (GameObject objectPrefab in objectPrefabs)
            {
                pooledObjects[i] = new List<GameObject>();

                int bufferAmount;
                if (i < amountToBuffer.Length)
                {
                    bufferAmount = amountToBuffer[i];
                }
                else
                {
                    bufferAmount = defaultBufferAmount;
                }

                for (int n = 0; n < bufferAmount; n++)
                {
                    GameObject newObj = Instantiate(objectPrefab);
                    // Instantiate adds "(Clone)" to the name; restoring the prefab's name lets
                    // PoolObject and GetObjectForType match the copy.
                    newObj.name = objectPrefab.name;
                    PoolObject(newObj);
                }
                i++;
            }
        }

        public GameObject GetObjectForType(string objectType, bool onlyPooled)
        {
            // Linear search in which the first prefab with a matching name wins.
            for (int i = 0; i < objectPrefabs.Length; i++)
            {
                GameObject prefab = objectPrefabs[i];
                if (prefab.name == objectType)
                {
                    if (pooledObjects[i].Count > 0)
                    {
                        // Hands out the first stored copy and removes it from the list.
                        GameObject pooledObject = pooledObjects[i][0];
                        pooledObjects[i].RemoveAt(0);
                        pooledObject.SetActive(true);
                        return pooledObject;
                    }
                    else if (!onlyPooled)
                    {
                        // A fresh instance is created only when onlyPooled is false.
                        return Instantiate(objectPrefabs[i]);
                    }

                    break;
                }
            }
            // Returns null when no prefab has this name, or when that prefab's list is empty and
            // onlyPooled is true; every caller in these files passes true.
            return null;
        }

        /// <summary>
        /// Returns obj to its prefab's list; an object whose name matches no prefab is left as it
        /// is.
        /// </summary>
        public void PoolObject(GameObject obj)
        {
            for (int i = 0; i < objectPrefabs.Length; i++)
            {
                if (objectPrefabs[i].name == obj.name)
                {
                    obj.SetActive(false);
                    // Reparenting detaches the copy from any former parent, such as a sheet a
                    // chain was attached to, so it no longer moves with that parent.
                    obj.transform.parent = containerObject.transform;
                    obj.transform.position = containerObject.transform.position;
                    pooledObjects[i].Add(obj);
                    return;
                }
            }
        }
    }
}

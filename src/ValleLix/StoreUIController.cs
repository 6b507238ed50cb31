/*
 * Holds a coin-pack prefab and a product list transform for a store screen; its Start method is
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace ValleLix
{
    public class StoreUIController : MonoBehaviour
    {
        public GameObject coinPackPrefab;
        public Transform productList;

        // Use this for initialization
        void Start()
        {
        }
    }
}

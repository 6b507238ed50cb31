/*
 * Keeps one persistent coin balance. The first instance survives scene loads, and any later copy
 * destroys itself. Start loads the saved total, or initialCoins when none is saved. Each add or
 * remove writes the new total to PlayerPrefs under the same key, then raises CoinsUpdated with it.
 */
using System;
using UnityEngine;

namespace DranoVel
{
	public class CoinManager : MonoBehaviour 
	{
        /// <summary>
        /// Starts with an empty delegate, so raising it with no subscribers does not throw.
        /// </summary>
        public static event Action<int> CoinsUpdated = delegate { };

        public static CoinManager Instance;

		[SerializeField]
		private int initialCoins;
		[SerializeField]
		private int currentCoins;

        const string PPK_COINS = "TotalCoins";

        public int Coins
        {
            get
            {
                return currentCoins;
            }
            private set
            {
                currentCoins = value;
            }
        }

        void Awake()
		{
			if(Instance)
			{
				DestroyImmediate(gameObject);
			}
			else
			{
				Instance = this;
				DontDestroyOnLoad(gameObject);
			}
		}

		void Start()
		{
			// load saved coins
			Reset();
		}

		// reset to saved coins
		public void Reset() { Coins = PlayerPrefs.GetInt(PPK_COINS, initialCoins); CoinsUpdated(Coins); }

		// add coin amount and save
		public void AddCoins(int amount)
		{
			Coins += amount;
			PlayerPrefs.SetInt(PPK_COINS, Coins);
			CoinsUpdated(Coins);
		}

		// remove coin amount and save
		public void RemoveCoins(int amount)
		{
			Coins -= amount;
			PlayerPrefs.SetInt(PPK_COINS, Coins);
			CoinsUpdated(Coins);
		}
	}
}

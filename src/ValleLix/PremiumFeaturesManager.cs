/*
 * Keeps a single persistent holder for the premium-features switch; any later copy destroys its
 * own object in Awake, so the first one created survives scene loads.
 */
using UnityEngine;

namespace ValleLix
{
    public class PremiumFeaturesManager : MonoBehaviour
    {

        public static PremiumFeaturesManager Instance { get; private set; }

        [Header("Check to enable premium features (require EasyMobile plugin)")]
        public bool enablePremiumFeatures = true;

        void Awake()
        {
            // Create the singleton
            if (Instance)
                Destroy(gameObject);
            else
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }
    }
}

/*
 * Base for collectable power-ups, giving subclasses an active duration in seconds and a list of
 * items.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValleLix
{
    public class PowerUpController : CollectUnitController
    {

	[Header("Time PowerUp is operated")]
	[Tooltip("seconds")]
	[SerializeField] protected float Duration;

	protected List<GameObject> itemList = new List<GameObject>();


    }
}

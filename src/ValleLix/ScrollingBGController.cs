/*
 * Scrolls a background layer for parallax and recycles its ground pieces. Each frame the layer
 * shifts by the camera's x movement times paralaxSpeed. When the player passes the head piece, the
 * tail piece jumps 10 units ahead of it and the two indices swap roles.
 */
using UnityEngine;

namespace ValleLix
{
	public class ScrollingBGController : MonoBehaviour
	{
		[SerializeField] private float paralaxSpeed;
		private Transform[] groundTrans;
		private PlayerController playerController;
		/// <summary>
		/// Only indices 0 and 1 are ever used, so recycling moves just the first two children.
		/// </summary>
		private int head, tail;
		private float lastCameraX;

		// Use this for initialization
		void Start()
		{
			playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
			head = 1;
			tail = 0;
			lastCameraX = Camera.main.transform.position.x;


			groundTrans = new Transform[transform.childCount];
			for (int i = 0; i < transform.childCount; i++)
			{
				groundTrans[i] = (transform.GetChild(i).GetComponent<Transform>());
			}
		}
		private void Update()
		{
			var deltaX = Camera.main.transform.position.x - lastCameraX;
			this.transform.position += Vector3.right * (deltaX * paralaxSpeed);
			lastCameraX = Camera.main.transform.position.x;
			if (playerController.transform.position.x >= groundTrans[head].position.x)
			{
				int tmp = head;
				head = tail;
				groundTrans[tail].position = new Vector3(groundTrans[head].position.x + 10, groundTrans[tail].position.y, 0);
				tail = tmp;
			}
		}
	}
}

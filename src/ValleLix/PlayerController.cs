/*
 * Drives the player: it bounces between two heights, drifts sideways, and on a tap dashes to the
 * next x position in MileStoneList, whose front entry is removed when the dash ends. Each frame
 * Update chooses between bouncing and dashing, while coroutines squash and stretch the scale
 * alongside. In Endless mode, super mode chains several dashes by counting down StepDash; in Gate
 * or Timing mode it moves to the first TargetList transform instead. Hitting an obstacle outside
 * super mode raises PlayerDied, and from then on the player only sinks. Play starts 0.2 seconds
 * after the game state becomes Playing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DranoVel;

namespace ValleLix
{
	public class PlayerController : MonoBehaviour
	{
		[Header("Reference Objects")]
		[SerializeField] protected TrailRenderer trail;

		public bool IsDie { get; private set; }

		public static event Action PlayerDied;

		private float force;
		private Vector3 targetPoint;

		/// <summary>
		/// Lower bound for force while rising; the update in BounceFall never takes it to or below
		/// this value.
		/// </summary>
		private float forceLimit = 0.6f;
		private const float posYBounce = 0.1f;
		private const float posYFall = 4.5f;
		private const float scaleYLimit = 1.2f;
		private const float scaleXLimit = 1f;

		private bool isPlay;

		/// <summary>
		/// +1 while rising and -1 while falling; it scales the vertical move and sets the sign of
		/// each force change.
		/// </summary>
		private int dir = -1;
		private const float elasticity = 0.65f;
		/// <summary>
		/// Seconds since the last accepted tap; a tap starts a dash only once this exceeds
		/// timeCooldown.
		/// </summary>
		private float timeTap;
		/// <summary>
		/// True while the jump squash is active, so each turn in BounceFall starts its coroutine
		/// once rather than every frame.
		/// </summary>
		private bool isJump;

		public float LimitLeft { get; set; }
		public bool IsDash { get; set; }
		public bool IsSuper { get; set; } = false;
		public bool IsGlasses { get; set; }
		public bool IsMagnet { get; set; }
		public int StepDash { get; set; }
		public int MultiCoin { get; set; }
		public List<Transform> TargetList { get; set; }
		/// <summary>
		/// X positions of upcoming dash stops; dashes read index 0 and remove it when they reach
		/// it, so an entry must exist when a dash starts.
		/// </summary>
		public List<float> MileStoneList { get; set; }


		private Animator animator;

		[SerializeField] private float speedVer;
		[SerializeField] private float speedHor;
		[SerializeField] private float speedDash;
		[SerializeField] private float timeCooldown = 0.15f;
		private Coroutine dashCoroutine;

		private void OnEnable()
		{
			GameManager.GameStateChanged += OnGameStateChanged;
			CharacterScroller.ChangeCharacter += ChangeCharAction;
		}

		private void OnDisable()
		{
			GameManager.GameStateChanged -= OnGameStateChanged;
			CharacterScroller.ChangeCharacter -= ChangeCharAction;
		}
		private void Awake()
		{
			MileStoneList = new List<float>();
		}
		void Start()
		{
			animator = GetComponent<Animator>();

			isPlay = IsSuper = IsDash = false;
			isJump = true;

			StartCoroutine(FallAnimation());
			MultiCoin = 1;
			TargetList = new List<Transform>();
			// Runs after animator is fetched, which ChangeCharAction uses.
			ChangeCharAction();
		}

		IEnumerator PlayGame()
		{
			yield return new WaitForSeconds(0.2f);
			isPlay = true;
		}
		private void Update()
		{
			if (!IsDie)
			{
				// Bounce while not dashing. In Endless mode with IsSuper set, the dash branch runs
				// even when IsDash is false; in other modes IsSuper does not matter here.
				if (IsDash == false && ((GameManager.gameMode == (int)Mode.Endless && IsSuper == false) || (GameManager.gameMode != (int)Mode.Endless)))
				{
					timeTap += Time.deltaTime;
					if (isPlay)
					{
						MoveHor(speedHor);
						if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
						{
							if (timeTap > timeCooldown)
							{
								dir = -1;
								force = 1.0f;
								timeTap = 0;
								IsDash = true;

								targetPoint = new Vector3(MileStoneList[0], transform.position.y);
								dashCoroutine = StartCoroutine(DashAnimation());
							}
						}
					}
					BounceFall();
				}
				else
				{
					Dash(speedDash);
				}
			}
			else
			{
				// After death the player sinks at 3.5 units per second, in any mode.
				transform.Translate(Vector3.down * Time.deltaTime * 3.5f);
			}
		}
		/// <summary>
		/// Near the floor (y ≤ 0.1) the player turns upward with force 3.5, and at y ≥ 4.5 it turns
		/// down with force 1. Each frame force changes by 3·deltaTime against dir, so rising slows
		/// while falling speeds up without limit. At 60 fps the step is 0.05, so rising from 3.5
		/// the force stops just above 0.6 after about 57 frames, unless the top is reached first.
		/// </summary>
		private void BounceFall()
		{
			if (transform.position.y <= posYBounce)
			{
				dir = 1;
				force = 3.5f;
				if (isJump == false)
				{
					StartCoroutine(JumpAnimation());
				}
			}
			if (transform.position.y >= posYFall)
			{
				dir = -1;
				force = 1.0f;
				if (isJump == true)
				{
					StartCoroutine(FallAnimation());
				}
			}
			transform.Translate(Vector3.up * dir * Time.deltaTime * speedVer * force);
			if (force + Time.deltaTime * 3 * -dir > forceLimit)
			{
				force = force + Time.deltaTime * 3 * -dir;
			}
		}
		/// <summary>
		/// Endless moves right at a constant rate. Gate and Timing ease toward x = -2 at a rate of
		/// 1.4 per second, but only while x is at or past LimitLeft.
		/// </summary>
		private void MoveHor(float _speedHor)
		{
			switch (GameManager.gameMode)
			{
				case (int)Mode.Endless:
					transform.Translate(Vector3.right * Time.deltaTime * _speedHor);
					break;
				case (int)Mode.Gate:
				case (int)Mode.Timing:
					if (transform.position.x >= LimitLeft)
						transform.position = Vector3.Lerp(transform.position, new Vector3(-2.0f, transform.position.y), Time.deltaTime * 1.4f);
					break;
			}
		}
		private void Dash(float _speedDash)
		{
			if (!IsSuper)
			{
				NormalDash(speedDash);
			}
			else
			{
				SuperDash(speedDash);
			}

		}
		/// <summary>
		/// Moves toward targetPoint until x reaches it. It then scores a point, makes that x the
		/// new LimitLeft, drops the milestone and clears IsDash, which also ends the loop in
		/// DashAnimation.
		/// </summary>
		private void NormalDash(float _speedDash)
		{
			if (this.transform.position.x < targetPoint.x)
			{
				this.transform.position = Vector3.MoveTowards(this.transform.position, targetPoint, _speedDash * Time.deltaTime);

			}
			else
			{
				ScoreManager.Instance.AddScore(1);
				SoundManager.Instance.PlaySound(SoundManager.Instance.dash);
				LimitLeft = targetPoint.x;
				MileStoneList.RemoveAt(0);
				isJump = IsDash = false;
			}
		}


		/// <summary>
		/// In Endless mode each milestone reached scores a point. While StepDash remains, the dash
		/// chains straight to the next milestone, which must exist; otherwise super mode ends. For
		/// example, StepDash 2 scores three milestones before normal play resumes. In Gate and
		/// Timing modes IsDash clears on arrival or when TargetList is empty, but IsSuper clears
		/// only through the Target trigger.
		/// </summary>
		private void SuperDash(float _speedDash)
		{
			switch (GameManager.gameMode)
			{
				case (int)Mode.Endless:
					if (this.transform.position.x < targetPoint.x)
					{
						this.transform.position = Vector3.MoveTowards(this.transform.position, targetPoint, _speedDash * Time.deltaTime);

					}
					else
					{
						ScoreManager.Instance.AddScore(1);
						if (StepDash > 0)
						{
							SoundManager.Instance.PlaySound(SoundManager.Instance.dash);
							StepDash--;
							IsDash = true;
							MileStoneList.RemoveAt(0);
							targetPoint = new Vector3(MileStoneList[0], this.transform.position.y);

						}
						else
						{
							IsDash = IsSuper = isJump = false;
							MileStoneList.RemoveAt(0);
						}

					}
					break;
				case (int)Mode.Gate:
				case (int)Mode.Timing:
					if (TargetList.Count > 0 && transform.position != TargetList[0].position)
						transform.position = Vector3.MoveTowards(transform.position, TargetList[0].position, _speedDash * Time.deltaTime);
					else
						IsDash = false;
					break;
			}
		}

		private void OnGameStateChanged(GameState newState, GameState oldState)
		{
			if (newState == GameState.Playing)
			{
				StartCoroutine(PlayGame());
			}
		}

		public void Die()
		{
			IsDie = true;
			if (PlayerDied != null)
				PlayerDied();
		}
		/// <summary>
		/// All triggers are ignored after death. Obstacles kill only outside super mode. Diamonds
		/// add MultiCoin coins and return to the pool. Target ends the dash and counts StepDash
		/// down, ending super mode at zero.
		/// </summary>
		private void OnTriggerEnter2D(Collider2D other)
		{
			if (!IsDie)
			{
				switch (other.tag)
				{
					case "Obstacle":
						if (IsSuper == false)
						{
							// Stops the dash squash so it does not run alongside the death
							// stretch.
							if(dashCoroutine != null)
								StopCoroutine(dashCoroutine);
							StartCoroutine(DieAni());
							Die();
						}
						break;
					case "Diamond":
						{
							SoundManager.Instance.PlaySound(SoundManager.Instance.coin);
							CoinManager.Instance.AddCoins(MultiCoin);
							ObjectPool.Instance.PoolObject(other.gameObject);
							break;
						}
					case "Target":
						{
							SoundManager.Instance.PlaySound(SoundManager.Instance.collide);
							IsDash = false;
							if (StepDash > 0) StepDash--;
							if (StepDash == 0) IsSuper = false;
							break;
						}
				}
			}

		}

		/// <summary>
		/// Stretches tall and narrow at 0.65 per second until the y scale reaches 1.2, quitting
		/// early if a jump starts or the player dies.
		/// </summary>
		IEnumerator FallAnimation(float seconds = 0)
		{
			yield return new WaitForSeconds(seconds);
			isJump = false;
			while (transform.localScale.y < scaleYLimit)
			{
				if (isJump == true || IsDie) yield break;
				float constant = elasticity * Time.deltaTime;
				transform.localScale = new Vector3(transform.localScale.x - constant, transform.localScale.y + constant, 1.0f);
				yield return null;
			}
		}
		/// <summary>
		/// The same stretch as FallAnimation but with no early exit, so it completes after death.
		/// </summary>
		IEnumerator DieAni(float seconds = 0.05f)
		{
			yield return new WaitForSeconds(seconds);
			isJump = false;
			while (transform.localScale.y < scaleYLimit)
			{
				float constant = elasticity * Time.deltaTime;
				transform.localScale = new Vector3(transform.localScale.x - constant, transform.localScale.y + constant, 1.0f);
				yield return null;
			}
		}

		/// <summary>
		/// The opposite squash, widening until the x scale reaches 1; it stops if a fall starts or
		/// on death.
		/// </summary>
		IEnumerator JumpAnimation()
		{
			isJump = true;
			while (transform.localScale.x < scaleXLimit)
			{
				if (isJump == false || IsDie) yield break;
				float constant = elasticity * Time.deltaTime;
				transform.localScale = new Vector3(transform.localScale.x + constant, transform.localScale.y - constant, 1.0f);
				yield return null;
			}

		}
		/// <summary>
		/// Resets the scale to 1 and widens quickly, at 15 per second up to an x scale of 1.2, for
		/// as long as the dash lasts, then starts a fall stretch after 0.05 seconds.
		/// </summary>
		IEnumerator DashAnimation()
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
			while (IsDash)
			{
				if (IsDie) yield break;
				if (transform.localScale.x < scaleYLimit)
				{
					float constant = 15.0f * Time.deltaTime;
					transform.localScale = new Vector3(transform.localScale.x + constant, transform.localScale.y - constant, 1.0f);
				}
				yield return null;
			}
			StartCoroutine(FallAnimation(0.05f));

		}

		/// <summary>
		/// Colors the trail from the current character's trailColor, fading from opaque to
		/// transparent, then plays the animator state named "Character" plus the index.
		/// CurrentCharacterIndex is read as one-based when indexing characters.
		/// </summary>
		private void ChangeCharAction()
		{
			var idChar = CharacterManager.Instance.characters[CharacterManager.Instance.CurrentCharacterIndex - 1].GetComponent<Character>();
			var startC = idChar.trailColor;
			startC.a = 1;
			var endC = idChar.trailColor;
			endC.a = 0;
			trail.startColor = startC;
			trail.endColor = endC;

			if (CharacterManager.Instance.CurrentCharacterIndex > 0)
			{
				animator.Play("Character" + CharacterManager.Instance.CurrentCharacterIndex);
			}
		}


	}
}

/*
 * Runs the stacking game: each tap stops the sliding block, trims it to its overlap with the block
 * below or snaps it on a near-perfect hit, then spawns the next block one step higher on the other
 * axis. Observer events start, revive and gate rounds, and IsDead blocks taps between them.
 * m_Count numbers the current block and drives axis, colour and score.
 */
using Game;
using Observer;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
	[SerializeField]
	protected GameObject m_StackCube;
	[SerializeField]
	protected StackCube m_PrevCube;
	[SerializeField]
	protected Camera m_Camera;
	[SerializeField]
	protected SpriteRenderer m_Background;
	[SerializeField]
	protected LineEffect m_StackPerfectEffect;
	[SerializeField]
	protected EffectActive m_StackComboEffect;
	[SerializeField]
	protected Team m_Team;
	[SerializeField]
	protected AudioSource m_AudioSource;
	[SerializeField]
	protected bool m_Mute;
	[SerializeField]
	protected EffectActive m_ReviveEffect;

	protected Color m_ColorFrom;
	protected Color m_ColorTo;
	[SerializeField]
	protected float m_RangeDistance = 1.5f;

	protected const float MaxSpeed = 4f;
	protected const float MinSpeed = 2f;


	[SerializeField]
	protected float m_ScaleY = 0.2f;
	protected int m_CountPerfect;

	protected bool m_Started;
	protected StackCube m_CurrentCube;
	protected float m_Count;

	[SerializeField]
	protected int m_StepColor = 7;

	[SerializeField]
	protected float m_TimeMoveCamera = 2f;
	/// <summary>
	/// A tap within this distance of the block below, along the slide axis, counts as perfect.
	/// </summary>
	protected float m_PerfectStackSensibility = 0.07f;
	protected int m_CountPerfectToResize = 7;
	protected float m_AmountResizeWhenPerfect = 0.1f;
	protected float m_Speed = MinSpeed;
	protected float m_OffsetCameraY = 14.4f;
	/// <summary>
	/// Start overwrites this with the camera's first orthographic size, which each round zooms back
	/// to.
	/// </summary>
	protected float m_OffsetSizeCam = 1.6f;
	protected bool m_HasInternet = true;
	protected ScoreInfo m_Score = new ScoreInfo();

	public bool IsDead { get; set; }

	/// <summary>
	/// Index 0 is the base block, kept across rounds; StartGame destroys the rest.
	/// </summary>
	protected List<StackCube> m_StackList = new List<StackCube>();
	protected float m_PosCamY;

	public virtual void Start()
	{
		Debug.Log("Player start");
		m_HasInternet = true;
		m_Score.team = m_Team;
		m_Score.sender = this;
		m_OffsetSizeCam = m_Camera.orthographicSize;
		m_Camera.DOOrthoSize(4f, 0.4f);
		IsDead = true;
		m_ColorFrom = Utils.GetRandomColor();
		m_ColorTo = Utils.GetRandomColor();
		m_PosCamY = Camera.main.transform.position.y;
		m_PrevCube.Color = m_ColorFrom;
		this.RegisterListener(EventID.StartGame, StartGame);
		this.RegisterListener(EventID.ReviveGame, ReviveGame);
		this.RegisterListener(EventID.HasInternet, HasConnect);
		m_StackList.Add(m_PrevCube);
	}

	private void HasConnect(object obj)
	{
		// The event payload must be a boxed bool; any other type throws InvalidCastException.
		m_HasInternet = (bool)obj;
	}

	private void StartGame(object obj)
	{
		m_Started = true;
		m_HasInternet = true;
		m_Camera.DOKill();
		m_Camera.DOOrthoSize(m_OffsetSizeCam, 0.5f);
		// DOSize moves m_PrevCube up the stack, so it is reset to the base at index 0 before the
		// rest are destroyed.
		m_PrevCube = m_StackList[0];
		int count = m_StackList.Count;
		for (int i = 1; i < count; i++)
		{
			Destroy(m_StackList[i].gameObject);
		}
		m_StackList.Clear();
		m_StackList.Add(m_PrevCube);
		m_Count = 0f;
		m_Score.score = 0;
		m_CountPerfect = 0;
		// Spawning and enabling taps wait for the camera move, so a tap during it is ignored.
		m_Camera.transform.DOMoveY(m_OffsetCameraY, 0.5f).OnComplete(delegate ()
		{
			m_Speed = MinSpeed;
			m_PosCamY = Camera.main.transform.position.y;
			SpawnNewCube();
			IsDead = false;
		});
	}
	private void ReviveGame(object obj)
	{
		m_Started = true;
		m_Camera.DOKill();
		m_Camera.DOOrthoSize(m_OffsetSizeCam, 0.5f);

		// DOSize gave the missed block a Rigidbody; removing it and its rotation stops the fall so
		// it can slide again.
		Rigidbody rb = m_CurrentCube.GetComponent<Rigidbody>();
		if (rb != null)
		{
			Destroy(rb);
		}
		m_CurrentCube.transform.localEulerAngles = Vector3.zero;

		m_PrevCube.PosX = 0;
		m_PrevCube.PosZ = 0;

		//Last block scale
		Vector3 lastBlockScale = m_PrevCube.LocalScale;
		lastBlockScale.x = 1;
		lastBlockScale.z = 1;

		//Emit revive effect
		m_ReviveEffect.gameObject.SetActive(true);
		Vector3 centerPos = m_PrevCube.Pos + new Vector3(0, m_ScaleY, 0);
		m_ReviveEffect.transform.position = centerPos;
		m_ReviveEffect.Play();

		//Apply last block scale
		m_PrevCube.LocalScale = lastBlockScale;

		// The delay lets the revive effect play before the block starts sliding again, matched to
		// the restored base; taps count again only then.
		DOVirtual.DelayedCall(0.5f, () =>
		{
			IsDead = false;
			m_CurrentCube.LocalScale = m_PrevCube.LocalScale;
			m_CurrentCube.Pos = m_PrevCube.Pos;
			m_CurrentCube.PosY += m_ScaleY;
			m_CurrentCube.Move(Direction, m_Speed, m_RangeDistance);
		});
	}

	protected Color GenColor()
	{
		// With m_StepColor 7, counts 7 to 13 give t 0, 1/6 up to 1; SpawnNewCube swaps colours at
		// multiples of 7, so block 6 (t 1 on ColorTo) and block 7 (t 0 on the new ColorFrom)
		// match.
		float t = (m_Count % m_StepColor) / (m_StepColor - 1f);

		Color col = Color.Lerp(m_ColorFrom, m_ColorTo, t);
		return col;
	}

	private void SpawnNewCube()
	{
		m_Count++;

		GameObject go = Instantiate(m_StackCube);
		m_CurrentCube = go.GetComponent<StackCube>();
		m_CurrentCube.gameObject.SetActive(false);
		// The round's first block starts the colours again from the base block.
		if (m_Count == 1f)
		{
			m_PrevCube.Color = m_ColorFrom;
			m_ColorTo = Utils.GetRandomColor();
		}
		else if (m_Count % m_StepColor == 0f)
		{
			m_ColorFrom = m_ColorTo;
			m_ColorTo = Utils.GetRandomColor();
		}

		Color col = GenColor();
		m_CurrentCube.Color = col;

		// A new background fade starts only after the last five-second fade ends, so the
		// background lags the blocks.
		if (m_Background != null && !DOTween.IsTweening(m_Background))
		{
			DOTween.Kill(m_Background);
			m_Background.DOColor(col, 5f);
		}

		m_CurrentCube.LocalScale = m_PrevCube.LocalScale;
		m_CurrentCube.Pos = m_PrevCube.Pos;
		// The block copies the footprint below and sits one step up; Direction is read after
		// m_Count was raised for it.
		m_CurrentCube.PosY = m_PrevCube.PosY + m_ScaleY;
		m_CurrentCube.Move(Direction, m_Speed, m_RangeDistance);

		m_StackList.Add(m_CurrentCube);
		m_CurrentCube.gameObject.SetActive(true);
	}

	public virtual void OnPointerDown()
	{
		Debug.Log("OnPointerDown 1");
		if (!m_HasInternet)
			return;

		if (IsDead)
			return;
		Debug.Log("OnPointerDown 2");
		DOSize();

		// DOSize sets IsDead on a miss, so this second check stops a block spawning after game
		// over.
		if (IsDead)
			return;
		Debug.Log("OnPointerDown 3");
		SpawnNewCube();

	}

	private void FallingCube()
	{
		// DOSize has already moved the kept block halfway toward the tap, so this offset is half
		// the overhang: twice it is the piece's width, and the piece sits past the edge below.
		Vector3 distanceVector = m_CurrentCube.Pos - m_PrevCube.Pos;

		GameObject go = Instantiate(m_StackCube);
		go.name = "fallingCube";
		StackCube sc = go.GetComponent<StackCube>();
		sc.Color = m_CurrentCube.Color;

		Vector3 scale = Vector3.zero;
		Vector3 pos = Vector3.zero;
		float sign = 0;

		switch (Direction)
		{
			case Direction.X:
				// Example: prev width 1 at x 0 and a tap at x 0.3 leave the kept block at x 0.15,
				// which gives a 0.3-wide piece at 0 + 0.5 + 0.15 = 0.65.
				scale = new Vector3(Mathf.Abs(distanceVector.x) * 2, m_PrevCube.LocalScale.y, m_PrevCube.LocalScale.z);
				sign = Mathf.Sign(distanceVector.x);
				pos.x = m_PrevCube.Pos.x + sign * (m_PrevCube.LocalScale.x / 2) + distanceVector.x;
				pos.y = m_CurrentCube.Pos.y;
				pos.z = m_PrevCube.Pos.z;
				break;
			case Direction.Z:
				scale = new Vector3(m_PrevCube.LocalScale.x, m_PrevCube.LocalScale.y, Mathf.Abs(distanceVector.z) * 2);
				sign = Mathf.Sign(distanceVector.z);
				pos.z = m_PrevCube.Pos.z + sign * (m_PrevCube.LocalScale.z / 2) + distanceVector.z;
				pos.x = m_PrevCube.Pos.x;
				pos.y = m_CurrentCube.Pos.y;
				break;
		}

		sc.DoSize(scale, pos);
	}

	protected Direction Direction
	{
		get
		{
			// Odd counts slide on X and even on Z; m_Count must not change between a spawn and its
			// tap, since IsPerfect and FallingCube read this.
			if (m_Count % 2f == 0f)
				return Direction.Z;

			return Direction.X;
		}
	}

	protected bool IsPerfect()
	{
		Vector3 distanceVector = m_CurrentCube.Pos - m_PrevCube.Pos;
		bool ret = false;
		// Only the slide axis is compared: with sensitivity 0.07, an offset of 0.05 counts and
		// 0.08 does not.
		switch (Direction)
		{
			case Direction.X:
				if (Mathf.Abs(distanceVector.x) < m_PerfectStackSensibility)
				{
					ret = true;
				}
				break;
			case Direction.Z:
				if (Mathf.Abs(distanceVector.z) < m_PerfectStackSensibility)
				{
					ret = true;
				}
				break;
		}
		return ret;
	}

	protected void IncSizeCube()
	{
		Vector3 newScale = Vector3.zero;
		Vector3 diff = Vector3.zero;
		Vector3 preScale = m_CurrentCube.LocalScale;
		Vector3 toCenter = Vector3.zero;

		if (!m_Mute)
			SoundManager.Instance.PlayOneShot(SoundType.IncSize);

		switch (Direction)
		{
			case Direction.X:
				// toCenter points back toward the origin: -1 for a non-negative position, 1 for a
				// negative one, 0 exactly at 0.
				toCenter.x = m_CurrentCube.PosX >= 0 ? -1 : 1;

				if (m_CurrentCube.PosX == 0)
				{
					toCenter.x = 0;
				}

				// Growing while moving half the growth toward 0 keeps the outer edge fixed: width
				// 0.5 at x 0.3 becomes 0.6 at x 0.25, right edge still 0.55.
				newScale.x = preScale.x + m_AmountResizeWhenPerfect;
				// Growth is capped so the width never ends above 1: from 0.95 it gains 0.05, not
				// 0.1.
				m_CurrentCube.LocalScale = m_CurrentCube.LocalScale + new Vector3(Mathf.Min(m_AmountResizeWhenPerfect, 1 - preScale.x), 0, 0);

				// Past width 1 only the part up to 1 is grown and used for the shift, so the block
				// comes back toward the origin without overshooting.
				if (newScale.x <= 1)
					m_CurrentCube.PosX = m_CurrentCube.PosX + m_AmountResizeWhenPerfect / 2 * toCenter.x;
				else
				{
					diff.x = 1 - preScale.x;
					m_CurrentCube.PosX = m_CurrentCube.PosX + diff.x / 2 * toCenter.x;
				}
				break;
			case Direction.Z:
				toCenter.z = m_CurrentCube.PosZ >= 0 ? -1 : 1;

				if (m_CurrentCube.PosZ == 0)
				{
					toCenter.z = 0;
				}

				newScale.z = preScale.z + m_AmountResizeWhenPerfect;
				m_CurrentCube.LocalScale = m_CurrentCube.LocalScale + new Vector3(0, 0, Mathf.Min(m_AmountResizeWhenPerfect, 1 - preScale.z));

				if (newScale.z <= 1)
					m_CurrentCube.PosZ += m_AmountResizeWhenPerfect / 2 * toCenter.z;
				else
				{
					diff.z = 1 - preScale.z;
					m_CurrentCube.PosZ += diff.z / 2 * toCenter.z;
				}
				break;
		}
	}

	protected void DOSize()
	{
		m_CurrentCube.Stop();

		Vector3 distanceVector = m_CurrentCube.Pos - m_PrevCube.Pos;
		// A miss is an offset larger than the block's size on either axis, which equals the size
		// below since it was copied at spawn: width 0.8 fails at offset 0.9 and trims to 0.1 at
		// 0.7.
		bool isOverSizeZ = Mathf.Abs(distanceVector.z) > m_CurrentCube.LocalScale.z;
		bool isOverSizeX = Mathf.Abs(distanceVector.x) > m_CurrentCube.LocalScale.x;

		if (isOverSizeZ || isOverSizeX)
		{
			// A Rigidbody lets physics drop the missed block; ReviveGame removes it.
			m_CurrentCube.gameObject.AddComponent<Rigidbody>();
			IsDead = true;
			m_Camera.DOOrthoSize(4, 2);
			m_Started = false;
			// The score sent is the one from the last good placement, since m_Score.score is set
			// only on success.
			this.PostEvent(EventID.GameOver, m_Score);

			if (!m_Mute)
				SoundManager.Instance.PlayOneShot(SoundType.Fail);
		}
		else
		{
			// m_Count starts at 0 and rises per spawned block, so this equals the blocks placed
			// this round.
			m_Score.score = (int)m_Count;
			this.PostEvent(EventID.UpdateScore, m_Score);

			bool isPerfect = IsPerfect();
			if (isPerfect)
			{
				m_CurrentCube.Pos = m_PrevCube.Pos;
				m_CurrentCube.PosY = m_PrevCube.PosY + m_ScaleY;
				m_CurrentCube.LocalScale = m_PrevCube.LocalScale;

				m_CountPerfect++;

				// Each perfect tap adds one frame's delta time to speed, capped at MaxSpeed.
				m_Speed += Time.deltaTime;
				if (m_Speed > MaxSpeed)
				{
					m_Speed = MaxSpeed;
				}

				if (m_CountPerfect >= m_CountPerfectToResize)
				{
					// Clamping the streak at the threshold makes every later perfect tap play the
					// combo and grow the block.
					m_CountPerfect = m_CountPerfectToResize;

					m_StackComboEffect.Play(m_PrevCube.Pos);

					IncSizeCube();
				}

				// Pitch rises with the streak: 1 perfect gives 1.0, 7 or more give 4.0.
				m_AudioSource.pitch = (m_CountPerfect * 0.5f) + 0.5f;
				m_AudioSource.PlayOneShot(m_AudioSource.clip);
				m_StackPerfectEffect.DoPlay(m_CurrentCube.transform, m_CountPerfect);
			}
			else
			{
				m_CountPerfect = 0;
				// Trim to the overlap and centre it halfway between the block below and the tap,
				// one step up.
				m_CurrentCube.LocalScale = m_PrevCube.LocalScale - new Vector3(Mathf.Abs(distanceVector.x), 0, Mathf.Abs(distanceVector.z));
				m_CurrentCube.Pos = m_PrevCube.Pos + new Vector3(distanceVector.x, 2f * m_ScaleY, distanceVector.z) / 2;
				FallingCube();

				if (!m_Mute)
					SoundManager.Instance.PlayOneShot(SoundType.Cut);
			}
			// The camera climbs one step per placed block, and the placed block becomes the base
			// for the next spawn.
			m_PosCamY += m_ScaleY;
			m_Camera.transform.DOMoveY(m_PosCamY, m_TimeMoveCamera);
			m_PrevCube = m_CurrentCube;
		}
	}

	void OnDestroy()
	{
	}
}

/*
 * Runs a body-part listening quiz: the robot's parts appear faded, a voice clip names one part,
 * and the player clicks the button showing that part to set it to full opacity. Start assigns
 * parts to the buttons and sets bodyPartIndexToAvoid, which both that assignment and DoAsk use to
 * keep parts 0 and 1 from both being used. A correct click triggers a particle effect whose end
 * calls DoAsk again, until one fewer than the number of parts has been answered. Wrong clicks cost
 * lives and remove the clicked button.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using System.Collections.Generic;
using EduUtils.Sound;
using EduUtils.Interface;

public class TheSuperRobot : EduUtils.Interface.StarsMainGameScript<int>
{
	public LifeHUD lifeHUD;
	public AudioClip[] _clips;
	public AudioClip _goodFXClip;
	public AudioClip _badFXClip;
	public ParticleSystemCleaner goodEffect;
	public GameObject relistenButton;
	public SpriteRenderer[] bodyPartRenderers;
	public ObjectSequence[] buttons;
	public float moveTime = 0.6f;
	[SerializeField]
	private int asked = 0;
	private bool canClick;
	private Randomizer rndBodyPart;
	private int currentBodyPartIndex;
	/// <summary>
	/// The value -1 means no part is excluded yet; Start sets it to whichever of parts 0 and 1 was
	/// not drawn first.
	/// </summary>
	private int bodyPartIndexToAvoid = -1;

	private List<ObjectSequence> alreadyClicked;
	private SoundManager _sManager;
	private List<SoundClip> _soundClips;
	private SoundClip _goodFXSoundclip;
	private SoundClip _badFXSoundclip;

	void Start ()
	{
		SoundManager.reset();
		_sManager = SoundManager.getInstance();
		_soundClips = _sManager.addSounds(_clips, "VOICE");
		_goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");
		_badFXSoundclip = _sManager.addSound(_badFXClip, "SFX");

		relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

		rndBodyPart = new Randomizer(bodyPartRenderers);

		// Example: if the first button draws part 1, bodyPartIndexToAvoid becomes 0 and every
		// later draw rejects 0, so at most one of parts 0 and 1 is ever placed on a button.
		for (int i=0; i < buttons.Length; i++)
		{
			int rnd;
			do
			{
				rnd = rndBodyPart.getRandom();
			} while(rnd == bodyPartIndexToAvoid);

			if (rnd == 0)
			{
				bodyPartIndexToAvoid = 1;
			} 
			else if (rnd == 1)
			{
				bodyPartIndexToAvoid = 0;
			}

			buttons[i].setCurrentChildIndex(rnd);

			buttons[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ImageClicked;
			buttons[i].transform.localScale = Vector3.zero;

			buttons [i].transform.DOScale (1f, moveTime).SetEase(Ease.OutBack);
		}

		// Parts start at a quarter opacity and are set to full opacity as they are answered.
		foreach (var bodyPart in bodyPartRenderers)
		{
			var finalColor = bodyPart.color;
			finalColor.a = 0.25f;
			bodyPart.color = finalColor;

			bodyPart.transform.localScale = Vector3.zero;
			bodyPart.transform.DOScale (1f, moveTime).SetEase(Ease.OutBack);
		}

		// Delays the first question until the grow tweens have finished.
		Invoke ("DoAsk", moveTime + 0.01f);
	}

	private void DoAsk ()
	{
		RegisterQuestion();

		alreadyClicked = new List<ObjectSequence> ();

		// The asked part is redrawn until it differs from the excluded one.
		do
		{
			currentBodyPartIndex = rndBodyPart.getRandom();
		} while (currentBodyPartIndex == bodyPartIndexToAvoid);

		float speedTime = 0f;

		for (int i=0; i < buttons.Length; i++)
		{
			if (!buttons[i].gameObject.activeSelf)
			{
				buttons[i].gameObject.SetActive (true);
			}

			// A button at zero scale was shrunk by a wrong click. It is grown back, and the voice
			// is delayed by moveTime so it plays after the button is visible; if no button was
			// shrunk, speedTime stays 0 and the clip plays without delay.
			if (buttons[i].transform.localScale.x == 0f)
			{
				if (speedTime == 0f)
				{
					speedTime = moveTime;
				}
				buttons [i].transform.DOScale (1f, moveTime).SetEase(Ease.OutBack);
			}
		}

		Invoke ("CanClick", speedTime);
	}

	private void CanClick ()
	{
		_soundClips [currentBodyPartIndex].Play ();

		canClick = true;
	}

	void ImageClicked (ObjectSequence target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK)
		{
			if (canClick && !alreadyClicked.Contains (target))
			{
				int targetIndex = System.Array.IndexOf (buttons, target);
				// Correctness is judged by the picture the button shows, not by its position in
				// buttons; targetIndex is only recorded.
				if (target.CurrentChildIndex == currentBodyPartIndex)
				{
					canClick = false;

					Debug.Log ("Good click!");

					if (_sManager.IsPlaying(_soundClips[currentBodyPartIndex])) {
						_sManager.StopAll();
					}
					
					_goodFXSoundclip.Play();

					RegisterAnswer(targetIndex);

					var finalColor = bodyPartRenderers [target.CurrentChildIndex].color;
					finalColor.a = 1f;
					bodyPartRenderers [target.CurrentChildIndex].color = finalColor;

					// Answering part 2 also sets full opacity on the part held in
					// bodyPartIndexToAvoid, which DoAsk skips when choosing questions.
					if (target.CurrentChildIndex == 2)
					{
						finalColor = bodyPartRenderers [bodyPartIndexToAvoid].color;
						finalColor.a = 1f;
						bodyPartRenderers [bodyPartIndexToAvoid].color = finalColor;
					}

					ParticleSystemCleaner PSC = Instantiate (goodEffect, target.transform.position, Quaternion.identity);
			
					PSC.ParticleSystemDone += GoodEffectDone;

				} else
				{
					Debug.Log ("Bad click!");

					// When the lives left reach zero or below, the game ends at once without
					// recording the wrong answer.
					if (lifeHUD.decreaseLifes () <= 0) // END
					{
						canClick = false;
						Debug.Log ("END GAME BAD!");
						die (CGExitType.bad_performance);
					} else
					{
						_badFXSoundclip.Play();

						RegisterAnswer(targetIndex, false);

						target.transform.DOScale (0f, moveTime).SetEase(Ease.OutBack).OnComplete(delegate {
							target.gameObject.SetActive (false);
						});

						alreadyClicked.Add (target);
					}

				}

			}
		}
	}

	/// <summary>
	/// Example with four part renderers: the third correct answer makes asked 3, which reaches
	/// Length-1 and ends the game; otherwise the next question starts with the remaining buttons
	/// left in place.
	/// </summary>
	private void GoodEffectDone (ParticleSystemEvent target)
	{
		asked++;
		if (asked >= (bodyPartRenderers.Length-1))
		{
			Debug.Log ("END GAME GOOD!");
			die (CGExitType.finished);
		} else
		{
			DoAsk ();
		}
	}

	private void DoRelisten(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK) {
            // Replays only while clicks are allowed and the clip is not already playing.
            if (canClick && !_sManager.IsPlaying(_soundClips[currentBodyPartIndex])) {
                _soundClips[currentBodyPartIndex].Play();
            }
        }
	}
}

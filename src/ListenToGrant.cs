/*
 * Runs a listening quiz: each round a child picture grows in, its clip from childClips plays and
 * then the matching clip from grantClips, and the player must click the one image among several
 * that shows the same picture. A single index, currentImageIndex, selects the child picture, the
 * correct image and both voice clips, so those arrays must stay aligned. Wrong clicks cost a life
 * and remove that image. A correct click plays a particle effect whose end starts the next round,
 * until toAsk rounds pass or lives run out.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using System.Collections.Generic;
using EduUtils.Sound;
using EduUtils.Interface;

public class ListenToGrant : EduUtils.Interface.StarsMainGameScript<int>
{
	public LifeHUD lifeHUD;
	public AudioClip[] childClips;
	public AudioClip[] grantClips;
	public AudioClip _goodFXClip;
	public AudioClip _badFXClip;
	public ParticleSystemCleaner goodEffect;
	public GameObject relistenButton;
	public ObjectSequence children;
	public ObjectSequence[] images;
	public float moveTime = 0.6f;
	/// <summary>
	/// Number of correct answers needed to finish; asked is counted up in GoodEffectDone and
	/// compared against it.
	/// </summary>
	public int toAsk = 6;
	[SerializeField]
	private int asked = 0;
	/// <summary>
	/// True from the end of the first voice pair until a correct or game-ending click; both
	/// ImageClicked and DoRelisten check it.
	/// </summary>
	private bool canClick;
	private Randomizer rndChildren;
	private Randomizer rndImage;
	private Randomizer rndBadImage;
	private int currentImageIndex;
	private int correctImageIndex;

	private List<ObjectSequence> alreadyClicked;
	private SoundManager _sManager;
	private List<SoundClip> childSoundClips;
    private List<SoundClip> grantSoundClips;
	private SoundClip _goodFXSoundclip;
	private SoundClip _badFXSoundclip;

	void Start () {
		SoundManager.reset();
		_sManager = SoundManager.getInstance();
		childSoundClips = _sManager.addSounds(childClips, "VOICE");
        grantSoundClips = _sManager.addSounds(grantClips, "VOICE");
		_goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");
		_badFXSoundclip = _sManager.addSound(_badFXClip, "SFX");

		relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

		for (int i=0; i < images.Length; i++)
		{
			images[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ImageClicked;
			images[i].transform.localScale = Vector3.zero;
		}

		rndChildren = new Randomizer (children.children);

		children.transform.localScale = Vector3.zero;

		// rndImage picks the asked index and rndBadImage the distractors, both drawn from
		// images[0].children, so every entry of images and the children sequence must list their
		// pictures in the same order.
		rndImage = new Randomizer (images[0].children);
		rndBadImage = new Randomizer (images[0].children);

		DoAsk ();
	}

	/// <summary>
	/// Sets up one round. Example with three images and currentImageIndex 4: correctImageIndex
	/// might be 1, so images[1] shows picture 4, while images[0] and images[2] each get a different
	/// index drawn from rndBadImage that is not 4.
	/// </summary>
	private void DoAsk ()
	{
		RegisterQuestion();

		alreadyClicked = new List<ObjectSequence> ();

		currentImageIndex = rndImage.getRandom ();

		children.setCurrentChildIndex (currentImageIndex);

		correctImageIndex = Random.Range (0, images.Length);

		List<int> alreadyUsed = new List<int>();
		alreadyUsed.Add(currentImageIndex);

		for (int i=0; i < images.Length; i++)
		{
			// Images deactivated by the previous round's clicks are turned back on here.
			if (!images[i].gameObject.activeSelf)
			{
				images[i].gameObject.SetActive (true);
			}

			if (i == correctImageIndex)
			{
				images[i].setCurrentChildIndex (currentImageIndex);
			} else
			{
				int rndBad;

				// Retries until the drawn index is unused, so images[0] must have at least
				// images.Length distinct children or no unused index remains.
				do
				{
					rndBad = rndBadImage.getRandom ();
				} while(alreadyUsed.Contains(rndBad));

				alreadyUsed.Add(rndBad);

				images[i].setCurrentChildIndex (rndBad);
			}

			images [i].transform.DOScale (1f, moveTime).SetEase(Ease.OutBack);
		}

		rndBadImage.randomRule.Reset();

		// The voice starts only once the child picture has finished growing, and clicks stay
		// blocked until FirstGrantSoundComplete runs.
		children.transform.DOScale (1f, moveTime).SetEase(Ease.OutBack).OnComplete(delegate {
			childSoundClips[currentImageIndex].Play().SoundComplete += FirstChildSoundComplete;
		});
	}

	private void FirstChildSoundComplete(AudibleSound sound)
	{
		grantSoundClips[currentImageIndex].Play().SoundComplete += FirstGrantSoundComplete;
	}

	private void FirstGrantSoundComplete(AudibleSound sound)
	{
		canClick = true;
	}

	/// <summary>
	/// Used by the relisten path; unlike the first play, this chain leaves canClick unchanged.
	/// </summary>
	private void ChildSoundComplete(AudibleSound sound)
	{
		grantSoundClips[currentImageIndex].Play();
	}

	void ImageClicked (ObjectSequence target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK)
		{
			// alreadyClicked holds the images removed by wrong answers this round, so a click on
			// one while it is still shrinking is ignored.
			if (canClick && !alreadyClicked.Contains (target))
			{
				int targetIndex = System.Array.IndexOf (images, target);
				if (targetIndex == correctImageIndex)
				{
					canClick = false;

					Debug.Log ("Good click!");

					// Cuts off a voice that is still playing so the effect sound is heard alone.
					if (_sManager.IsPlaying(childSoundClips[currentImageIndex]) || _sManager.IsPlaying(grantSoundClips[currentImageIndex])) {
						_sManager.StopAll();
					}
					
					_goodFXSoundclip.Play();

					RegisterAnswer(targetIndex);

					// Only the correct image stays visible during the particle effect; DoAsk
					// reactivates the others.
					for (int i=0; i < images.Length; i++)
					{
						if (images[i] != target)
						{
							images[i].gameObject.SetActive (false);
						}
					}

					ParticleSystemCleaner PSC = Instantiate (goodEffect, target.transform.position, Quaternion.identity);
			
					PSC.ParticleSystemDone += GoodEffectDone;
					
				} else
				{
					Debug.Log ("Bad click!");

					// decreaseLifes returns the lives left; at zero or below the game ends without
					// recording this answer.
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
	/// Runs when the particle effect finishes. Example with toAsk 6: the sixth correct answer makes
	/// asked 6 and ends the game, while earlier answers shrink everything and call DoAsk once the
	/// child picture reaches zero scale.
	/// </summary>
	private void GoodEffectDone (ParticleSystemEvent target)
	{
		asked++;
		if (asked >= toAsk)
		{
			Debug.Log ("END GAME GOOD!");
			die (CGExitType.finished);
		} else
		{
			for (int i=0; i < images.Length; i++)
			{
				images[i].transform.DOScale (0f, moveTime);
			}
			children.transform.DOScale (0f, moveTime).SetEase(Ease.OutBack).OnComplete(DoAsk);
		}
	}

	private void DoRelisten(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK) {
			// Replays only while clicks are allowed and neither voice is playing, so repeated
			// presses do not stack clips.
			if (canClick && !_sManager.IsPlaying(childSoundClips[currentImageIndex]) && !_sManager.IsPlaying(grantSoundClips[currentImageIndex])) {
				childSoundClips[currentImageIndex].Play ().SoundComplete += ChildSoundComplete;
			}
        }
	}
}

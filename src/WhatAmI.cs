/*
 * Runs a riddle quiz. Each round, DoAsk picks a sentence, shows the matching sentence and
 * background, puts the correct picture in one of the first three slots, fills the other slots with
 * distinct wrong pictures, and slides everything in. A question voice and then a "what am I" voice
 * play, and only after both is clicking allowed. A correct click plays the answer voice, after
 * which the game either ends after toAsk rounds or slides everything out and asks again. A wrong
 * click costs a life from lifeHUD and removes that picture for the rest of the round.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Interface;

/// <summary>
/// WhatAmI
/// </summary>
public class WhatAmI : EduUtils.Interface.StarsMainGameScript<int>
{
	//====================================================================================
	// UNITY
	//====================================================================================
	public float moveTime = 0.6f;
	/// <summary>
	/// This is the number of rounds; it is compared with asked after each answer voice.
	/// </summary>
	public int toAsk = 6;

	public LifeHUD lifeHUD;

	public AudioClip[] questionClips;
	public AudioClip[] whatAmIClips;
	public AudioClip[] answerClips;

	public AudioClip _goodFXClip;
	public AudioClip _badFXClip;

	public ParticleSystemCleaner goodEffect;

	public ObjectSequence backgroundImage;
	public ObjectSequence[] images;
	public ObjectSequence sentence;
	public GameObject relistenButton;

	/// <summary>
	/// Maps a sentence index to the background child index, so it needs an entry for every sentence
	/// child.
	/// </summary>
	public int[] backgroundImageIndexes;

	/// <summary>
	/// Raised by one in each DoAsk; serialized so Unity keeps it as an inspector field.
	/// </summary>
	[SerializeField]
	private int asked;

	private bool canClick = false;
	private Randomizer rndSentence;
	private Randomizer rndBadSentence;

	private int currentSentenceIndex;
	private int correctImageIndex;

	private List<ObjectSequence> alreadyClicked;
	private Vector3[] originalImagePositions;
	private Vector3 sentenceOriginalPosition;
	private Vector3 backgroundImageOriginalPosition;

	//Sound
	private SoundManager _sManager;
	private List<SoundClip> questionSoundClips;
	private List<SoundClip> whatAmISoundClips;
	private List<SoundClip> answerSoundClips;
	private SoundClip _goodFXSoundclip;
	private SoundClip _badFXSoundclip;
	//====================================================================================
	// PRIVATE METHODS
	//====================================================================================
	//
	// START
	//
	void Start()
	{
		//Sound
		SoundManager.reset();
		_sManager 				= SoundManager.getInstance();
		questionSoundClips 		= _sManager.addSounds(questionClips, "VOICE");
		whatAmISoundClips 		= _sManager.addSounds(whatAmIClips, "VOICE");
		answerSoundClips 		= _sManager.addSounds(answerClips, "VOICE");
		_goodFXSoundclip 		= _sManager.addSound(_goodFXClip, "SFX");
		_badFXSoundclip 		= _sManager.addSound(_badFXClip, "SFX");

		originalImagePositions = new Vector3[images.Length];
		for (int i = 0; i < images.Length; i++)
		{
			images[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ImageClicked;
			originalImagePositions[i] = images[i].transform.position;
			// x = 14 parks each picture to the right; the tweens in DoAsk bring them in.
			images[i].transform.position = new Vector3(14f, images[i].transform.position.y, images[i].transform.position.z);
		}

		relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
		rndSentence = new Randomizer(sentence.children, true);
		// Two randomizers over the same sentence children: one picks the correct sentence for each
		// round, the other supplies wrong candidates.
		rndBadSentence = new Randomizer(sentence.children, true);

		sentenceOriginalPosition = sentence.transform.position;
		sentence.transform.position = new Vector3(-15f, sentence.transform.position.y, sentence.transform.position.z);

		backgroundImageOriginalPosition = backgroundImage.transform.position;
		backgroundImage.transform.position = new Vector3(-16f, backgroundImage.transform.position.y, backgroundImage.transform.position.z);

		DoAsk();
	}

	//
	// DOASK
	//
	private void DoAsk()
	{
		asked++;
		RegisterQuestion ();
		// Reset every round, so pictures removed after wrong clicks in an earlier round can be
		// clicked again.
		alreadyClicked = new List<ObjectSequence>();

		currentSentenceIndex = rndSentence.getRandom();
		sentence.setCurrentChildIndex(currentSentenceIndex);
		backgroundImage.setCurrentChildIndex(backgroundImageIndexes[currentSentenceIndex]);

		// The integer overload of Random.Range excludes its upper bound, so this returns 0, 1 or
		// 2. The correct picture is therefore always in one of the first three slots.
		correctImageIndex = Random.Range(0, 3);
		int random;

		List<int> usedIndex = new List<int>();
		// Seeding the list with the correct index keeps wrong pictures from repeating it or each
		// other. With 3 images, at least 3 sentence children are needed or the do-while loop
		// cannot finish.
		usedIndex.Add(currentSentenceIndex);

		for (int i = 0; i < images.Length; i++)
		{
			// Turns back on the pictures that the previous round hid.
			if (images[i].gameObject.activeSelf == false)
			{
				images[i].gameObject.SetActive(true);
			}

			if (i == correctImageIndex)
			{
				images[i].setCurrentChildIndex(currentSentenceIndex);
			}
			else
			{
				do
				{
					random = rndBadSentence.getRandom();
				} while (usedIndex.Contains(random));
				usedIndex.Add(random);
				images[i].setCurrentChildIndex(random);
			}

			images[i].transform.DOMove(originalImagePositions[i], moveTime)
						.SetEase(Ease.Linear);
		}

		sentence.transform.DOMove(sentenceOriginalPosition, moveTime).SetEase(Ease.Linear);
		// All three tweens last moveTime, and only the background's completion starts the voices.
		backgroundImage.transform.DOMove(backgroundImageOriginalPosition, moveTime).SetEase(Ease.Linear).OnComplete(CanClick);
	}

	//
	// CAN CLICK
	//
	private void CanClick()
	{
		// Despite its name, this method does not enable clicks; it starts the voice chain that
		// ends in WhatAmISoundComplete.
		questionSoundClips[currentSentenceIndex].Play().SoundComplete += QuestionSoundComplete;
	}

	//
	// QUESTION SOUND COMPLETE
	//
	private void QuestionSoundComplete(AudibleSound sound)
	{
		whatAmISoundClips[currentSentenceIndex].Play().SoundComplete += WhatAmISoundComplete;
	}

	//
	// WHAT AM I SOUND COMPLETE
	//
	private void WhatAmISoundComplete(AudibleSound sound)
	{
		// Clicks are enabled only once both voices have finished.
		canClick = true;
	}

	//===============================================MOUSE EVENTS=========================
	//
	// IMAGE CLICKED
	//
	private void ImageClicked(ObjectSequence target, MouseEventType type)
	{
		// can click
		if (type == MouseEventType.MouseDown && canClick && !alreadyClicked.Contains(target))
		{
			int index = System.Array.IndexOf(images, target);
			
			if (index == correctImageIndex)
			{
				canClick = false;

				// A voice can still be playing if relisten replayed it while clicks were allowed,
				// so it is stopped before the success sound plays.
				if (_sManager.IsPlaying(questionSoundClips[currentSentenceIndex]) || 
					_sManager.IsPlaying(whatAmISoundClips[currentSentenceIndex]))
				{
					_sManager.StopAll();
				}

				Debug.Log("Good click!");
				_goodFXSoundclip.Play();

				RegisterAnswer(index, true);
				
				foreach (ObjectSequence image in images)
				{
					if (image != target)
					{
						image.gameObject.SetActive(false);
					}
				}

				Instantiate(goodEffect, target.transform.position, Quaternion.identity);

				answerSoundClips[currentSentenceIndex].Play().SoundComplete += AnswerSoundComplete;
			}
			else
			{
				Debug.Log("Bad click!");
				// When decreaseLifes returns 0 or less, the game ends at once and no wrong answer
				// is registered for that click.
				if (lifeHUD.decreaseLifes() <= 0)
				{
					canClick = false;
					Debug.Log("END GAME BAD!");
					die(CGExitType.bad_performance);
				}
				else
				{
					_badFXSoundclip.Play();

					RegisterAnswer(index, false);

					target.gameObject.SetActive(false);
					// The alreadyClicked check in the first condition of this method stops this
					// picture from being handled again in the same round.
					alreadyClicked.Add(target);
				}
			}			
		} // End if type && canClick
	}

	//
	// ANSWER SOUND COMPLETE
	//
	private void AnswerSoundComplete(AudibleSound sound)
	{
		// asked is raised in DoAsk, so with toAsk = 6 the sixth correct answer ends the game.
		if (asked >= toAsk)
		{
			Debug.Log("END GAME GOOD!");
			die(CGExitType.finished);
		}
		else
		{
			foreach (ObjectSequence image in images)
			{
				image.transform.DOMove(new Vector3(14f, image.transform.position.y, image.transform.position.z), moveTime);
			}

			sentence.transform.DOMove(new Vector3(-15f, sentence.transform.position.y, sentence.transform.position.z), moveTime);
			// Everything slides back to its start positions, and the background's completion calls
			// DoAsk for the next round.
			backgroundImage.transform.DOMove(new Vector3(-16f, backgroundImage.transform.position.y, backgroundImage.transform.position.z), moveTime).OnComplete(DoAsk);
		}
	}

	//
	// RELISTEN BUTTON CLICKED
	//
	private void DoRelisten(GameObject target, MouseEventType type)
	{
		// The replay is allowed only while clicks are on and neither voice of the current question
		// is playing. It subscribes QuestionSoundComplete again, so the "what am I" voice follows.
		if (type == MouseEventType.MouseDown && 
			canClick && 
			!_sManager.IsPlaying(questionSoundClips[currentSentenceIndex]) &&
			!_sManager.IsPlaying(whatAmISoundClips[currentSentenceIndex]))
		{
			questionSoundClips[currentSentenceIndex].Play().SoundComplete += QuestionSoundComplete;
		}
	}
}

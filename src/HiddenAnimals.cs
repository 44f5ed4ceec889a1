/*
 * Runs a hidden-animal search. Start hides every animal, then for each text it picks a random
 * animal slot and an animal type, shows that animal as that type and sets the text to the same
 * type. When the paper slides in, DoAsk allows clicks. Clicking an animal plays feedback and its
 * voice, then a coroutine fades the animal out and dims the matching text. FadeComplete counts the
 * finds and ends the game once every text has been matched. canClick stays false from a click
 * until the text fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Interface;

/// <summary>
/// HiddenAnimals
/// </summary>
public class HiddenAnimals : EduUtils.Interface.StarsMainGameScript<int>
{
	//====================================================================================
	// UNITY
	//====================================================================================
	public float moveTime = 0.6f;

	public AudioClip[] animalClips;

	public AudioClip _goodFXClip;
	public AudioClip _badFXClip;

	public ParticleSystemCleaner goodEffect;

	public Transform paper;
	public ObjectSequence[] texts;

	public ObjectSequence[] animals;

	private bool canClick = false;
	private Randomizer rndAnimal;
	private Randomizer rndAnimalType;

	private Vector3 paperOriginalPosition;
	private int animalsFound = 0;

	//Sound
	private SoundManager _sManager;
	private List<SoundClip> animalSoundClips;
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
		_sManager 			= SoundManager.getInstance();
		animalSoundClips 	= _sManager.addSounds(animalClips, "VOICE");
		_goodFXSoundclip 	= _sManager.addSound(_goodFXClip, "SFX");
		_badFXSoundclip 	= _sManager.addSound(_badFXClip, "SFX");

		foreach (ObjectSequence animal in animals)
		{
			animal.gameObject.SetActive(false);
		}
		
		// Only the slots picked in the loop below are shown and given a click handler, so unpicked
		// animals stay hidden and cannot be clicked.
		rndAnimal = new Randomizer(animals, true);
		// Type indexes come from the first animal's children and are applied to every animal and
		// text, so all of them need the same child order.
		rndAnimalType = new Randomizer(animals[0].children, false);

		for (int i = 0; i < texts.Length; i++)
		{
			int index = rndAnimal.getRandom();
			int type = rndAnimalType.getRandom();

			animals[index].setCurrentChildIndex(type);
			animals[index].gameObject.SetActive(true);

			texts[i].setCurrentChildIndex(type);

			animals[index].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ImageClicked;
		}


		paperOriginalPosition = paper.position;
		// x = 12 parks the paper to the right before it slides back in.
		paper.position = new Vector3(12f,paper.position.y, paper.position.z);

        paper.DOMove(paperOriginalPosition, moveTime).SetEase(Ease.Linear).OnComplete (DoAsk);
	}

	//
	// DOASK
	//
	private void DoAsk()
	{
		RegisterQuestion ();
		canClick = true;
	}

	//===============================================MOUSE EVENTS=========================
	//
	// IMAGE CLICKED
	//
	private void ImageClicked(ObjectSequence target, MouseEventType type)
	{
		// can click
		if (type == MouseEventType.MouseDown && canClick)
		{
			// The index reported to RegisterAnswer is the animal's position in the animals array,
			// not its type.
			int index = System.Array.IndexOf(animals, target);

			canClick = false;

			Debug.Log("Good click!");
			_goodFXSoundclip.Play();

			RegisterAnswer(index, true);

			Instantiate(goodEffect, target.transform.position, Quaternion.identity);

			SpriteRenderer animalRenderer = target.CurrentChild.GetComponent<SpriteRenderer>();
			// Moves the found animal onto the "foreground5" sorting layer while it fades.
			animalRenderer.sortingLayerName = "foreground5";

			animalSoundClips[target.CurrentChildIndex].Play();

			// The text is found by comparing lower-cased child names, so animal and text children
			// of the same type must share a name apart from case.
			StartCoroutine(AnimalSoundComplete(animalRenderer, GetTextIndex(target.CurrentChild.name.ToLower()), index));
		} // End if type && canClick
	}

	//
	// GET TEXT INDEX
	//
	private int GetTextIndex (string animalName)
	{
		// If no name matches, the method returns 0 and text 0 is dimmed.
		int index = 0;
		for (int i = 0; i < texts.Length; i++)
		{
			if (texts[i].CurrentChild.name.ToLower () == animalName)
			{
				index = i;
				break;
			}
		}
		return index;
	}

	//
	// ANIMAL SOUND COMPLETE
	//
	private IEnumerator AnimalSoundComplete(SpriteRenderer animalRenderer, int textIndex, int animalIndex)
	{
		// A fixed one-second wait, which does not depend on the voice clip's length.
		yield return new WaitForSeconds(1f);
		animalRenderer.DOFade(0f, moveTime).SetEase(Ease.Linear)
			.OnComplete(()=> animals[animalIndex].gameObject.SetActive(false));

		// Only the text fade's completion moves the game on. The animal is deactivated by its own
		// fade callback, which has the same duration.
		texts[textIndex].CurrentChild.GetComponent<SpriteRenderer>()
						.DOFade(0.3f, moveTime).SetEase(Ease.Linear).OnComplete(FadeComplete);

	}

	//
	// FADE COMPLETE
	//
	private void FadeComplete()
	{
		animalsFound++;

		// With 4 texts, the fourth completed fade brings animalsFound to 4 and ends the game.
		if (animalsFound >= texts.Length)
		{
			Debug.Log("END GAME GOOD!");
			die(CGExitType.finished);
		}
		else
		{
			DoAsk();
		}
	}
}

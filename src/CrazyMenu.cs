/*
 * Runs a menu-building round. Start slides the food images in from the left and the insert button
 * up from below, and when the button arrives it calls DoAsk, which moves menuItemsIndex to the
 * next menu row and allows clicks. ImageClicked keeps up to two selected images.
 * InsertButtonClicked copies their shown child indexes into that row, reveals the row, and chains
 * three voice clips through SoundComplete handlers. After the third clip, AllSoundsComplete either
 * ends the game on the last row or brings the button back for the next row.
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
/// CrazyMenu
/// </summary>
public class CrazyMenu : EduUtils.Interface.StarsMainGameScript<int>
{
	//====================================================================================
	// UNITY
	//====================================================================================
	public float moveTime = 0.6f;

	public AudioClip[] foodClips;

	public AudioClip _goodFXClip;
	public AudioClip _badFXClip;

	public ParticleSystemCleaner goodEffect;

	public ObjectSequence[] images;
	public GameObject insertButton;

	public ObjectSequence[] leftMenuItems;
	public SpriteRenderer[] withMenuItems;
	public ObjectSequence[] rightMenuItems;

	/// <summary>
	/// Starts at -1 so that the first DoAsk raises it to 0. It indexes leftMenuItems, withMenuItems
	/// and rightMenuItems in step.
	/// </summary>
	private int menuItemsIndex = -1;

	private bool canClick = false;
	private Randomizer rndFood;

	private Vector3[] imagesOriginalPositions;
	private Vector3 insertButtonOriginalPosition;
	/// <summary>
	/// The first tapped image fills firstImageClicked and a different image fills
	/// secondImageClicked. Child 0 of a selected image's current child is switched on as its
	/// highlight.
	/// </summary>
	private ObjectSequence firstImageClicked;
	private ObjectSequence secondImageClicked;

	//Sound
	private SoundManager _sManager;
	private List<SoundClip> foodSoundClips;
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
		foodSoundClips 		= _sManager.addSounds(foodClips, "VOICE");
		_goodFXSoundclip 	= _sManager.addSound(_goodFXClip, "SFX");
		_badFXSoundclip 	= _sManager.addSound(_badFXClip, "SFX");

		// The loop runs to leftMenuItems.Length, so withMenuItems and rightMenuItems must be at
		// least that long.
		for (int i = 0; i < leftMenuItems.Length; i++)
		{
			leftMenuItems[i].gameObject.SetActive(false);
			withMenuItems[i].gameObject.SetActive(false);
			rightMenuItems[i].gameObject.SetActive(false);
		}
		
		// The Randomizer is built from the first image's children, and its results are used as
		// child indexes on every image, so all images need the same child layout.
		rndFood = new Randomizer(images[0].children, true);

		insertButton.AddComponent<MouseEventSystem>().MouseEvent += InsertButtonClicked;

		imagesOriginalPositions = new Vector3[images.Length];
		for (int i = 0; i < images.Length; i++)
		{
			images[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ImageClicked;
			imagesOriginalPositions[i] = images[i].transform.position;
			// x = -17 parks the image to the left, and the DOMove below slides it back to its
			// stored position over moveTime.
			images[i].transform.position = new Vector3(-17f, images[i].transform.position.y, images[i].transform.position.z);
			images[i].setCurrentChildIndex(rndFood.getRandom());

			images[i].transform.DOMove(imagesOriginalPositions[i], moveTime)
				.SetEase(Ease.Linear);
		}

		insertButtonOriginalPosition = insertButton.transform.position;
		insertButton.transform.position = new Vector3(insertButton.transform.position.x, -7f, insertButton.transform.position.z);
		// The button tween starts in the same frame as the image tweens and has the same duration.
		// Its OnComplete calls DoAsk, so clicks stay off until everything is in place.
		insertButton.transform.DOMove(insertButtonOriginalPosition, moveTime)
			.SetEase(Ease.Linear)
			.OnComplete(DoAsk);
	}

	//
	// DOASK
	//
	private void DoAsk()
	{
		menuItemsIndex++;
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
			if (firstImageClicked == null)
			{
				firstImageClicked = target;
				firstImageClicked.CurrentChild.transform.GetChild(0).gameObject.SetActive(true);
			}
			else
			{ 
				// Tapping the first selection again clears it. Any second selection is then
				// promoted to first, so the next distinct tap fills the second slot.
				if (firstImageClicked == target)
				{
					firstImageClicked.CurrentChild.transform.GetChild (0).gameObject.SetActive (false);
					firstImageClicked = null;

					if (secondImageClicked != null)
					{
						firstImageClicked = secondImageClicked;
						secondImageClicked = null;
					}
				}
				else
				{
					if (secondImageClicked == null)
					{
						secondImageClicked = target;
						secondImageClicked.CurrentChild.transform.GetChild (0).gameObject.SetActive (true);
					} 
					else
					{
						// While two images are selected, tapping a third one does nothing; only
						// tapping the second again deselects it.
						if (secondImageClicked == target)
						{
							secondImageClicked.CurrentChild.transform.GetChild (0).gameObject.SetActive (false);
							secondImageClicked = null;
						}
					}
				}
			}			
		} // End if type && canClick
	}


	//
	// INSER BUTTON CLICKED
	//
	private void InsertButtonClicked(GameObject target, MouseEventType type)
	{
		// Both selections are required. canClick is cleared right away, so further presses during
		// the voice chain are ignored until DoAsk runs again.
		if (type == MouseEventType.MouseDown && canClick && firstImageClicked != null && secondImageClicked != null)
		{
			canClick = false;

			RegisterAnswer(menuItemsIndex, true);

			// Hides the button for the rest of this row; AllSoundsComplete turns it back on.
			target.SetActive(false);

			leftMenuItems[menuItemsIndex].setCurrentChildIndex(firstImageClicked.CurrentChildIndex);
			rightMenuItems[menuItemsIndex].setCurrentChildIndex(secondImageClicked.CurrentChildIndex);

			leftMenuItems[menuItemsIndex].gameObject.SetActive(true);
			withMenuItems[menuItemsIndex].gameObject.SetActive(true);
			rightMenuItems[menuItemsIndex].gameObject.SetActive(true);

			firstImageClicked.CurrentChild.transform.GetChild(0).gameObject.SetActive(false);
			firstImageClicked = null;
			secondImageClicked.CurrentChild.transform.GetChild(0).gameObject.SetActive(false);
			secondImageClicked = null;

			_goodFXSoundclip.Play();

			Instantiate(goodEffect, withMenuItems[menuItemsIndex].transform.position, Quaternion.identity);

			// The voice index is the left item's child index, so foodClips must follow the same
			// order as the image children.
			foodSoundClips[leftMenuItems[menuItemsIndex].CurrentChildIndex].Play().SoundComplete += LeftSoundComplete;
		}
	}

	private void LeftSoundComplete(AudibleSound sound)
	{
		// The last clip in foodSoundClips is the one played between the two foods, next to the
		// withMenuItems piece.
		foodSoundClips[foodSoundClips.Count-1].Play().SoundComplete += WithSoundComplete;
	}

	private void WithSoundComplete(AudibleSound sound)
	{
		foodSoundClips[rightMenuItems[menuItemsIndex].CurrentChildIndex].Play().SoundComplete += AllSoundsComplete;
	}

	private void AllSoundsComplete(AudibleSound sound)
	{
		// For example, with 3 rows the game ends when menuItemsIndex is 2; at 0 and 1 the button
		// slides back up.
		if (menuItemsIndex >= withMenuItems.Length - 1)
		{
			Debug.Log("END GAME GOOD!");
			die(CGExitType.finished);
		}
		else
		{
			insertButton.transform.position = new Vector3(insertButton.transform.position.x, -7f, insertButton.transform.position.z);
			insertButton.SetActive(true);
			insertButton.transform.DOMove(insertButtonOriginalPosition, moveTime)
				.SetEase(Ease.Linear)
				.OnComplete(DoAsk);
		}
	}
}

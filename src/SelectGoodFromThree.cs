/*
 * Runs a pick-the-right-picture game: a sentence clip plays, several image sequences show one
 * correct picture and some distractors, and the child clicks the match. Each sentence owns a block
 * of three children in every image sequence, and offset 0 is the correct picture. One random slot
 * therefore gets offset 0, and the rest get distinct offsets from 1 upward. A correct click hides
 * the other images and plays the second-part clip, after which the images slide down and the next
 * round starts. Wrong clicks cost a life, and the game ends after toAsk rounds or when the lives
 * run out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EduUtils.Visual;
using EduUtils.GameUtil; 
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Sound; 
using EduUtils.Interface;
using EduUtils.Common;
using System.Security.Cryptography;
using static System.Net.Mime.MediaTypeNames;
using EduUtils.Data;

public class SelectGoodFromThree : StarsMainGameScript<int>
{
    public LifeHUD lifeHUD;

    public AudioClip[] _clips;
    public AudioClip[] secondPartClips;
    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;
    public ParticleSystemCleaner goodEffect;

    public ObjectSequence[] images;

    public GameObject relistenButton;


    public int toAsk = 6;
    public float moveTime = 0.6f;

    [SerializeField]
    private int asked;
    private bool canClick;

    private Randomizer rndSentence;
    private int currentSentenceIndex;
    private int correctImageIndex;
    private List<ObjectSequence> alreadyClicked;

    /// <summary>
    /// Scene positions captured in Start. Images are parked at y = -11 and tweened back to these
    /// positions each round.
    /// </summary>
    private Vector3[] originalImagePositions;
    

    private SoundManager _sManager;
    private List<SoundClip> _soundClips;
    private List<SoundClip> secondPartSoundClips;
    private SoundClip _goodFXSoundclip;
    private SoundClip _badFXSoundclip;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _soundClips = _sManager.addSounds(_clips, "VOICE");
        secondPartSoundClips = _sManager.addSounds(secondPartClips, "VOICE");
        _goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundclip = _sManager.addSound(_badFXClip, "SFX");


        originalImagePositions = new Vector3[images.Length];
        for (int i = 0; i < images.Length; i++)
        {
            // SequenceMouseEvent reports the clicked ObjectSequence itself, which ImageClicked
            // then looks up in images.
            images[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ImageClicked;

            originalImagePositions[i] = images[i].transform.position;
            images[i].transform.position = new Vector3(images[i].transform.position.x, -11f, images[i].transform.position.z);
        }
        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

        // The sentence indexes drawn here address both _clips and secondPartClips, so both arrays
        // need an entry for every value it returns.
        rndSentence = new Randomizer(0, 7, true);
        DoAsk();
    }

    private void DoAsk()
    {
        asked++;
        RegisterQuestion();

        alreadyClicked = new List<ObjectSequence>();

        currentSentenceIndex = rndSentence.getRandom();
        correctImageIndex = UnityEngine.Random.Range(0, images.Length);

        int nextIndex;
        List<int> usedIndices = new List<int>();
        // Offset 0 is reserved for the correct picture, so the distractor draws skip it.
        usedIndices.Add(0);

        for (int i = 0; i < images.Length; i++)
        {
            if (!images[i].gameObject.activeSelf)
            {
                images[i].gameObject.SetActive(true);
            }

            if (i == correctImageIndex)
            {
                //correct image
                images[i].setCurrentChildIndex(3 * currentSentenceIndex);
            }
            else
            {
                do
                {
                    // Offsets range from 1 to images.Length - 1. With three images, the two
                    // distractors get 1 and 2 in either order; for example, sentence 2 uses
                    // children 6, 7 and 8.
                    nextIndex = UnityEngine.Random.Range(1, images.Length);
                } while (usedIndices.Contains(nextIndex));

                usedIndices.Add(nextIndex);

                images[i].setCurrentChildIndex(3 * currentSentenceIndex + nextIndex);
            }


                images[i].transform.DOMove(originalImagePositions[i], moveTime).SetEase(Ease.Linear);
        }

        // Waits for the slide-in tween, then CanClick plays the sentence and enables clicks. The
        // method is invoked by name, so renaming it breaks this call.
        Invoke("CanClick", moveTime + 0.01f);
        
    }

    private void CanClick()
    {
        _soundClips[currentSentenceIndex].Play();
        canClick = true;
    }

    private void ImageClicked(ObjectSequence target, MouseEventType type)
    {


        if (type == MouseEventType.MouseClick && canClick && !alreadyClicked.Contains(target))
        {
            int clickedImageIndex = Array.IndexOf(images, target);
            if (clickedImageIndex == correctImageIndex)
            {
                canClick = false;

                Debug.Log("Good click!");

                _goodFXSoundclip.Play();

                RegisterAnswer(clickedImageIndex, true);

                foreach (ObjectSequence image in images)
                {
                    if (image!=target)
                    {
                        image.gameObject.SetActive(false);
                    }
                }

                Instantiate(goodEffect, target.transform.position, Quaternion.identity);
                // The next round is driven by this clip's completion, not by the click.
                secondPartSoundClips[currentSentenceIndex].Play().SoundComplete += SecondPartSoundComplete;

                return;
            }
            else
            {
                Debug.Log("Bad click!");

                // Lives are checked first, so the losing click ends the game without the bad sound
                // or a recorded answer.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    canClick = false;

                    Debug.Log("END GAME BAD!");
                    die(CGExitType.bad_performance);
                    return;
                }

                _badFXSoundclip.Play();

                RegisterAnswer(clickedImageIndex, false);

                target.gameObject.SetActive(false);
                alreadyClicked.Add(target);
            }




        }
    }

    private void SecondPartSoundComplete(AudibleSound sound)
    {
        // asked is incremented in DoAsk, so with toAsk 6 the sixth round's second clip ends the
        // game.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
            return;
        }
        for (int i=0; i<images.Length; i++)
        {
            images[i].transform.DOMove(new Vector3(images[i].transform.position.x, -11f, images[i].transform.position.z), moveTime);
        }

        // DoAsk starts just after the slide-out tween and reactivates the hidden images.
        Invoke("DoAsk", moveTime + 0.01f);
    }

    private void DoRelisten(GameObject target, MouseEventType type)
    {
        // Replays the sentence only while clicks are allowed and the clip is not already playing.
        if (type == MouseEventType.MouseClick && canClick && !_sManager.IsPlaying(_soundClips[currentSentenceIndex]))
        {
            _soundClips[currentSentenceIndex].Play();
        }
    }
}

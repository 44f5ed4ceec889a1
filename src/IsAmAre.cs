/*
 * Runs a fill-in-the-word game: a sentence and its matching image slide in, the child picks a
 * word, and the right word reveals the completed sentence and plays its voice clip. The sentence,
 * image and correct-word sequences share one randomly drawn index. The word buttons' order in
 * words must match the child index shown by the correct-word sequence. After the clip, everything
 * slides out and DoAsk runs again from the tween callback. Wrong clicks cost a life and hide that
 * word for the round, and the game ends after toAsk sentences or at zero lives.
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
using EduUtils.Interface;
using EduUtils.Sound;

public class IsAmAre : StarsMainGameScript<int>
{
    public LifeHUD lifeHUD;

    public AudioClip[] _clips;
    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;
    public ParticleSystemCleaner goodEffect;

    public ObjectSequence sentence;
    public ObjectSequence image;

    public GameObject[] sentenceCorrectWords;
    public GameObject[] words;
    public float moveTime = 0.6f;


    public int toAsk = 6;

    [SerializeField]
    private int asked;
    private bool canClick;

    private Randomizer rndSentence;
    private int currentSentenceIndex;
    private int correctWordIndex;
    private List<GameObject> alreadyClicked;

    /// <summary>
    /// Scene positions captured in Start. Words, sentence and image are parked elsewhere and
    /// tweened back to these positions each round.
    /// </summary>
    private Vector3[] originalWordPositions;
    private Vector3 originalSentencePosition;
    private Vector3 originalImagePosition;


    private SoundManager _sManager;
    private List<SoundClip> _soundClips;
    private SoundClip _goodFXSoundclip;
    private SoundClip _badFXSoundclip;


    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _soundClips = _sManager.addSounds(_clips, "VOICE");
        _goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundclip = _sManager.addSound(_badFXClip, "SFX");


        originalWordPositions = new Vector3[words.Length];
        for (int i = 0; i < words.Length; i++)
        {
            
            words[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += WordClicked;

            originalWordPositions[i] = words[i].transform.position;
            // Parks each word at x = 12, keeping its y and z, until the first round slides it in.
            words[i].transform.position = new Vector3(12f, words[i].transform.position.y, words[i].transform.position.z);
        }

        originalSentencePosition = sentence.transform.position;
        sentence.transform.position = new Vector3(sentence.transform.position.x, -8f, sentence.transform.position.z);

        originalImagePosition = image.transform.position;
        image.transform.position = new Vector3(image.transform.position.x, 11f, image.transform.position.z);

        rndSentence = new Randomizer(sentence.children, true);
        DoAsk();
    }

    private void DoAsk()
    {
        // Incremented before the question, so the end check after the clip counts the sentences
        // shown so far.
        asked++;
        RegisterQuestion();

        alreadyClicked = new List<GameObject>();

        currentSentenceIndex = rndSentence.getRandom();
        sentence.setCurrentChildIndex(currentSentenceIndex);
        image.setCurrentChildIndex(currentSentenceIndex);

        // The correct word is the one whose index in words equals the child currently shown by
        // this sentence's correct-word sequence. For example, child 2 means words[2] is the right
        // answer.
        correctWordIndex = sentenceCorrectWords[currentSentenceIndex].GetComponent<ObjectSequence>().CurrentChildIndex;


        for (int i = 0; i < words.Length; i++)
        {
            if (!words[i].gameObject.activeSelf)
            {
                words[i].gameObject.SetActive(true);
            }
            words[i].transform.DOMove(originalWordPositions[i], moveTime).SetEase(Ease.Linear);
        }

        image.transform.DOMove(originalImagePosition, moveTime).SetEase(Ease.Linear);
        // Only the sentence tween re-enables clicks; all the tweens share moveTime, so they finish
        // together.
        sentence.transform.DOMove(originalSentencePosition, moveTime).SetEase(Ease.Linear).OnComplete(delegate ()
        {
            canClick = true;
        });
        
    }

    private void WordClicked(GameObject target, MouseEventType type)
    {
        

        if (type == MouseEventType.MouseClick && canClick && !alreadyClicked.Contains(target))
        {
            int clickedWordIndex = Array.IndexOf(words, target);
            if (clickedWordIndex == correctWordIndex)
            {
                canClick = false;

                Debug.Log("Good click!");

                _goodFXSoundclip.Play();

                RegisterAnswer(clickedWordIndex, true);

                // Leaves only the chosen word visible next to the revealed completed sentence.
                foreach (GameObject word in words)
                {
                    if (word != target)
                    {
                        word.gameObject.SetActive(false);
                    }
                }

                sentenceCorrectWords[currentSentenceIndex].SetActive(true);

                Instantiate(goodEffect, target.transform.position, Quaternion.identity);
                _soundClips[currentSentenceIndex].Play().SoundComplete += SoundComplete;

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

                RegisterAnswer(clickedWordIndex, false);

                target.gameObject.SetActive(false);
                alreadyClicked.Add(target);
            }




        }
    }

    private void SoundComplete(AudibleSound sound)
    {
        // With toAsk 6, the clip of the sixth sentence ends the game instead of sliding everything
        // out.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
            return;
        }

        // Slides the words back to x = 12 and the image and sentence to their parking heights.
        // DoAsk restarts only once the sentence tween completes.
        for (int i = 0; i < words.Length; i++)
        {
            words[i].transform.DOMove(new Vector3(12f, words[i].transform.position.y, words[i].transform.position.z), moveTime);
        }

        image.transform.DOMove(new Vector3(image.transform.position.x, 11f, image.transform.position.z), moveTime).SetEase(Ease.Linear);
        sentence.transform.DOMove(new Vector3(sentence.transform.position.x, -8f, sentence.transform.position.z), moveTime).SetEase(Ease.Linear).OnComplete(delegate ()
        {
            DoAsk();
        });

    }
}

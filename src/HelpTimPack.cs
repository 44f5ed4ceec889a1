/*
 * Plays a listening game where Tim names a school object and the child clicks it. Objects start
 * shrunk and grow in each round. The voice clip for a randomly chosen, not yet used object plays
 * after the grow tween, with the mouth animation set to talk until the clip ends. A correct click
 * flies the object through two positions, hides it for good and counts the round. A wrong click
 * costs a life and hides the object only until the next round. The game ends after toAsk correct
 * rounds or when the lives run out.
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


public class HelpTimPack : StarsMainGameScript<int>
{
    public LifeHUD lifeHUD;

    public AudioClip[] _clips;
    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;
    public ParticleSystemCleaner goodEffect;

    public GameObject[] schoolObjects;

    public GameObject relistenButton;

    public Transform ghiozdanPosition;
    public Transform ghiozdanPosition2;
    public Animator TimsMouth;

    public int toAsk = 6;

    /// <summary>
    /// Indexes of objects already answered correctly; they stay inactive and are never picked
    /// again.
    /// </summary>
    private List<int> usedItemIndexes = new List<int>();

    [SerializeField]
    private int asked;
    private bool canClick;

    private Randomizer rndAnswer;
    private int currentAnswerIndex;
    /// <summary>
    /// Objects clicked wrongly in the current round; DoAsk resets this list every round.
    /// </summary>
    private List<GameObject> alreadyClicked;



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

        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;


        foreach (GameObject schoolObject in schoolObjects)
        {
            schoolObject.gameObject.AddComponent<MouseEventSystem>().MouseEvent += AnswerClicked;
            // Near-zero scale hides every object until DoAsk grows them.
            schoolObject.transform.DOScale(0.01f, 0.01f).SetEase(Ease.Linear);
        }

        rndAnswer = new Randomizer(schoolObjects, true);
        DoAsk();
    }

    private void DoAsk()
    {
        
        RegisterQuestion();

        alreadyClicked = new List<GameObject>();

        for (int i = 0; i < schoolObjects.Length; i++)
        {
            // Brings back objects hidden by wrong clicks, but not those already answered
            // correctly.
            if (!schoolObjects[i].activeSelf && !usedItemIndexes.Contains(i))
            {
                schoolObjects[i].SetActive(true);
            }

            schoolObjects[i].transform.DOScale(1f, 0.7f).SetEase(Ease.Linear);
        }

        // Redraws until the index is unused, so each object is asked at most once.
        do
        {
            currentAnswerIndex = rndAnswer.getRandom();
        } while (usedItemIndexes.Contains(currentAnswerIndex));
        usedItemIndexes.Add(currentAnswerIndex);


        // Fires just after the 0.7 s grow tween. Invoke looks the method up by name, so renaming
        // StartRound breaks this call.
        Invoke("StartRound", 0.71f);
    }

    private void StartRound()
    {
        TimsMouth.Play("talk");
        _soundClips[currentAnswerIndex].Play().SoundComplete += SoundComplete;
        // Clicks are accepted only from this point, after the question clip has started.
        canClick = true;
    }

    private void SoundComplete(AudibleSound sound)
    {
        TimsMouth.Play("idle");
    }

    private void AnswerClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseClick && canClick && !alreadyClicked.Contains(target))
        {
            int clickedAnswerIndex = Array.IndexOf(schoolObjects, target);
            if (clickedAnswerIndex==currentAnswerIndex)
            {
                canClick = false;

                Debug.Log("Good click!");

                _goodFXSoundclip.Play();

                RegisterAnswer(clickedAnswerIndex, true);

                TimsMouth.Play("idle");

                Instantiate(goodEffect, target.transform.position, Quaternion.identity);

                SpriteRenderer targetRenderer = target.GetComponent<SpriteRenderer>();
                // Sorting order 1 draws the object above the others while it moves to the first
                // position. The later value of -2 puts it behind them for the second leg.
                targetRenderer.sortingOrder = 1;
                target.transform.DOScale(0.4f, 0.7f).SetEase(Ease.Linear);
                target.transform.DOMove(ghiozdanPosition.position, 0.7f).SetEase(Ease.Linear).OnComplete(delegate ()
                {
                    targetRenderer.sortingOrder = -2;
                    target.transform.DOMove(ghiozdanPosition2.position, 0.5f).SetEase(Ease.Linear).OnComplete(delegate ()
                    {
                        target.SetActive(false);
                        GoodEffectDone();
                    });
                });
                



                return;
            }
            else
            {
                Debug.Log("Bad click!");

                // The life check comes first, so the last wrong click ends the game without the
                // bad sound or a recorded answer.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    canClick = false;

                    Debug.Log("END GAME BAD!");
                    die(CGExitType.bad_performance);
                    return;
                }

                _badFXSoundclip.Play();

                RegisterAnswer(clickedAnswerIndex, false);

                TimsMouth.Play("sad");

                target.transform.DOScale(0.01f, 0.01f).SetEase(Ease.Linear);
                target.gameObject.SetActive(false);
                alreadyClicked.Add(target);
            }

            
            
            
        }
    }


    

    private void GoodEffectDone()
    {
        asked++;
        // Counted only on correct answers, so with toAsk 6 the sixth finished flight ends the
        // game.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
            return;
        }
        DoAsk();
    }

    private void DoRelisten(GameObject target, MouseEventType type)
    {
        // Replays only while clicks are allowed and the clip is silent. This keeps it from
        // overlapping itself or running during the success flight.
        if (type == MouseEventType.MouseClick && canClick && !_sManager.IsPlaying(_soundClips[currentAnswerIndex]))
        {
            TimsMouth.Play("talk");
            _soundClips[currentAnswerIndex].Play().SoundComplete += SoundComplete;
        }
    }
}

/*
 * Runs a wheel-spin quiz: clicking the wheel spins it to a random slot, and the voice clip for the
 * image on that slot plays. The player then clicks the season that goodSeasonIndexes assigns to
 * that image. canClickWheel is true only between rounds, and canClick only from when a spin
 * settles until the correct season is chosen. A correct click plays that season's clip. When the
 * clip completes, the game either finishes after toAsk questions or hides the used slot and
 * re-enables the wheel. Wrong clicks hide the season and cost a life, and the game ends when lives
 * run out.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Data.Interfaces;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.SubSceneManager;
using EduUtils.Visual;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class WheelSpinForSeasons : StarsMainGameScript<int>
{
    public LifeHUD lifeHUD;
    
    public float moveTime = .6f;

    public int toAsk = 8;
    
    public AudioClip[] imagesClips;
    public AudioClip[] seasonClips;
    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;
    public ParticleSystemCleaner goodEffect;

    public Ease ease;
    public GameObject wheel;
    public GameObject[] seasons;
    public ObjectSequence[] imagesOnWheel;
    /// <summary>
    /// Indexed by image child index, not by wheel slot: goodSeasonIndexes[i] is the position in
    /// seasons of the right answer for image i.
    /// </summary>
    public int[] goodSeasonIndexes;
    public GameObject relistenButton;
    [SerializeField]
    private int asked=0;
    private bool canClickWheel;
    private bool canClick;
    
    private Randomizer rndWheel;
    private Randomizer rndImage;

    private int currentImageIndex;
    private int imageIndex;
    private List<GameObject> alreadyClicked;

    private SoundManager _sManager;
    private List<SoundClip> imageSoundClips;
    private List<SoundClip> seasonSoundClips;
    private SoundClip _goodFXSoundclip;
    private SoundClip _badFXSoundclip;

    void Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        imageSoundClips = _sManager.addSounds(imagesClips, "VOICE");
        seasonSoundClips = _sManager.addSounds(seasonClips, "VOICE");
        _goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundclip = _sManager.addSound(_badFXClip, "SFX");
        foreach (var season in seasons)
        {
            season.AddComponent<MouseEventSystem>().MouseEvent += SeasonClicked;
        }

        // Every slot gets a child index from one randomizer built over the first slot's children,
        // so the other slots' children must line up with those of the first slot.
        rndImage = new Randomizer(imagesOnWheel[0].children, false);
        foreach (var imageOnWheel in imagesOnWheel)
        {
            imageOnWheel.setCurrentChildIndex(rndImage.getRandom(false));
        }
        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
        rndWheel = new Randomizer(0, 7, true);
        wheel.AddComponent<MouseEventSystem>().MouseEvent += SpinWheel;
        canClickWheel = true;
    }

    private void SpinWheel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClickWheel)
        {
            canClickWheel = false;
            foreach (var season in seasons)
            {
                if (!season.activeSelf)
                {
                    season.SetActive(true);
                }
            }
            // Resetting the rotation before each spin makes the final angle absolute instead of
            // adding to the previous spin.
            wheel.transform.rotation = Quaternion.identity;
            int rndIndex = rndWheel.getRandom(false);
            currentImageIndex = rndIndex;
            if (currentImageIndex < 0)
            {
                currentImageIndex += 6;
            }
            imageIndex = imagesOnWheel[currentImageIndex].CurrentChildIndex.Value;
            // Each slot is 45 degrees, plus 40 extra eighth-turns. For example, rndIndex 3 gives
            // -45 * 43 = -1935 degrees, which is five full turns and then 135 degrees.
            float rotation = -45 * (40 + rndIndex);
            wheel.transform.DORotate(new Vector3(0,0,rotation), 3, RotateMode.FastBeyond360).SetEase(ease).OnComplete(DoAsk);
        }
    }

    private void DoAsk()
    {
        // asked counts questions posed, not correct answers, and it is checked after the correct
        // season's clip finishes.
        asked++;
        RegisterQuestion();
        alreadyClicked = new List<GameObject>();
        canClick = true;
        imageSoundClips[imageIndex].Play();
    }


    private void SeasonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            if (!alreadyClicked.Contains(target))
            {
                int targetIndex = System.Array.IndexOf(seasons, target);
                if (targetIndex == goodSeasonIndexes[imageIndex])
                {
                    canClick = false;
                    Debug.Log("Good click!");
                    _goodFXSoundclip.Play();
                    RegisterAnswer(targetIndex, true);
                    foreach (var season in seasons)
                    {
                        if (season != target)
                        {
                            season.SetActive(false);
                        }
                    }
                    Instantiate(goodEffect, target.transform.position, Quaternion.identity);
                    // The completion of the season's clip, not the particle effect, drives the
                    // next step.
                    seasonSoundClips[targetIndex].Play().SoundComplete += SeasonSoundComplete;
                }
                else
                {
                    Debug.Log("Bad click!");
                    // On the final life the game ends before the bad sound plays or the answer is
                    // registered.
                    if (lifeHUD.decreaseLifes() <= 0)
                    {
                        canClick = false;
                        Debug.Log("END GAME BAD!");
                        die(CGExitType.bad_performance);
                        return;    
                    }
                    _badFXSoundclip.Play();
                    RegisterAnswer(targetIndex, false);
                    target.gameObject.SetActive(false);
                    alreadyClicked.Add(target);
                }
            }
        }
    }

    private void SeasonSoundComplete(AudibleSound sound)
    {
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
            return;    
        }
        // The used slot's image stays hidden for the rest of the game; seasons hidden this round
        // come back on the next spin.
        imagesOnWheel[currentImageIndex].gameObject.SetActive(false);
        canClickWheel = true;
    }
    
    private void DoRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                if (!_sManager.IsPlaying(imageSoundClips[imageIndex]))
                {
                    imageSoundClips[imageIndex].Play();
                }
            }
        }
    }

}

/*
 * Runs a listen-and-pick quiz: each round plays the voice clip for a randomly chosen sentence, and
 * the player must click the one image showing the same child index. Start registers sounds and
 * click handlers and moves the images and sentence away from their scene positions. DoAsk fills
 * the images and tweens everything back in. A correct click hides the other images and spawns an
 * effect whose completion tweens them out and calls DoAsk again. Wrong clicks cost lives, and die
 * ends the game after toAsk correct rounds or when lives run out.
 */
using System.Collections.Generic;
using EduUtils.Data.Interfaces;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using EduUtils.Events;
using DG.Tweening;
using Random = UnityEngine.Random;

public class ListenAndMatch : StarsMainGameScript<int>
{
    public LifeHUD lifeHUD;
    public float moveTime = .6f;
    
    /// <summary>
    /// The clip order must follow the sentence children, because the clip list is indexed with the
    /// sentence index.
    /// </summary>
    public AudioClip[] _clips;
    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;
    public ParticleSystemCleaner goodEffect;

    public int toAsk = 6;
    public GameObject relistenButton;
    
    public ObjectSequence sentence;
    public ObjectSequence[] images;
    /// <summary>
    /// Count of correctly answered rounds, compared against toAsk.
    /// </summary>
    [SerializeField] private int asked = 0;
    /// <summary>
    /// Gates image and relisten clicks. It is true from the moment the sentence finishes tweening
    /// in until a correct click or the final lost life.
    /// </summary>
    private bool canClick = false;
    private Randomizer rndSentence;
    private Randomizer rndBadSentence;

    private int currentSentenceIndex;
    private int correctImageIndex;

    private List<ObjectSequence> alreadyClicked;
    private Vector3[] originalImagePositions;
    private Vector3 originalSentencePosition;
    
    private SoundManager _sManager;
    private List<SoundClip> _soundClips;
    private SoundClip _goodFXSoundclip;
    private SoundClip _badFXSoundclip;
    #region Unity API

    void Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _soundClips = _sManager.addSounds(_clips, "VOICE");
        _goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundclip = _sManager.addSound(_badFXClip, "SFX");
        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
        // Kept so each round can tween the images back to where they were placed in the scene.
        originalImagePositions = new Vector3[images.Length];
        for (int i = 0; i < images.Length; i++)
        {
            images[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ImageClicked;
            originalImagePositions[i] = images[i].transform.position;
            // Images start at y = -8 and the sentence at y = 8; DoAsk tweens both back to their
            // stored positions.
            images[i].transform.position = new Vector3(images[i].transform.position.x,-8,images[i].transform.position.z);
        }

        originalSentencePosition = sentence.transform.position;
        sentence.transform.position = new Vector3(sentence.transform.position.x,8,sentence.transform.position.z);
        // Two separate randomizers over the sentence children: one picks the asked sentence, the
        // other supplies distractor indices.
        rndSentence = new Randomizer(sentence.children, true);
        rndBadSentence = new Randomizer(sentence.children, true);
        
        DoAsk();
    }

    #endregion

    private void DoAsk()
    {
        RegisterQuestion();
        alreadyClicked = new List<ObjectSequence>();
        currentSentenceIndex = rndSentence.getRandom(false);
        sentence.setCurrentChildIndex(currentSentenceIndex);

        correctImageIndex = Random.Range(0, images.Length);

        int badIndexTmp;
        List<int> usedIndexes = new List<int>();
        // Seeding with the asked index keeps distractors from repeating it. Each chosen distractor
        // is added too, so all images in a round differ.
        usedIndexes.Add(currentSentenceIndex);
        
        for (int i = 0; i < images.Length; i++)
        {
            if (!images[i].gameObject.activeSelf)
            {
                images[i].gameObject.SetActive(true);
            }
            if (i == correctImageIndex)
            {
                images[i].setCurrentChildIndex(currentSentenceIndex);
            }
            else
            {
                // Draws until it finds an index that is unused and not paired with the asked one.
                // For example, with sentence 2 the indices 4 and 6 are rejected; 3 and 5 reject
                // each other, and so do any two of 8, 9 and 0.
                while (true)
                {
                    badIndexTmp = rndBadSentence.getRandom(false);
                    if (!usedIndexes.Contains(badIndexTmp))
                    {
                        if (currentSentenceIndex==2 && badIndexTmp==4)
                        {
                            continue;
                        }
                        if (currentSentenceIndex==2 && badIndexTmp==6)
                        {
                            continue;
                        }
                        if (currentSentenceIndex==4 && badIndexTmp==2)
                        {
                            continue;
                        }
                        if (currentSentenceIndex==4 && badIndexTmp==6)
                        {
                            continue;
                        }
                        if (currentSentenceIndex==6 && badIndexTmp==2)
                        {
                            continue;
                        }
                        if (currentSentenceIndex==6 && badIndexTmp==4)
                        {
                            continue;
                        }

                        if (currentSentenceIndex == 5 && badIndexTmp == 3)
                        {
                            continue;
                        }

                        if (currentSentenceIndex == 3 && badIndexTmp == 5)
                        {
                            continue;
                        }

                        if (currentSentenceIndex == 8 && badIndexTmp == 9)
                        {
                            continue;
                        }

                        if (currentSentenceIndex == 8 && badIndexTmp == 0)
                        {
                            continue;
                        }

                        if (currentSentenceIndex == 9 && badIndexTmp == 8)
                        {
                            continue;
                        }

                        if (currentSentenceIndex == 9 && badIndexTmp == 0)
                        {
                            continue;
                        }

                        if (currentSentenceIndex == 0 && badIndexTmp == 8)
                        {
                            continue;
                        }

                        if (currentSentenceIndex == 0 && badIndexTmp == 9)
                        {
                            continue;
                        }
                        break;
                    }
                }

                usedIndexes.Add(badIndexTmp);
                images[i].setCurrentChildIndex(badIndexTmp);
            }
            
            images[i].transform.DOMove(originalImagePositions[i], moveTime).SetEase(Ease.Linear);
        }
        
        // The voice plays and clicking opens only once the sentence has arrived, so clicks during
        // the slide-in are ignored.
        sentence.transform.DOMove(originalSentencePosition, moveTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            _soundClips[currentSentenceIndex].Play();
            canClick = true;
        });
    }

    private void ImageClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            if (!alreadyClicked.Contains(target))
            {
                // The image's position in the images array is the slot compared with
                // correctImageIndex and passed to RegisterAnswer.
                int targetIndex = System.Array.IndexOf(images, target);
                if (targetIndex == correctImageIndex)
                {
                    // Closing the gate first blocks further clicks while the effect plays.
                    canClick = false;
                    Debug.Log("Good click!");
                    _goodFXSoundclip.Play();
                    RegisterAnswer(targetIndex, true);
                    foreach (var obj in images)
                    {
                        if (obj != target)
                        {
                            obj.gameObject.SetActive(false);
                        }
                    }
                    ParticleSystemCleaner effect = Instantiate(goodEffect, target.transform.position, Quaternion.identity);
                    // The next round is driven by the effect finishing, through GoodEffectDone.
                    effect.ParticleSystemDone += GoodEffectDone;
                }
                else
                {
                    Debug.Log("Bad click!");
                    // The return value is treated as lives left. At zero or below the game ends at
                    // once, before the bad sound plays or the answer is registered.
                    if (lifeHUD.decreaseLifes() <= 0)
                    {
                        canClick = false;
                        Debug.Log("END GAME BAD!");
                        die(CGExitType.bad_performance);
                        return;
                    }
                    _badFXSoundclip.Play();
                    RegisterAnswer(targetIndex, false);
                    // A wrong image is hidden and remembered so it cannot count twice in this
                    // round; DoAsk reactivates it next round.
                    target.gameObject.SetActive(false);
                    alreadyClicked.Add(target);
                }
            }
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        asked++;
        // Reaching toAsk ends the game. Otherwise the images move down to y = -8 and the sentence
        // up to y = 8, and DoAsk runs when the sentence tween completes.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
        }
        else
        {
            for (int i = 0; i < images.Length; i++)
            {
                images[i].transform.DOMove(new Vector3(images[i].transform.position.x,-8,images[i].transform.position.z), moveTime);
            }
            
            sentence.transform.DOMove(new Vector3(sentence.transform.position.x, 8, sentence.transform.position.z), moveTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                DoAsk();
            });
        }
    }

    private void DoRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // Replays the current voice only while answers are allowed and the clip is not
                // already playing, so repeated presses never overlap.
                if (!_sManager.IsPlaying(_soundClips[currentSentenceIndex]))
                {
                    _soundClips[currentSentenceIndex].Play();
                }
            }
        }
    }

}

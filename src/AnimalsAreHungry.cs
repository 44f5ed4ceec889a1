/*
 * Runs a round-based picking game in which an image sequence shows a random child and each button
 * sequence shows a child of the same set, with one button matching the image. Start moves the
 * buttons and text to y 8 and the image to y -10, and DoAsk slides them back to their layout
 * positions. A correct click plays the clip for that child, and its completion in SoundComplete
 * either ends the game or slides everything away and calls DoAsk again. A wrong click costs a life
 * and hides that button. canClick is set only when the slide-in finishes and is cleared by a
 * correct click.
 */
using System.Collections.Generic;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class AnimalsAreHungry : StarsMainGameScript<int>
{
    public LifeHUD lifeHUD;
    public AudioClip[] _clips;
    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;
    public ParticleSystemCleaner goodEffect;
    public Transform text;
    public ObjectSequence image;
    public ObjectSequence[] buttons;
    /// <summary>
    /// Count of rounds whose voice clip has finished after a correct click; SoundComplete compares
    /// it with toAsk.
    /// </summary>
    [SerializeField] private int asked;
    private bool canClick;
    private Randomizer rndImage;
    private Randomizer rndBadImage;
    private int currentImageIndex;
    private int correctButtonIndex;
    private List<ObjectSequence> alreadyClicked;
    /// <summary>
    /// Layout positions captured in Start before the items are moved away; every slide-in in DoAsk
    /// returns to these.
    /// </summary>
    private Vector3[] originalButtonPositions;
    private Vector3 originalImagePosition;
    private Vector3 originalTextPosition;
    public float moveTime = 0.3f;
    /// <summary>
    /// Makes the last voice clip play only once, after the first slide-in completes.
    /// </summary>
    private bool firstSoundAsked;

    // Game variables
    private SoundManager _sManager;
    private List<SoundClip> _soundClips;
    private SoundClip _goodFXSoundclip;
    private SoundClip _badFXSoundclip;

    /// <summary>
    /// Number of correct rounds before the game ends as finished; with 6, the sixth completed voice
    /// clip calls die.
    /// </summary>
    public int toAsk = 6;

    // Start is called before the first frame update
    void Start()
    {
        // Initialize sound system.
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _soundClips = _sManager.addSounds(_clips, SoundType.voice);
        _goodFXSoundclip = _sManager.addSound(_goodFXClip, SoundType.soundFx);
        _badFXSoundclip = _sManager.addSound(_badFXClip, SoundType.soundFx);
        originalButtonPositions = new Vector3[buttons.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ImageClicked;
            originalButtonPositions[i] = buttons[i].transform.position;
            // Moves each button to y 8, keeping x and z, so DoAsk can tween it back into place.
            buttons[i].transform.position = new Vector3(buttons[i].transform.position.x, 8, buttons[i].transform.position.z);            
        }
        originalTextPosition = text.position;
        text.position = new Vector3(text.position.x, 8, text.position.z);
        originalImagePosition = image.transform.position;
        image.transform.position = new Vector3(image.transform.position.x, -10, image.transform.position.z);
        // Two randomizers over the same image children: rndImage picks the asked child, and
        // rndBadImage fills the wrong buttons.
        rndImage = new Randomizer(image.children, true);
        rndBadImage = new Randomizer(image.children, true);
        DoAsk();
    }

    private void DoAsk()
    {
        RegisterQuestion();
        alreadyClicked = new List<ObjectSequence>();
        currentImageIndex = rndImage.getRandom(false);
        image.setCurrentChildIndex(currentImageIndex);
        // Random.Range with ints excludes the upper bound, so with 3 buttons this yields 0, 1 or
        // 2.
        correctButtonIndex = Random.Range(0, buttons.Length);
        List<int> addedIndexes = new List<int>();
        addedIndexes.Add(currentImageIndex);

        for (int i = 0; i < buttons.Length; i++)
        {
            // Buttons hidden in the previous round, by a wrong click or after a correct one, are
            // shown again here.
            if (!buttons[i].gameObject.activeSelf)
            {
                buttons[i].gameObject.SetActive(true);
            }

            if (i == correctButtonIndex)
            {
                buttons[i].setCurrentChildIndex(currentImageIndex);
            }
            else
            {
                int random;
                // Redraws until the index is neither the asked one nor already used on another
                // wrong button. Each button gets a distinct index, so the image sequence needs at
                // least as many children as there are buttons, or this loop cannot end.
                do
                {
                    random = rndBadImage.getRandom(false);
                } while (addedIndexes.Contains(random));
                addedIndexes.Add(random);
                buttons[i].setCurrentChildIndex(random);
            }

            buttons[i].transform.DOMove(originalButtonPositions[i], this.moveTime).SetEase(Ease.Linear);
        }
        text.DOMove(originalTextPosition, this.moveTime).SetEase(Ease.Linear);
        // Clicks stay blocked until the image tween completes; only then is canClick set.
        image.transform.DOMove(originalImagePosition, this.moveTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (!firstSoundAsked)
            {
                firstSoundAsked = true;
                _soundClips[_soundClips.Count-1].Play();
            }
            canClick = true;
        });
    }
    
    private void ImageClicked(ObjectSequence target, MouseEventType type)
    {
        // Ignores hover events, clicks made while canClick is false, and buttons already marked
        // wrong this round.
        if (type == MouseEventType.CLICK && canClick && !alreadyClicked.Contains(target))
        {
            int targetIndex = System.Array.IndexOf(buttons, target);
            if (targetIndex == correctButtonIndex)
            {
                // Good
                canClick = false;
                Debug.Log("Good click!");
                // Stops all sounds only while the last clip, played on the first round, is still
                // running.
                if (_sManager.IsPlaying(_soundClips[_soundClips.Count-1]))
                {
                    _sManager.StopAll();
                }
                _goodFXSoundclip.Play();
                RegisterAnswer(targetIndex, true);
                foreach (var button in buttons)
                {
                    if (button != target)
                    {
                        button.gameObject.SetActive(false);    
                    }
                }

                Instantiate(goodEffect, target.transform.position, Quaternion.identity);
                // Voice clips are indexed like the image children. SoundComplete is subscribed on
                // this play and drives the next round.
                _soundClips[currentImageIndex].Play().SoundComplete += SoundComplete;
            }
            else
            {
                // Bad
                Debug.Log("Bad click!");
                // decreaseLifes returns the remaining count. At 0 or below the game ends here; the
                // bad sound, the record and the hiding below run only while lives remain.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD!");
                    die(CGExitType.bad_performance);
                }
                else
                {
                    _badFXSoundclip.Play();
                    RegisterAnswer(targetIndex, false);
                    target.gameObject.SetActive(false);
                    alreadyClicked.Add(target);
                }
            }
        }
    }

    private void SoundComplete(AudibleSound sound)
    {
        asked++;
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
        }
        else
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                // Sends the buttons back to y 8 from wherever they are. This tween uses DOTween's
                // default ease, unlike the linear text and image tweens.
                buttons[i].transform.DOMove(new Vector3(buttons[i].transform.position.x, 8, buttons[i].transform.position.z), this.moveTime);            
            }
            text.DOMove(new Vector3(text.position.x, 8, text.position.z), this.moveTime).SetEase(Ease.Linear);
            // DoAsk starts the next round only once the image tween completes.
            image.transform.DOMove(new Vector3(image.transform.position.x, -10, image.transform.position.z), this.moveTime).SetEase(Ease.Linear).OnComplete(DoAsk);
        }
    }
}

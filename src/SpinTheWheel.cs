/*
 * Runs a spin-and-choose word game: clicking the wheel spins it to a random sector, and that
 * sector's image sets the round's question. DoAsk fills the word sequences and slides them in,
 * then SayImage plays the image clip followed by its sentence clip and opens input. A word is
 * correct when its child index is listed in goodWordIndexes for that image. A correct click hides
 * the other words and plays the word clip; when it ends, the game either finishes after toAsk
 * rounds or hides that wheel image, slides the words out and reopens the wheel. Wrong clicks cost
 * lives and hide the word, and running out of lives ends the game.
 */
using System.Collections.Generic;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Data.RuleSet;
public class SpinTheWheel : StarsMainGameScript<int>
{
    #region INSPECTOR FIELDS

    public float moveTime = 0.6f;
    public int toAsk = 6;
    public LifeHUD lifeHUD;
    public AudioClip[] imagesClips;
    public AudioClip[] sentenceClips;
    public AudioClip[] wordClips;
    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;
    public ParticleSystemCleaner goodEffect;
    public Ease ease;
    public GameObject wheel;
    public ObjectSequence[] words;
    public ObjectSequence[] imagesOnWheel;
    public GameObject relistenButton;

    /// <summary>
    /// Indexed by image index; holds the word child indices accepted as correct for that image.
    /// </summary>
    [System.Serializable]
    public struct GoodWordIndexes
    {
        public List<int> goodIndexes;
    }

    public GoodWordIndexes[] goodWordIndexes;

    #endregion

    #region PRIVATE FIELDS

    [SerializeField] private int asked;

    /// <summary>
    /// Spinning is allowed only between rounds, and word clicks are allowed only once SayImage has
    /// started the prompt.
    /// </summary>
    private bool canClickWheel;
    private bool canClick;
    private Randomizer rndWord;
    private Randomizer rndWheel;
    private Randomizer rndImage;
    private int currentImageIndex;
    private List<ObjectSequence> alreadyClicked;
    private Vector3[] originalWordPositions;
    /// <summary>
    /// Child index of the image on the chosen wheel slot; it indexes the image clips, sentence
    /// clips and goodWordIndexes.
    /// </summary>
    private int imageIndex;

    private SoundManager _sManager;

    private List<SoundClip> imageSoundClips;
    private List<SoundClip> sentenceSoundClips;
    private List<SoundClip> wordSoundClips;

    private SoundClip _goodFXSoundclip;
    private SoundClip _badFXSoundclip;

    #endregion

    #region MAIN METHODS

    void Start()
    {
        EduUtils.Sound.SoundManager.reset(); // Prima di 'getInstance' assicurati di aver fatto il reset
        _sManager = SoundManager.getInstance();

        imageSoundClips = _sManager.addSounds(imagesClips, "VOICE");
        sentenceSoundClips = _sManager.addSounds(sentenceClips, "VOICE");
        wordSoundClips = _sManager.addSounds(wordClips, "VOICE");

        _goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundclip = _sManager.addSound(_badFXClip, "SFX");

        originalWordPositions = new Vector3[words.Length];

        for (int i = 0; i < words.Length; i++)
        {
            words[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += WordClicked;
            originalWordPositions[i] = words[i].transform.position;
            // Words start off screen at x = 14, and DoAsk slides them back to the stored
            // positions.
            words[i].transform.position = new Vector3(14, words[i].transform.position.y, words[i].transform.position.z);
        }

        rndImage = new Randomizer(imagesOnWheel[0].children, false);

        // Each wheel slot shows a randomly chosen image child.
        for (int i = 0; i < imagesOnWheel.Length; i++)
        {
            imagesOnWheel[i].setCurrentChildIndex(rndImage.getRandom(false));
        }

        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
        rndWheel = new Randomizer(0, 5, true);
        wheel.AddComponent<MouseEventSystem>().MouseEvent += SpinWheel;
        rndWord = new Randomizer(words[0].children, true);
        canClickWheel = true;
    }

    private void SpinWheel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseUp && canClickWheel)
        {
            canClickWheel = false;
            wheel.transform.rotation = Quaternion.identity;
            int randomRotation = rndWheel.getRandom();
            // Maps the drawn sector to a wheel slot by stepping back two places with wrap-around;
            // for example, a draw of 1 gives slot 5 and a draw of 3 gives slot 1.
            currentImageIndex = randomRotation - 2;
            if (currentImageIndex < 0) currentImageIndex += 6;
            imageIndex = imagesOnWheel[currentImageIndex].CurrentChildIndex;

            // The rotation starts from identity and turns 60 degrees per step for 40 steps plus
            // the draw; for example, a draw of 1 gives -2460 degrees, and FastBeyond360 keeps the
            // full spin instead of the shortest path.
            float finalRotation = -60f * (40 + randomRotation);

            wheel.transform.DORotate(new Vector3(0f, 0f, finalRotation), 3f, RotateMode.FastBeyond360)
                .SetEase(ease).OnComplete(() => DoAsk());
        }

    }

    private void DoAsk()
    {
        asked++;
        RegisterQuestion();
        alreadyClicked = new List<ObjectSequence>();

        for (int i = 0; i < words.Length; i++)
        {
            if (!words[i].gameObject.activeSelf) words[i].gameObject.SetActive(true);
            // Each word gets a random child, and the randomizer's rule is reset once all words are
            // filled.
            words[i].setCurrentChildIndex(rndWord.getRandom(false));
            words[i].transform.DOMove(originalWordPositions[i], moveTime).SetEase(Ease.Linear);
        }


        rndWord.randomRule.Reset();
        // SayImage runs just after the words finish sliding in.
        Invoke("SayImage", moveTime + 0.01f);
    }

    private void SayImage()
    {
        canClick = true;
        // The SoundComplete handler plays the sentence right after the image clip.
        imageSoundClips[imageIndex].Play().SoundComplete += ImageSoundComplete;
    }

    private void ImageSoundComplete(AudibleSound sound)
    {
        sentenceSoundClips[imageIndex].Play();
    }

    private void WordClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MouseUp && canClick && !alreadyClicked.Contains(target))
        {
            int targetIndex = System.Array.IndexOf(words, target);
            // Correctness depends on the word's shown child, not its slot in words; targetIndex is
            // only what gets registered.
            if (goodWordIndexes[imageIndex].goodIndexes.Contains(target.CurrentChildIndex))
            {
                canClick = false;

                // Cuts the prompt if it is still playing so the word clip can be heard.
                if (_sManager.IsPlaying(sentenceSoundClips[imageIndex]) || _sManager.IsPlaying(imageSoundClips[imageIndex])) _sManager.StopAll();

                Debug.Log("Good click!");
                _goodFXSoundclip.Play();
                RegisterAnswer(targetIndex, true);
                foreach (ObjectSequence w in words)
                {
                    if (w != target)
                    {
                        w.gameObject.SetActive(false);
                    }
                }
                Instantiate(goodEffect, target.transform.position, Quaternion.identity);
                wordSoundClips[target.CurrentChildIndex].Play().SoundComplete += WordSoundComplete;
            }
            else
            {
                Debug.Log("Bad click!");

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

    private void WordSoundComplete(AudibleSound sound)
    {
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
        }
        else
        {
            // Hides the used slot's image before the next spin.
            imagesOnWheel[currentImageIndex].gameObject.SetActive(false);

            for (int i = 0; i < words.Length; i++)
            {
                words[i].transform.DOMove(new Vector3(14, words[i].transform.position.y, words[i].transform.position.z), moveTime);
            }

            // The wheel reopens only after the words have slid out.
            Invoke("WordsFinishedHiding", moveTime + 0.01f);
        }
    }

    private void WordsFinishedHiding()
    {
        canClickWheel = true;
    }

    private void DoRelisten(GameObject target, MouseEventType type)
    {
        // Replays the image clip and, through ImageSoundComplete, the sentence, but only when
        // neither clip is playing.
        if (type == MouseEventType.MouseUp && canClick && !_sManager.IsPlaying(sentenceSoundClips[imageIndex]) && !_sManager.IsPlaying(imageSoundClips[imageIndex]))
        {
            imageSoundClips[imageIndex].Play().SoundComplete += ImageSoundComplete;
        }
    }
    #endregion
}

/*
 * Runs a sentence round game: a sentence and a matching image are shown, the sentence is read
 * aloud, and the player clicks the word card that fits among several cards. Start registers the
 * sounds, parks the sentence, image and cards off screen and calls DoAsk, which picks a sentence,
 * one of its allowed images, the word named by that image and distinct decoy words, then slides
 * everything in and opens input when the sentence arrives. A correct click drives a chain of
 * tweens: the chameleon turns its head, shoots its tongue at the fly for the chosen slot, and a
 * copy of the word flies into the sentence. The last callback spawns an effect whose handler
 * GoodEffectDone slides everything out and calls DoAsk again, while wrong clicks cost a life and
 * briefly switch the chameleon's body sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Interface;

public class WhoAreThey : StarsMainGameScript<int>
{
    public LifeHUD lifeHUD;

    public float moveTime = 0.6f;
    /// <summary>
    /// Duration of each chameleon head rotation.
    /// </summary>
    public float headMoveSpeed = 0.5f;
    public int toAsk = 6;

    public AudioClip[] _sentenceClips;
    /// <summary>
    /// Word clips; GetSoundIndex matches their names, and their order must follow the children of
    /// each word card and of wordThatWillFlySequence, since one index selects all three.
    /// </summary>
    public AudioClip[] _wordClips;

    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;

    public ParticleSystemCleaner goodEffect;


    public GameObject relistenButton;

    public ObjectSequence sentence;
    public ObjectSequence sentenceImage;
    /// <summary>
    /// Parallel to words: each card is moved, shown and hidden through the parent transform at the
    /// same index.
    /// </summary>
    public Transform[] wordsParentTransforms;
    public ObjectSequence[] words;
    public ObjectSequence cameleonBodySequence;
    public Transform cameleonRotatingHeadTransfrom;
    public Transform cameleonTongueTransform;
    public Transform cameleonTongueStartPoint;
    public Transform flyToBeEatenTransform;
    /// <summary>
    /// One per card slot; the correct slot's entry gives where the fly to be eaten appears.
    /// </summary>
    public GameObject[] fliesToBeHidden;
    /// <summary>
    /// Copy of the correct word that flies into the sentence; it is parented to the sentence during
    /// the animation and detached again in DoAsk.
    /// </summary>
    public ObjectSequence wordThatWillFlySequence;


    /// <summary>
    /// Lists the sentenceImage child indices allowed for one sentence; entries of
    /// sentenceToKinIndexes are indexed by sentence child index.
    /// </summary>
    [Serializable]
    public struct KinIndexes
    {
        public int[] kinIndexes;
    }

    public KinIndexes[] sentenceToKinIndexes;

    /// <summary>
    /// Rounds completed; it is incremented in GoodEffectDone, so the game ends after the toAsk-th
    /// correct answer.
    /// </summary>
    [SerializeField]
    private int asked = 0;
    private bool canClick = false;
    private Randomizer rndSentence;
    private Randomizer rndWord;

    private int currentSentenceIndex = 0;
    private int currentImageIndex = 0;
    private int correctImageIndex = 0;
    private List<ObjectSequence> alreadyClicked;
    private Vector3[] originalWordPositions;
    private Vector3 originalSentencePosition;
    private Vector3 originalSentenceImagePosition;
    private int currentWordIndex = 0;
    private float cameleonTongOriginalPosX;
    /// <summary>
    /// Pending coroutine that restores the idle body sprite after a wrong click; kept so a correct
    /// click can stop it.
    /// </summary>
    private IEnumerator changeToIdleHead;

    private SoundManager _sManager;
    private List<SoundClip> _sentenceSoundClips;
    private List<SoundClip> _wordSoundClips;
    private SoundClip _goodFXSoundclip;
    private SoundClip _badFXSoundclip;

    void Start()
    {
        SoundManager.reset();

        _sManager = SoundManager.getInstance();

        _sentenceSoundClips = _sManager.addSounds(_sentenceClips, "VOICE");
        _wordSoundClips = _sManager.addSounds(_wordClips, "VOICE");

        _goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundclip = _sManager.addSound(_badFXClip, "SFX");

        cameleonTongOriginalPosX = cameleonTongueTransform.localPosition.x;

        originalWordPositions = new Vector3[words.Length];

        for (int i = 0; i < words.Length; i++)
        {
            // Clicks on a card go to WordClicked, while the saved layout position and the parking
            // height (y 7) apply to its parent transform.
            words[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += WordClicked;
            originalWordPositions[i] = wordsParentTransforms[i].position;
            wordsParentTransforms[i].position = new Vector3(wordsParentTransforms[i].position.x, 7, wordsParentTransforms[i].position.z);

        }

        originalSentencePosition = sentence.transform.position;
        // The sentence parks at y -14 and its image at y -10; DoAsk tweens both back to the saved
        // positions.
        sentence.transform.position = new Vector3(sentence.transform.position.x, -14, sentence.transform.position.z);

        originalSentenceImagePosition = sentenceImage.transform.position;
        sentenceImage.transform.position = new Vector3(sentenceImage.transform.position.x, -10, sentenceImage.transform.position.z);


        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
        rndSentence = new Randomizer(sentence.children, true);
        // Decoy word indices are drawn over the children of the first card, so every card needs
        // the same child list.
        rndWord = new Randomizer(words[0].children, true);

        DoAsk();
    }

    void DoAsk()
    {
        RegisterQuestion();
        alreadyClicked = new List<ObjectSequence>();
        // The flying word was parented to the sentence in the last round; detaching and hiding it
        // clears it before the new sentence is shown.
        wordThatWillFlySequence.transform.parent = null;
        wordThatWillFlySequence.gameObject.SetActive(false);
        flyToBeEatenTransform.gameObject.SetActive(false);

        currentSentenceIndex = rndSentence.getRandom();
        Debug.Log("currentSentenceIndex: " + currentSentenceIndex);
        sentence.setCurrentChildIndex(currentSentenceIndex);

        // A sentence with one allowed image uses it directly; otherwise one is picked at random,
        // e.g. kinIndexes {2, 5} gives image 2 or 5.
        if (sentenceToKinIndexes[currentSentenceIndex].kinIndexes.Length == 1)
            currentImageIndex = sentenceToKinIndexes[currentSentenceIndex].kinIndexes[0];
        else
        {
            int j = UnityEngine.Random.Range(0, sentenceToKinIndexes[currentSentenceIndex].kinIndexes.Length);
            currentImageIndex = sentenceToKinIndexes[currentSentenceIndex].kinIndexes[j];
        }

        Debug.Log("currentImageIndex: " + currentImageIndex);
        sentenceImage.setCurrentChildIndex(currentImageIndex);
        // The correct word comes from the image's name, and that index selects the child on the
        // flying word and on the correct card.
        currentWordIndex = GetSoundIndex(sentenceImage.CurrentChild.name);
        wordThatWillFlySequence.setCurrentChildIndex(currentWordIndex);
        Debug.Log("currentWordIndex: " + currentWordIndex);
        // Random slot for the correct card; Range with int bounds excludes words.Length.
        correctImageIndex = UnityEngine.Random.Range(0, words.Length);
        List<int> alreadySelectedIndexes = new List<int>();
        // Seeding with the correct word keeps each decoy distinct from it and from the other
        // decoys.
        alreadySelectedIndexes.Add(currentWordIndex);
        int currentSelectedIndex;

        for (int i = 0; i < words.Length; i++)
        {
            // Cards hidden in the previous round are shown again.
            if (!wordsParentTransforms[i].gameObject.activeSelf)
                wordsParentTransforms[i].gameObject.SetActive(true);

            if (i == correctImageIndex)
            {
                words[i].setCurrentChildIndex(currentWordIndex);
            }
            else
            {
                do
                    currentSelectedIndex = rndWord.getRandom();
                while (alreadySelectedIndexes.Contains(currentSelectedIndex));
                alreadySelectedIndexes.Add(currentSelectedIndex);

                words[i].setCurrentChildIndex(currentSelectedIndex);
            }

            wordsParentTransforms[i].DOMove(originalWordPositions[i], moveTime).SetEase(Ease.Linear);
        }
        sentenceImage.transform.DOMove(originalSentenceImagePosition, moveTime).SetEase(Ease.Linear);
        // Clicks open only when the sentence finishes sliding in, right as it is read aloud.
        sentence.transform.DOMove(originalSentencePosition, moveTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            _sentenceSoundClips[currentSentenceIndex].Play();
            canClick = true;
        });
    }

    /// <summary>
    /// Takes the segment of the image name after the first '_', lowercased, and returns the index
    /// of the word clip with that name ignoring case; e.g. "img_Sun" gives "sun". Returns 0 when
    /// nothing matches, and a name without '_' throws IndexOutOfRangeException.
    /// </summary>
    private int GetSoundIndex(string sentenceImageName)
    {
        int wordIndexForSelectedImageIndex = 0;
        string sentenceImageNamePart = sentenceImageName.Split('_')[1].ToLower();

        for (int i = 0; i < _wordClips.Length; i++)
        {
            if (_wordClips[i].name.ToLower() == sentenceImageNamePart)
            {
                wordIndexForSelectedImageIndex = i;
                break;
            }
        }

        return wordIndexForSelectedImageIndex;
    }

    void WordClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            // Clicks count only while input is open and only on cards not rejected this round.
            if (canClick && !alreadyClicked.Contains(target))
            {
                int targetIndex = System.Array.IndexOf(words, target);

                if (targetIndex == correctImageIndex)
                {
                    // Input stays closed through the whole animation chain; DoAsk reopens it.
                    canClick = false;
                    Debug.Log("Good click!");
                    RegisterAnswer(targetIndex, true);
                    _wordSoundClips[currentWordIndex].Play();

                    for (int i = 0; i < wordsParentTransforms.Length; i++)
                    {
                        if (i != targetIndex)
                            wordsParentTransforms[i].gameObject.SetActive(false);
                    }

                    // Body child 1 is the state a wrong click sets; stopping the pending coroutine
                    // and resetting to child 0 keeps the idle switch from firing mid-animation.
                    if (cameleonBodySequence.CurrentChildIndex == 1)
                    {
                        if (changeToIdleHead != null)
                            StopCoroutine(changeToIdleHead);
                        cameleonBodySequence.setCurrentChildIndex(0);
                    }

                    // The head turns toward the chosen slot: -30 degrees for slot 0, 34 for slot
                    // 2, and 0 for any other slot.
                    float rot = 0;
                    if (correctImageIndex == 0)
                        rot = -30;
                    else if (correctImageIndex == 2)
                        rot = 34;

                    cameleonRotatingHeadTransfrom.DORotate(new Vector3(0, 0, rot), headMoveSpeed).OnComplete(() =>
                    {
                        // Tongue reach per slot as x scale: 0.95 for slot 0, 1.06 for slot 2, and
                        // 0.8 otherwise.
                        float strechAmount = 0.8f;
                        if (correctImageIndex == 0)
                            strechAmount = 0.95f;
                        else if (correctImageIndex == 2)
                            strechAmount = 1.06f;

                        cameleonTongueTransform.DOScaleX(strechAmount, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            flyToBeEatenTransform.position = fliesToBeHidden[correctImageIndex].transform.position;
                            flyToBeEatenTransform.gameObject.SetActive(true);

                            // Parenting the fly to the tongue start point makes it ride along
                            // while the tongue retracts.
                            flyToBeEatenTransform.parent = cameleonTongueStartPoint;

                            // The card is swapped for the flying copy at the same spot, so the
                            // word appears to leave the card.
                            wordThatWillFlySequence.transform.position = words[targetIndex].transform.position;
                            wordsParentTransforms[targetIndex].gameObject.SetActive(false);
                            wordThatWillFlySequence.gameObject.SetActive(true);

                            // The first child of the current sentence sprite is hidden, and its
                            // local x becomes the target of the flying word, which is now a child
                            // of the sentence.
                            Transform wordThatWillFlySequenceCurrentImage = sentence.CurrentChild.transform.GetChild(0);
                            wordThatWillFlySequenceCurrentImage.gameObject.SetActive(false);

                            wordThatWillFlySequence.transform.parent = sentence.transform;
                            wordThatWillFlySequence.transform.DOLocalMove(new Vector3(wordThatWillFlySequenceCurrentImage.localPosition.x, 0, 0), 0.3f).SetEase(Ease.Linear);
                            flyToBeEatenTransform.DOScale(0, 0.3f).SetEase(Ease.Linear);

                            // Retracting the tongue to zero ends the chain; the fly is then
                            // hidden, detached and its scale restored for the next round.
                            cameleonTongueTransform.DOScaleX(0, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                flyToBeEatenTransform.gameObject.SetActive(false);
                                flyToBeEatenTransform.parent = null;
                                flyToBeEatenTransform.DOScale(1, 0.001f).SetEase(Ease.Linear);
                                _goodFXSoundclip.Play();
                                ParticleSystemCleaner effect = Instantiate(goodEffect, sentence.transform.position, Quaternion.identity);
                                // The next round starts when this effect reports completion.
                                effect.ParticleSystemDone += GoodEffectDone;
                            });
                        });
                    });
                }
                else
                {
                    Debug.Log("Bad click!");
                    // decreaseLifes returns the remaining lives; at zero or below the game ends at
                    // once, without registering this answer.
                    if (lifeHUD.decreaseLifes() <= 0)
                    {
                        canClick = false;
                        Debug.Log("END GAME BAD!");
                        die(CGExitType.bad_performance);
                        return;
                    }
                    else
                    {
                        _badFXSoundclip.Play();
                        RegisterAnswer(targetIndex, false);
                        wordsParentTransforms[targetIndex].gameObject.SetActive(false);
                        alreadyClicked.Add(target);
                        // Body child 1 shows a reaction for one second before ChangeToIdleHead
                        // restores child 0.
                        cameleonBodySequence.setCurrentChildIndex(1);

                        changeToIdleHead = ChangeToIdleHead();
                        StartCoroutine(changeToIdleHead);
                    }
                }
            }
        }
    }


    IEnumerator ChangeToIdleHead()
    {
        yield return new WaitForSeconds(1);
        cameleonBodySequence.setCurrentChildIndex(0);
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        asked++;
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
            return;
        }
        else
        {
            // Cards park at y 7, the head returns to zero rotation, and the image and sentence
            // slide down to the heights used in Start.
            for (int i = 0; i < wordsParentTransforms.Length; i++)
            {
                wordsParentTransforms[i].DOMove(new Vector3(wordsParentTransforms[i].position.x, 7, wordsParentTransforms[i].position.z), moveTime);
            }

            cameleonRotatingHeadTransfrom.DORotate(Vector3.zero, headMoveSpeed).SetEase(Ease.Linear);
            sentenceImage.transform.DOMove(new Vector3(sentenceImage.transform.position.x, -10, sentenceImage.transform.position.z), moveTime).SetEase(Ease.Linear);
            // DoAsk runs only when the sentence tween finishes, so the new round is set up after
            // the sentence is off screen.
            sentence.transform.DOMove(new Vector3(sentence.transform.position.x, -14, sentence.transform.position.z), moveTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                DoAsk();
            });
        }
    }

    /// <summary>
    /// Replays the current sentence only while input is open and only if it is not already playing.
    /// </summary>
    private void DoRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (canClick)
            {
                if (!_sManager.IsPlaying(_sentenceSoundClips[currentSentenceIndex]))
                    _sentenceSoundClips[currentSentenceIndex].Play();
            }
        }
    }
}

/*
 * Runs a loop of question rounds: the person sequence shows a randomly drawn question and slides
 * in from x = 12, then plays that question's voice clip and opens clicks on the images. Clicking
 * the image whose index matches the question reveals it and plays the answer clip. When that clip
 * ends, the game either finishes after toAsk rounds or slides the person out and starts the next
 * round. A wrong click costs a life, shrinks that image away and keeps it out of play until the
 * next round; losing the last life ends the game.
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
public class FindTheMissingObjects : StarsMainGameScript<int>
{
    #region INSPECTOR FIELDS

    public float moveTime = 0.6f;
    public int toAsk = 6;
    public LifeHUD lifeHUD;
    public AudioClip[] questionClips;
    public AudioClip[] answerClips;
    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;
    public ParticleSystemCleaner goodEffect;
    public GameObject[] images;
    public SpriteRenderer[] imageRenderers;
    public ObjectSequence person;
    public GameObject lizardTail;
    public GameObject relistenButton;

    #endregion

    #region PRIVATE FIELDS

    /// <summary>
    /// Rounds started so far; it is incremented in DoAsk and checked after a correct answer, so
    /// with toAsk = 6 the sixth correct answer ends the game.
    /// </summary>
    [SerializeField] private int asked;

    private bool canClick;
    private Randomizer rndQuestion;
    private int currentQuestionIndex;
    /// <summary>
    /// Images wrongly clicked this round; DoAsk recreates the list so each image can be clicked
    /// again in a new round.
    /// </summary>
    private List<GameObject> alreadyClicked;
    Vector3 personOriginalPosition;

    private SoundManager _sManager;

    private List<SoundClip> questionSoundClips;
    private List<SoundClip> answerSoundClips;

    private SoundClip _goodFXSoundclip;
    private SoundClip _badFXSoundclip;

    #endregion

    #region MAIN METHODS

    void Start()
    {

        EduUtils.Sound.SoundManager.reset(); // Prima di 'getInstance' assicurati di aver fatto il reset
        _sManager = SoundManager.getInstance();

        questionSoundClips = _sManager.addSounds(questionClips, "VOICE");
        answerSoundClips = _sManager.addSounds(answerClips, "VOICE");

        _goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundclip = _sManager.addSound(_badFXClip, "SFX");

        for (int i = 0; i < images.Length; i++)
        {
           images[i].AddComponent<MouseEventSystem>().MouseEvent += ImageClicked;
        }

        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

        rndQuestion = new Randomizer(person.children, true);
        personOriginalPosition = person.transform.position;
        // Parks the person off screen so DoAsk can slide it back to the stored position.
        person.transform.position = new Vector3(12, person.transform.position.y, person.transform.position.z);
        
        DoAsk();
    }

    private void DoAsk()
    {
        asked++;
        RegisterQuestion();
        alreadyClicked = new List<GameObject>();
        currentQuestionIndex = rndQuestion.getRandom();
        person.setCurrentChildIndex(currentQuestionIndex);

        // Restores any image a wrong click hid and re-enables every collider before the current
        // question's own exclusions are applied below.
        for (int i = 0; i < images.Length; i++)
        {
            if (!images[i].activeSelf)
            {
                images[i].SetActive(true);
                images[i].transform.DOScale(1f, moveTime).SetEase(Ease.Linear);
            }

            Collider2D imageCollider = images[i].GetComponent<Collider2D>();

            if (!imageCollider.enabled) imageCollider.enabled = true;
        }

        // The list comes from the correct image's ObjectsToDisable component; each entry indexes
        // into images, and those colliders stay off for this round.
        int[] toDisable = images[currentQuestionIndex].GetComponent<ObjectsToDisable>().toDisable;

        foreach (int i in toDisable)
        {
            images[i].GetComponent<Collider2D>().enabled = false;
        }
       
        // Clicks stay closed until the slide ends, when CanClick plays the question and opens
        // input.
        person.transform.
            DOMove(personOriginalPosition, moveTime).SetEase(Ease.Linear).OnComplete(() => CanClick());
    }

    private void CanClick()
    {
        questionSoundClips[currentQuestionIndex].Play();
        canClick = true;
    }

    private void ImageClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseUp && canClick && !alreadyClicked.Contains(target))
        {
            int targetIndex = System.Array.IndexOf(images, target);
            if ( targetIndex == currentQuestionIndex)
            {
                canClick = false;

                Debug.Log("Good click!");
                _goodFXSoundclip.Play();
                RegisterAnswer(targetIndex, true);
                if(targetIndex == 10) lizardTail.SetActive(false);
                // Raising alpha to 1 makes the correct image fully opaque.
                var _color = imageRenderers[targetIndex].color;
                _color.a = 1f;
                imageRenderers[targetIndex].color = _color;
                Instantiate(goodEffect, target.transform.position, Quaternion.identity);
                answerSoundClips[currentQuestionIndex].Play().SoundComplete += AnswerSoundComplete;
            }
            else
            {
                Debug.Log("Bad click!");

                // Lives are decreased first, so the click that empties them ends the game without
                // the bad sound or a registered answer.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    canClick = false;

                    Debug.Log("END GAME BAD!");
                    die(CGExitType.bad_performance);
                    return;
                }

                _badFXSoundclip.Play();

                RegisterAnswer(targetIndex, false);
                target.transform.DOScale(0f, 1f).OnComplete(() => target.gameObject.SetActive(false));
                alreadyClicked.Add(target);
            }

        }
    }

    private void AnswerSoundComplete(AudibleSound sound)
    {
        if(asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
        }
        else
        {
            person.transform.
            DOMove(new Vector3(12, person.transform.position.y, person.transform.position.z), moveTime).OnComplete(() => DoAsk());
        }
    }

    private void DoRelisten(GameObject target, MouseEventType type)
    {
        // Replays the question only while answers are accepted and the clip is not already
        // playing.
        if (type == MouseEventType.MouseUp && canClick && !_sManager.IsPlaying(questionSoundClips[currentQuestionIndex]))
        {
            questionSoundClips[currentQuestionIndex].Play();
        }
    }
    #endregion
}

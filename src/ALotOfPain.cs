/*
 * Runs a body-part listening game in which the player hears a voice clip and clicks the matching
 * part of a figure. Start grows the head and body from zero scale, makes every part and its first
 * child transparent but clickable, and builds a randomizer over the parts. When the head finishes
 * growing, DoAsk picks a part, hides parts it pairs with, plays that part's clip and enables
 * clicks. A correct click starts a blink and a particle effect whose completion counts the answer
 * and either ends the game or asks again. A wrong click costs a life. The indices of _clips,
 * bodyParts and bodyPartRenderers must line up.
 */
using EduUtils.Interface;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using EduUtils.Sound;
using EduUtils.GameUtil;

public class ALotOfPain : StarsMainGameScript<int>
{

    public LifeHUD lifeHUD;
    /// <summary>
    /// Clip i is played when bodyParts[i] is asked, so this array must follow the order of
    /// bodyParts.
    /// </summary>
    public AudioClip[] _clips;
    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;

    public ParticleSystemCleaner goodEffect;

    public float moveTime = 0.6f;

    public GameObject relistenButton;
    public GameObject girlBody;
    public GameObject girlHead;
    public GameObject[] bodyParts;
    /// <summary>
    /// Start reads bodyPartRenderers[i] for every index of bodyParts, so this array must be at
    /// least as long.
    /// </summary>
    public SpriteRenderer[] bodyPartRenderers;

    /// <summary>
    /// Counts correct answers. GoodEffectDone finishes the game once it reaches toAsk.
    /// </summary>
    [SerializeField] private int asked = 0;
    public int toAsk = 6;
    private bool canClick = false;

    private Randomizer rndBodyPart;
    private int currentBodyPartIndex;
    /// <summary>
    /// Holds the wrongly clicked parts of the current question. DoAsk replaces it, so each wrong
    /// part costs at most one life per question.
    /// </summary>
    private List<GameObject> alreadyClicked;
    /// <summary>
    /// Kept so GoodEffectDone can stop this exact coroutine.
    /// </summary>
    private IEnumerator bodyPartBlink;
    private Color currentBodyPartColor;

    private SoundManager _sManager;
    private List<SoundClip> _soundClips;
    private SoundClip _goodFXSoundclip;
    private SoundClip _badFXSoundclip;

    void Start()
    {

        // Starting from zero lets the DOScale tweens at the end of Start grow both parts into
        // view.
        girlBody.transform.localScale = Vector3.zero;
        girlHead.transform.localScale = Vector3.zero;

        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _soundClips = _sManager.addSounds(_clips, "VOICE");
        _goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundclip = _sManager.addSound(_badFXClip, "SFX");

        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

        for (int i = 0; i < bodyParts.Length; i++)
        {
            bodyParts[i].AddComponent<MouseEventSystem>().MouseEvent += BodyPartClicked;

            // Each part stays invisible but keeps its click handler, and is only revealed by the
            // blink after a correct answer.
            if (bodyPartRenderers[i].color.a != 0)
            {
                Color colorAux = bodyPartRenderers[i].color;
                colorAux.a = 0;
                bodyPartRenderers[i].color = colorAux;
            }

            // Only the first child is wired. BodyPartClicked maps a click on it back to its parent
            // part.
            if (bodyParts[i].transform.childCount > 0)
            {
                GameObject child = bodyParts[i].transform.GetChild(0).gameObject;
                child.AddComponent<MouseEventSystem>().MouseEvent += BodyPartClicked;
                SpriteRenderer sr = child.GetComponent<SpriteRenderer>();

                Color colorAux = sr.color;
                colorAux.a = 0;
                sr.color = colorAux;
            }
        }

        rndBodyPart = new Randomizer(bodyParts, true);

        girlBody.transform.DOScale(1, moveTime).SetEase(Ease.Linear);
        // Only the head tween has a completion callback, so the first question starts when both
        // equal-length tweens finish.
        girlHead.transform.DOScale(1, moveTime).SetEase(Ease.Linear).OnComplete(DoAsk);
    }

    private void DoAsk()
    {
        RegisterQuestion();

        alreadyClicked = new List<GameObject>();

        // Re-activates parts that the previous question's pairing rules deactivated.
        foreach (GameObject bodyPart in bodyParts)
        {
            if (!bodyPart.activeSelf)
            {
                bodyPart.SetActive(true);
            }
        }

        currentBodyPartIndex = rndBodyPart.getRandom(false);

        // When index 2 or 6 is asked, part 1 is deactivated. When 1 is asked, parts 2 and 6 are.
        // Parts 4 and 10 deactivate each other. These rules need at least 11 body parts.
        if (currentBodyPartIndex == 2 || currentBodyPartIndex == 6)
        {
            bodyParts[1].SetActive(false);
        }

        if (currentBodyPartIndex == 1)
        {
            bodyParts[2].SetActive(false);
            bodyParts[6].SetActive(false);
        }

        if (currentBodyPartIndex == 4)
        {
            bodyParts[10].SetActive(false);
        }

        if (currentBodyPartIndex == 10)
        {
            bodyParts[4].SetActive(false);
        }

        // The copied colour still has alpha 0 from Start, so the first blink step sets it to 0.25.
        currentBodyPartColor = bodyPartRenderers[currentBodyPartIndex].color;

        _soundClips[currentBodyPartIndex].Play();

        canClick = true;
    }

    /// <summary>
    /// Toggles the asked part's alpha every 0.3 s (0 → 0.25 → 0 …). It runs until GoodEffectDone
    /// stops it.
    /// </summary>
    private IEnumerator BodyPartBlink()
    {
        while (true)
        {
            if (currentBodyPartColor.a == 0)
            {
                currentBodyPartColor.a = 0.25f;
            }
            else
            {
                currentBodyPartColor.a = 0;
            }

            SetAlpha(currentBodyPartColor.a);

            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Applies the alpha to the part and to its first child, so both blink together.
    /// </summary>
    private void SetAlpha(float alpha)
    {
        Color colorAux = currentBodyPartColor;
        colorAux.a = alpha;

        bodyPartRenderers[currentBodyPartIndex].color = colorAux;

        if (bodyParts[currentBodyPartIndex].transform.childCount > 0)
        {
            bodyParts[currentBodyPartIndex].transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = colorAux;
        }
    }

    private void BodyPartClicked(GameObject target, MouseEventType type)
    {
        // Any target that has a transform parent is replaced by that parent. IndexOf then gives -1
        // for an object that isn't in bodyParts.
        GameObject parent = target;
        if (target.transform.parent != null)
        {
            parent = target.transform.parent.gameObject;
        }

        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                if (!alreadyClicked.Contains(parent))
                {
                    int bodyPartIndex = System.Array.IndexOf(bodyParts, parent);

                    if (bodyPartIndex == currentBodyPartIndex)
                    {
                        // Clicks are turned off at once, so further clicks during the effect are
                        // ignored.
                        canClick = false;

                        bodyPartBlink = BodyPartBlink();
                        StartCoroutine(bodyPartBlink);

                        Debug.Log("Good click!");
                        _goodFXSoundclip.Play();
                        RegisterAnswer(bodyPartIndex, true);

                        // The next question waits for the particle system to report it is done.
                        Instantiate(goodEffect, target.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
                    }
                    else
                    {
                        Debug.Log("Bad click!");

                        // On the last life the bad sound and RegisterAnswer are skipped; the game
                        // ends with bad_performance instead.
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
                        }

                        // Records the clicked index as a wrong answer, unless the life check above
                        // ended the game.
                        RegisterAnswer(bodyPartIndex, false);

                        alreadyClicked.Add(parent);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops the blink, hides the part again and counts the answer. For example, with toAsk = 6 the
    /// sixth correct answer makes asked 6 and finishes the game.
    /// </summary>
    private void GoodEffectDone(ParticleSystemEvent target)
    {
        if (bodyPartBlink != null)
        {
            StopCoroutine(bodyPartBlink);
        }
        // Needed because the blink may have stopped at alpha 0.25.
        SetAlpha(0);

        asked++;

        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
        }
        else
        {
            DoAsk();
        }
    }

    private void DoRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // Replays only when the clip isn't already playing, so playback never overlaps.
                if (!_sManager.IsPlaying(_soundClips[currentBodyPartIndex]))
                {
                    _soundClips[currentBodyPartIndex].Play();
                }
            }
        }
    }
}

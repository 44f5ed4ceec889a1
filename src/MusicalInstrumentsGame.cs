/*
 * Asks the player to pick the instrument heard from a row of bubbles. Each question draws the
 * asked instrument and fills the other bubbles with further draws. It then shuffles the bubbles,
 * slides them up and plays the asked clip; the answer is later read back through the randomizer's
 * last block. A correct click plays a cheer and a star effect whose completion counts the question
 * and asks again until _toAsk is reached. Unique wrong clicks cost lives and can end the game.
 * Hovering toggles a black border made at start behind each bubble.
 */
using UnityEngine;
using EduUtils;
using EduUtils.Time;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;
using DG.Tweening;

public class MusicalInstrumentsGame : StarsMainGameScript<ObjectSequence>
{
    [SerializeField] private LifeHUD _lifeHud;
    [SerializeField] private AudioClip _goodFXClip;
    [SerializeField] private AudioClip _badFXClip;
    [SerializeField] private AudioClip[] _clips;
    [SerializeField] private GameObject _relistenButton;
    [SerializeField] private ParticleSystemCleaner _starsEffect;
    [SerializeField] private ObjectSequence[] _instrumentSequences;
    /// <summary>
    /// Number of correct answers that ends the round.
    /// </summary>
    [SerializeField] private int _toAsk;
    /// <summary>
    /// Counts correct answers so far; compared with _toAsk in EffectDone.
    /// </summary>
    [SerializeField, ReadOnly] private int _asked;

    private bool _canClick = true;
    private Randomizer _instrumentRandom;
    private SoundManager _sManager;

    private SoundClip _goodFXSoundClip;
    private SoundClip _badFXSoundClip;

    private SoundClip[] _soundClips;

    private Coroutine _askRoutine;

    // Use this for initialization
    void Start ()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();

        _goodFXSoundClip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundClip = _sManager.addSound(_badFXClip, "SFX");

        _soundClips = new SoundClip[_clips.Length];
        for (int i = 0; i < _clips.Length; i++)
            _soundClips[i] = _sManager.addSound(_clips[i], "VOICE");

        _relistenButton.AddComponent<MouseEventSystem>().MouseEvent += Relisten;
        // Each question draws the asked index from the first bubble's children, so every bubble
        // must share that child list.
        _instrumentRandom = new Randomizer(_instrumentSequences[0].children);

        foreach(var sequence in _instrumentSequences)
        {
            // SequenceMouseEvent hands the handler the ObjectSequence itself, which is what
            // answers are registered with.
            sequence.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnInstrumentBubbleClick;
            CreateBorder(sequence.gameObject);
        }

        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        DoAsk();
    }

    private void Relisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if(_canClick && !gameIsDead)
            {
                _sManager.StopAll();
                // The clip is replayed only after every playing sound has been stopped and cleaned
                // up.
                _sManager.CleanUp();
                if(!_sManager.IsPlaying(_soundClips[_instrumentRandom.randomRule.getLastBlock()]))
                    _soundClips[_instrumentRandom.randomRule.getLastBlock()].Play();
            }
        }
    }

    private void OnInstrumentBubbleClick(ObjectSequence target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK && !gameIsDead)
        {
            if (_canClick)
            {
                _sManager.StopAll();
                // The asked instrument is read from randomRule.getLastBlock(), the same value
                // DoAsk uses to pick the clip it plays.
                if (target.CurrentChildIndex == _instrumentRandom.randomRule.getLastBlock())
                { 
                    _canClick = false;
                    Debug.Log("GOOD!");
                    RegisterAnswer(target, true);
                    if(_askRoutine != null)
                        StopCoroutine(_askRoutine);
                    _goodFXSoundClip.Play();
                    var effect = Instantiate(_starsEffect, target.transform.position, transform.rotation);
                    effect.ParticleSystemDone += EffectDone;
                }
                else if (IsUniqueBadAnswer(target)) //bad answer
                {
                    RegisterAnswer(target, false);
                    _badFXSoundClip.Play();
                    Debug.Log("BAD!");
                    // decreaseLifes returns the lives left; at zero or below the game ends as bad
                    // performance.
                    if (_lifeHud.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        die(CGExitType.bad_performance);
                    }
                }
            }
        }

        if (!gameIsDead || !_canClick)
        {
            if (type == MouseEventType.ENTER ||
               type == MouseEventType.OVER)
            {
                ShowBorder(target.gameObject, true);
            }
            else if(type == MouseEventType.EXIT)
            {
                ShowBorder(target.gameObject, false);
            }
        }
    }

    private void EffectDone(ParticleSystemEvent target)
    {
        _asked++;

        // Example: with _toAsk at 5, the fifth completed effect ends the game instead of asking
        // again.
        if(_asked >= _toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
        }
        else
            DoAsk();
    }

    private void ShowBorder(GameObject target, bool show)
    {
        target.transform.GetChild(0).gameObject.SetActive(show);
    }

	private GameObject CreateBorder(GameObject target)
    {
        GameObject borderHolder = new GameObject("border");
        borderHolder.transform.SetParent(target.transform, false);
        // Sibling index 0 makes this the child ShowBorder toggles.
        borderHolder.transform.SetSiblingIndex(0);
        borderHolder.transform.localPosition = Vector3.zero;
        borderHolder.transform.localScale = new Vector3(1.05f, 1.05f, 1f);
        SpriteRenderer renderer = borderHolder.AddComponent<SpriteRenderer>();
        renderer.sortingLayerName = "foreground1";
        // Copies the bubble's own sprite in black, 5% larger and at sorting order -1, so it reads
        // as an outline when shown.
        renderer.sprite = target.GetComponent<SpriteRenderer>().sprite;
        renderer.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
        renderer.color = Color.black;
        renderer.sortingOrder = -1;
        borderHolder.SetActive(false);

        return borderHolder;
    }

    private void DoAsk()
    {
        int index = _instrumentRandom.getRandom();
        // A fresh randomizer for each question, with the asked index passed to addBlock before the
        // two draws that fill the other bubbles.
        Randomizer tempRand = new Randomizer(_instrumentSequences[0].children);
        tempRand.randomRule.addBlock(index);
        int[] indexes = new int[3]
        {
            index, tempRand.getRandom(), tempRand.getRandom()
        };
        // Shuffles so the asked instrument lands on a random bubble rather than always the first.
        ArrayUtils.randomize(ref indexes);

        // indexes holds three entries and is read once per bubble, so the scene must have at most
        // three sequences.
        for (int i = 0; i < _instrumentSequences.Length; i++)
        {
            ObjectSequence sequence = _instrumentSequences[i];
            sequence.setCurrentChildIndex(indexes[i]);
            float targetY = sequence.transform.position.y;

            float fromValuesY = -9f;

            // Slides each bubble from y -9 to its current height, staggered by 0.01 s.
            sequence.transform.DOMoveY(targetY, 0.25f, false).From(fromValuesY, true).SetEase(Ease.OutBack).SetDelay(i * 0.01f);
        }
        Debug.Log("Asking for: " + _instrumentSequences[0].children[index].name);
        _soundClips[_instrumentRandom.randomRule.getLastBlock()].Play();
        RegisterQuestion();
        // Clicks are accepted as soon as the clip starts, so players may answer while it plays.
        _canClick = true;
    }
}

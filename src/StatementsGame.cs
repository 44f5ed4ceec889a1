/*
 * Plays a spoken statement about an ailment, shows its picture and asks the player to judge it
 * correct or wrong. Each question flips a coin. The shown child and clip are then either a correct
 * statement from indices 0 to 11 or a false one from 12 up to the last child, never the same false
 * one twice in a row. The answer buttons decide by comparing the clicked button with _isCorrect. A
 * right answer plays a star effect whose completion counts toward _toAsk and starts the next
 * question, and a unique wrong one costs a life. Buttons grow on hover through one shared tween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using EduUtils;
using EduUtils.Time;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;

public class StatementsGame : StarsMainGameScript<int>
{
    [SerializeField] private LifeHUD _lifeHud;
    [SerializeField] private ParticleSystemCleaner _starsEffect;
    [SerializeField] private AudioClip _goodFXClip;
    [SerializeField] private AudioClip _badFXClip;
    [SerializeField] private AudioClip[] _statementsClips;
    [SerializeField] private ObjectSequence _statementsSequence;
    [SerializeField] private GameObject _relistenButton;
    [SerializeField] private GameObject _correctButton;
    [SerializeField] private GameObject _wrongButton;
    [SerializeField] private int _toAsk;
    [SerializeField] private int _asked;
    /// <summary>
    /// Text used only in the debug log, indexed by the correct statement's index.
    /// </summary>
    [SerializeField, ReadOnly]
    private string[] _statementsStrings =
    {
        "I have a headache",
        "I have a toothache",
        "I have a sore shoulder",
        "I have an earache",
        "I have a broken arm ",
        "I have a broken leg",
        "I have a stomachache",
        "I have a headache",
        "I have a runny nose",
        "I have a sore throat",
        "I have a sore knee",
        "I have a sore foot",
        "I have a sore head",
        "I have a ore tooth",
        "I have a sore ear",
        "I have an armache",
        "I have a legache",
        "I have a sore stomach",
        "I have a sore head",
        "I have a noseache",
        "I have a hroatache",
        "I have a kneeache",
        "I have a footache",
    };

    private Randomizer _statementRandom;
    private Randomizer _badStatementRandom;
    private SoundManager _sManager;
    private SoundClip[] _statementsSoundClips;
    private SoundClip _goodFXSoundClip;
    private SoundClip _badFXSoundClip;
    private bool _isCorrect;
    private bool _canClick;
    private int _soundIndex;
    /// <summary>
    /// Last false statement shown; -1 before the first question so any draw passes.
    /// </summary>
    private int lastBadStatemantIndex = -1;
    /// <summary>
    /// A single hover tween shared by both answer buttons.
    /// </summary>
    private Tween _scaleTween;

    void Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _statementsSoundClips = new SoundClip[_statementsClips.Length];

        for (int i = 0; i < _statementsClips.Length; i++)
            _statementsSoundClips[i] = _sManager.addSound(_statementsClips[i], "VOICE");

        _goodFXSoundClip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundClip = _sManager.addSound(_badFXClip, "SFX");
        // Correct statements come from indices 0 to 11, false ones from 12 to the last child of
        // the statement sequence; clips use the same index, so _statementsClips must cover every
        // child.
        _statementRandom = new Randomizer(0, 11);
        _badStatementRandom = new Randomizer(12, _statementsSequence.children.Length - 1, true);
        _relistenButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
        _correctButton.AddComponent<MouseEventSystem>().MouseEvent += OnAnswerButtonClick;
        _wrongButton.AddComponent<MouseEventSystem>().MouseEvent += OnAnswerButtonClick;
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        StartCoroutine(PutQ());
    }

    private void OnAnswerButtonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && _canClick)
        {
            // Right when the statement is correct and the correct button was hit, or false and the
            // wrong button was hit.
            if ((_isCorrect && target == _correctButton) ||
                (!_isCorrect && target == _wrongButton)) //good answer
            {
                Debug.Log("Good");
                RegisterAnswer(_soundIndex, true);
                _goodFXSoundClip.Play();
                _canClick = false;
                var effect = Instantiate(_starsEffect, Vector3.zero, transform.rotation);
                effect.ParticleSystemDone += EffectDone;
            }
            else if (IsUniqueBadAnswer(_soundIndex)) //bad answer
            {
                RegisterAnswer(_soundIndex, false);
                Debug.Log("Bad!");
                _badFXSoundClip.Play();

                if (_lifeHud.decreaseLifes() <= 0)
                {
                    _canClick = false;
                    Debug.Log("END GAME BAD!");
                    die(CGExitType.bad_performance);
                }
            }

            // Any click drops the hover tween and resets the clicked button to full size so the
            // next hover starts clean.
            if (_scaleTween != null)
                _scaleTween.Kill();
            _scaleTween = null;

            target.transform.DOKill();
            target.transform.localScale = Vector3.one;
        }

        // After a right answer _canClick is false, so hover scaling stops until the next statement
        // has played.
        if (_canClick)
        {
            if (type == MouseEventType.OVER || type == MouseEventType.ENTER)
            {
                if (_scaleTween == null)
                    _scaleTween = target.transform.DOScale(1.1f, 0.25f).SetEase(Ease.OutExpo);
            }
            else if (type == MouseEventType.EXIT)
            {
                if (_scaleTween != null)
                {
                    _scaleTween.Complete();
                    target.transform.localScale = Vector3.one;
                    _scaleTween = null;
                }
            }
        }
    }

    private void EffectDone(ParticleSystemEvent target)
    {
        _asked++;

        // Example: with _toAsk at 5, the fifth right answer ends the game; _asked is serialized,
        // so a nonzero Inspector value shortens the round.
        if (_asked >= _toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
        }
        else
            StartCoroutine(PutQ());
    }

    private void DoRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (_canClick && !_sManager.IsPlaying(_statementsSoundClips[_soundIndex]))
            {
                _statementsSoundClips[_soundIndex].Play();
            }
        }
    }

    private IEnumerator PutQ()
    {
        _isCorrect = UnityEngine.Random.value >= 0.5f;
        int correctStatementIndex = _statementRandom.getRandom(false);
        _badStatementRandom.randomRule.addBlock(correctStatementIndex);
        int curBadStatementIndex;

        // Redraws until the false statement differs from the previous one, so the same false
        // statement never comes twice in a row.
        do
        {
            curBadStatementIndex = _badStatementRandom.getRandom(false);
        }
        while (curBadStatementIndex == lastBadStatemantIndex);

        lastBadStatemantIndex = curBadStatementIndex;
        
        // The clip and the shown child use the same index, so what is heard matches what is shown.
        _soundIndex = _isCorrect ? correctStatementIndex : curBadStatementIndex;
        _statementsSequence.setCurrentChildIndex(_isCorrect ? correctStatementIndex : curBadStatementIndex);
        Debug.Log($"Asking for {_statementsStrings[correctStatementIndex]}. Is correct: {_isCorrect}");
        RegisterQuestion();
        // Waits the clip's length before opening the buttons, so answers during the statement are
        // ignored.
        yield return new WaitForSeconds(_statementsSoundClips[_soundIndex].Play().Length);
        _canClick = true;
    }
}

/*
 * Runs a listen-and-find game over item targets. Start registers the sounds and pops in items set
 * to random pictures, and Ask picks an item and plays its clip. A matching click ticks the item
 * and asks again until all items are found. A wrong click is ignored if it was already made this
 * question or if IsUniqueBadAnswer rejects it. Otherwise it plays the bad sound, records two
 * answers and costs a life, and the game ends at zero lives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class KidsFoundStuffGame : StarsMainGameScript<int>
{
    [SerializeField] private LifeHUD _lifeHud;
    [SerializeField] private AudioClip _goodFXClip;
    [SerializeField] private AudioClip _badFXClip;
    [SerializeField] private AudioClip[] _clips;
    [SerializeField] private ClickableStuff[] _stuffs;
    [SerializeField] private GameObject _relistenButton;
    
    private int _askedStuffIndex;
    private Randomizer _stuffRandom;
    private Randomizer _itemRandom;
    /// <summary>
    /// Items clicked wrongly since the last Ask; each Ask clears the list so those items can be
    /// tried again.
    /// </summary>
    private List<ClickableStuff> usedItems;

    private SoundManager _sManager;
    private SoundClip _goodFXSoundClip;
    private SoundClip _badFXSoundClip;
    private SoundClip[] _soundClips;

    private IEnumerator Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _goodFXSoundClip = _sManager.addSound(_goodFXClip, SoundType.soundFx);
        _badFXSoundClip = _sManager.addSound(_badFXClip, SoundType.soundFx);
        _soundClips = new SoundClip[_clips.Length];
        for (int i = 0; i < _soundClips.Length; i++)
        {
            _soundClips[i] = _sManager.addSound(_clips[i], SoundType.voice);
        }
        _relistenButton.AddComponent<MouseEventSystem>().MouseEvent += PlaySound;

        // Picture indices come from the first item's children, and _clips is indexed by the same
        // values.
        _stuffRandom = new Randomizer(_stuffs[0].children, false);
        _itemRandom = new Randomizer(_stuffs, false);
        yield return new WaitForEndOfFrame();
        foreach (var stuff in _stuffs)
        {
            stuff.gameObject.SetActive(true);
            stuff.setCurrentChildIndex(_stuffRandom.getRandom(false));
            stuff.OnClick += OnStuffClick;
            // The pop-in is staggered by array position, 0.1 s per index.
            stuff.transform.DOScale(1, .25f).From(0).SetDelay(Array.IndexOf(_stuffs, stuff) * .1f).SetEase(Ease.OutBack);
        }

        Ask();
    }

    void PlaySound(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && !gameIsDead)
        {
            // Skips playback while that clip is already playing.
            if (!_sManager.IsPlaying(_soundClips[_stuffs[_askedStuffIndex].CurrentChildIndex]))
                _soundClips[_stuffs[_askedStuffIndex].CurrentChildIndex].Play();
        }
    }

    void Ask()
    {
        usedItems = new List<ClickableStuff>();
        _askedStuffIndex = _itemRandom.getRandom(false);
        Debug.Log("Asking for: " + _stuffs[_askedStuffIndex].CurrentChild.name);
        PlaySound(null, MouseEventType.CLICK);
        RegisterQuestion();
    }

    void OnStuffClick(ClickableStuff stuff)
    {
        // A repeat click on an item already judged wrong this question is ignored.
        if (usedItems.Contains(stuff))
        {
            return;
        }
        // Any item showing the asked picture counts, not only the asked item itself.
        if (stuff.CurrentChildIndex == _stuffs[_askedStuffIndex].CurrentChildIndex)
        {
            Debug.Log("Good!");
            _sManager.StopAll();
            RegisterAnswer(stuff.CurrentChildIndex, true);
            _goodFXSoundClip.Play();
            stuff.Tick();
            // The game ends as finished only once every item is ticked.
            bool allDone = true;
            foreach (var clickableStuff in _stuffs)
            {
                if (!clickableStuff.Found)
                {
                    allDone = false;
                }
            }

            if (!allDone)
            {
                Ask();
            }
            else
            {
                if (gameIsDead)
                {
                    return;
                }
                Debug.Log("END GAME GOOD!");
                die(CGExitType.finished);
            }
        }
        else
        {
            if (!IsUniqueBadAnswer(stuff.CurrentChildIndex))
            {
                return;
            }
            usedItems.Add(stuff);
            _sManager.StopAll();
            _badFXSoundClip.Play();
            RegisterAnswer(stuff.CurrentChildIndex, false);
            // Adds a second question-answer pair for the same miss, with the answer offset by 100:
            // picture 4 records 4, then 104.
            RegisterQuestion();
            RegisterAnswer(stuff.CurrentChildIndex + 100, false);
            if (_lifeHud.decreaseLifes() <= 0)
            {
                // Skips die if the game has already ended.
                if (gameIsDead)
                {
                    return;
                }
                Debug.Log("END GAME BAD!");
                die(CGExitType.bad_performance);
            }
        }
    }
}

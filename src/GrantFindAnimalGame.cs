/*
 * Runs a listen-and-find game over bubbles that each show a random animal picture. Start registers
 * the sounds, fills and pops in the bubbles, and calls Ask. Ask picks a bubble, plays the voice
 * clip matching its picture and records a question. A click on a matching picture ticks that
 * bubble and asks again until every bubble is found. A new wrong picture plays the bad sound, is
 * recorded and costs a life. The relisten button replays the current clip while two mouth objects
 * swap.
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

public class GrantFindAnimalGame : StarsMainGameScript<int>
{
    [SerializeField] private LifeHUD _lifeHud;
    [SerializeField] private AudioClip _goodFXClip;
    [SerializeField] private AudioClip _badFXClip;
    [SerializeField] private AudioClip[] _clips;
    [SerializeField] private ClickableBubble[] _bubbles;
    [SerializeField] private GameObject _relistenButton;
    /// <summary>
    /// Two mouth objects: index 0 is shown while idle and index 1 while a clip started by PlaySound
    /// plays.
    /// </summary>
    public GameObject[] grantMouths;

    private int _askedAnimalIndex;
    private Randomizer _animalRandom;
    private Randomizer _bubbleRandom;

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
        // Voice clips are looked up by a bubble's CurrentChildIndex, so _clips must follow the
        // order of the bubble children.
        _soundClips = new SoundClip[_clips.Length];
        for (int i = 0; i < _soundClips.Length; i++)
        {
            _soundClips[i] = _sManager.addSound(_clips[i], SoundType.voice);
        }
        _relistenButton.AddComponent<MouseEventSystem>().MouseEvent += PlaySound;

        // Animal indices come from the first bubble's children, so every bubble must have the same
        // children in the same order.
        _animalRandom = new Randomizer(_bubbles[0].children, false);
        _bubbleRandom = new Randomizer(_bubbles, false);
        yield return new WaitForEndOfFrame();
        foreach (var bubble in _bubbles)
        {
            bubble.gameObject.SetActive(true);
            bubble.setCurrentChildIndex(_animalRandom.getRandom(false));
            bubble.OnClick += OnBubbleClick;
            // The pop-in is staggered by array position: the bubble at index 3 starts after 0.3 s.
            bubble.transform.DOScale(1, .25f).From(0).SetDelay(Array.IndexOf(_bubbles, bubble) * .1f).SetEase(Ease.OutBack);
        }

        Ask();
    }

    void PlaySound(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && !gameIsDead)
        {
            // Clicking relisten while the clip plays does nothing, so the clip never overlaps
            // itself.
            if (!_sManager.IsPlaying(_soundClips[_bubbles[_askedAnimalIndex].CurrentChildIndex]))
            {
                grantMouths[0].SetActive(false);
                grantMouths[1].SetActive(true);
                _soundClips[_bubbles[_askedAnimalIndex].CurrentChildIndex].Play().SoundComplete += SoundComplete;
            }
        }
    }
    
    void SoundComplete(AudibleSound sound)
    {
        grantMouths[1].SetActive(false);
        grantMouths[0].SetActive(true);
    }

    void Ask()
    {
        _askedAnimalIndex = _bubbleRandom.getRandom(false);
        Debug.Log("Asking for: " + _bubbles[_askedAnimalIndex].CurrentChild.name);
        // Plays the clip through the relisten handler, which does nothing once gameIsDead is set.
        PlaySound(null, MouseEventType.CLICK);
        RegisterQuestion();
    }

    void OnBubbleClick(ClickableBubble bubble)
    {
        // Compares pictures, not bubbles, so another bubble showing the same animal also counts as
        // right.
        if (bubble.CurrentChildIndex == _bubbles[_askedAnimalIndex].CurrentChildIndex)
        {
            Debug.Log("Good!");
            _sManager.StopAll();
            RegisterAnswer(bubble.CurrentChildIndex, true);
            _goodFXSoundClip.Play();
            bubble.Tick();
            // The game ends as finished only when every bubble has been ticked.
            bool allDone = true;
            foreach (var clickableBubble in _bubbles)
            {
                if (!clickableBubble.Found)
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
            // Repeating a wrong answer for which IsUniqueBadAnswer is false gives no sound, record
            // or life loss.
            if (!IsUniqueBadAnswer(bubble.CurrentChildIndex))
            {
                return;
            }
            _sManager.StopAll();
            _badFXSoundClip.Play();
            RegisterAnswer(bubble.CurrentChildIndex, false);
            if (_lifeHud.decreaseLifes() <= 0)
            {
                // Guards against a second die call when the game has already ended.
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

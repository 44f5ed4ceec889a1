/*
 * Runs an exploration round where every instrument the child clicks counts as a correct answer.
 * The click plays a success effect and that instrument's own voice clip, and when the clip ends
 * the instrument is hidden and the next question is registered. Instruments, renderers and voice
 * clips are matched by array index. The game finishes once as many instruments have been played as
 * there are clips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EduUtils.Visual;
using EduUtils.GameUtil; 
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Sound; 
using EduUtils.Interface;
using EduUtils.Common;
using System.Security.Cryptography;
using static System.Net.Mime.MediaTypeNames;
using EduUtils.Data;


public class FindTheInstruments : StarsMainGameScript<int>
{
    public AudioClip[] _clips;
    public AudioClip _goodFXClip;
    public ParticleSystemCleaner goodEffect;

    public GameObject[] instruments;
    public SpriteRenderer[] instrumentRenderers;

    [SerializeField]
    private int asked;
    private bool canClick;

    private List<int> alreadyClicked = new List<int>();
    /// <summary>
    /// Index of the instrument whose clip is playing. It is shared between the click handler and
    /// the completion handler, and it is not overwritten meanwhile because canClick stays false
    /// until the clip ends.
    /// </summary>
    private int instrumentIndex;

    private SoundManager _sManager;
    private List<SoundClip> _soundClips;
    private SoundClip _goodFXSoundclip;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _soundClips = _sManager.addSounds(_clips, "VOICE");
        _goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");

        for (int i = 0; i< instruments.Length; i++)
        {
            instruments[i].AddComponent<MouseEventSystem>().MouseEvent += InstrumentClicked;
        }

        DoAsk();
    }

    private void DoAsk()
    {
        RegisterQuestion();
        canClick = true;
    }

    private void InstrumentClicked(GameObject target, MouseEventType type)
    {
        int clickedIndex = Array.IndexOf(instruments, target);
        if (type == MouseEventType.MouseClick && canClick && !alreadyClicked.Contains(clickedIndex))
        {
            canClick = false;

            instrumentIndex = clickedIndex;
            RegisterAnswer(instrumentIndex, true);

            // Unsubscribing, together with alreadyClicked, stops an instrument from being answered
            // twice.
            target.GetComponent<MouseEventSystem>().MouseEvent -= InstrumentClicked;
            alreadyClicked.Add(instrumentIndex);

            _goodFXSoundclip.Play();

            instrumentRenderers[instrumentIndex].sortingLayerName = "foreground4";

            Instantiate(goodEffect, target.transform.position, Quaternion.identity);
            _soundClips[instrumentIndex].Play().SoundComplete += InstrumentSoundComplete;
        }


    }

    private void InstrumentSoundComplete(AudibleSound sound)
    {
        instruments[instrumentIndex].SetActive(false);

        asked++;
        // With three clips, the third completed clip makes asked 3 and ends the game.
        if (asked >= _clips.Length)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
            return;
        }
        DoAsk();
    }
}

/*
 * Lets the player click tree items in any order, each click counting as a correct answer. The
 * click fades the item and its name-matched variants and plays a cheer, a star effect and the
 * item's own clip. The next question opens only when that clip finishes. The game ends once as
 * many clips have completed as there are clips.
 */
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CristmasTree : StarsMainGameScript<int>
{
    public AudioClip[] _clips;
    public AudioClip _goodFXClip;
    public ParticleSystemCleaner goodEffect;
    public GameObject[] christmasTreeItems;

    [SerializeField]
    private int asked;

    /// <summary>
    /// soundIndex values already used; a later click on an item sharing one is ignored.
    /// </summary>
    private List<int> alreadyClicked = new List<int>();
    private bool canClick;
    private SoundManager _sManager;
    private List<SoundClip> _soundClips;
    private SoundClip _goodFXSoundclip;
    private void Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _soundClips = _sManager.addSounds(_clips, "VOICE");
        _goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");

        for (int i = 0; i < christmasTreeItems.Length; i++)
        {
            christmasTreeItems[i].AddComponent<MouseEventSystem>().MouseEvent += ChristmasTreeItemClicked;
        }

        DoAsk();
    }

    private void DoAsk()
    {
        RegisterQuestion();
        canClick = true;
    }

    private void ChristmasTreeItemClicked(GameObject target, MouseEventType type)
    {
        int soundIndex = target.GetComponent<ChristmasTreeItem>().soundIndex;
        if(type == MouseEventType.CLICK && canClick && !alreadyClicked.Contains(soundIndex))
        {
            canClick = false;
            RegisterAnswer(soundIndex, true);
            // Detaching the handler means this item raises no further events here.
            target.GetComponent<MouseEventSystem>().MouseEvent -= ChristmasTreeItemClicked;

            List<GameObject> sameItemWithDiffColor = new List<GameObject>();

            foreach(GameObject item in christmasTreeItems)
            {
                if (item == target)
                    continue;

                // Case-insensitive substring match: a target named bell also collects BellRed.
                if (item.name.ToLower().Contains(target.name.ToLower()))
                    sameItemWithDiffColor.Add(item);
            }

            sameItemWithDiffColor.Add(target);

            foreach (GameObject item in sameItemWithDiffColor)
            {
                SpriteRenderer renderer = item.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
                Color col = renderer.color;
                col.a = 0.3f;
                renderer.color = col;
            }

            alreadyClicked.Add(soundIndex);

            _goodFXSoundclip.Play();
            Instantiate(goodEffect, target.transform.position, Quaternion.identity);
            // The next question waits for this clip's SoundComplete, which keeps canClick false
            // meanwhile.
            _soundClips[soundIndex].Play().SoundComplete += ChristmasItemSoundComplete;
        }
    }

    private void ChristmasItemSoundComplete(AudibleSound sound)
    {
        asked++;

        // With 6 clips, the sixth finished clip brings asked to 6 and ends the game; asked is
        // serialized and starts from its Inspector value.
        if (asked >= _clips.Length)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
        }
        else
            DoAsk();
    }
}

/*
 * Runs a listening round game: each round a voice clip names a character, and the player must pick
 * the one image that shows that character on the chosen building. Start registers the sounds,
 * parks the images off screen and starts the first round. DoAsk fills every image, slides them
 * back in and, once they arrive, CanClick plays the clip and opens input. ImageClicked either
 * costs a life or, on the right image, spawns an effect whose completion handler GoodEffectDone
 * slides the images out and calls DoAsk again until toAsk rounds have been asked. The building,
 * character and correct slot set in DoAsk are read by every later handler in the round.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Interface;


public class AStormIsComing : StarsMainGameScript<int>
{
    public LifeHUD lifeHUD;

    public float moveTime = 0.6f;
    public int toAsk = 6;

    /// <summary>
    /// One clip group per building index; DoAsk selects the group with the chosen building index,
    /// so there must be a group for each building child of images[0].
    /// </summary>
    public MultiDimensionalAudioClipArray[] _clips;

    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;

    public ParticleSystemCleaner goodEffect;
    public ObjectSequence[] images;
    /// <summary>
    /// Indexed as characters[image][building]; each entry is a sequence whose children are the
    /// character sprites for that building on that image.
    /// </summary>
    public MultiDimensionalSpriteArray[] characters;


    public GameObject relistenButton;

    /// <summary>
    /// Counts rounds already started; it is incremented at the top of DoAsk, so with toAsk at 6 the
    /// game ends after the correct answer of the sixth round.
    /// </summary>
    [SerializeField]
    private int asked = 0;
    private bool canClick = false;
    private Randomizer rndBuilding;
    private Randomizer rndBadBuilding;
    private Randomizer rndCharacter;

    private int currentBuildingIndex = 0;
    private int currentCharacterIndex = 0;
    private int correctImageIndex = 0;
    /// <summary>
    /// Wrong images clicked this round; they stay hidden and ignored until DoAsk replaces the list.
    /// </summary>
    private List<ObjectSequence> alreadyClicked;
    private Vector3[] originalImagePositions;

    /// <summary>
    /// Decoy images still to receive the target character on a wrong building; DoAsk sets it to 1
    /// or 2 each round.
    /// </summary>
    private int numberOfGoodCaractersOnBadBuilding = 0;

    private SoundManager _sManager;
    private SoundClip[][] _soundClips;
    private SoundClip _goodFXSoundclip;
    private SoundClip _badFXSoundclip;


    void Start()
    {
        SoundManager.reset();

        _sManager = SoundManager.getInstance();

        _goodFXSoundclip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundclip = _sManager.addSound(_badFXClip, "SFX");

        // An index in _soundClips matches the index in _clips, which is the building index.
        _soundClips = new SoundClip[_clips.Length][];

        for (int i = 0; i < _clips.Length; i++)
            _soundClips[i] = _sManager.addSounds(_clips[i].elements, "VOICE").ToArray();

        originalImagePositions = new Vector3[images.Length];

        for (int i = 0; i < images.Length; i++)
        {
            // Click events on each image go to ImageClicked, which finds the slot with
            // Array.IndexOf on images.
            images[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ImageClicked;
            originalImagePositions[i] = images[i].transform.position;
            float yPos;
            // Images 0 and 1 start above the screen (y 8) and the rest below (y -8); the layout
            // positions were saved first so DoAsk can tween back to them.
            if (i < 2)
                yPos = 8;
            else
                yPos = -8;

            images[i].transform.position = new Vector3(images[i].transform.position.x, yPos, images[i].transform.position.z);

        }

        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
        // The bad-building randomizer also picks decoy character indices in DoAsk, and its rule is
        // reset at the start of each round.
        rndBuilding = new Randomizer(images[0].children, true);
        rndBadBuilding = new Randomizer(images[0].children, true);

        DoAsk();
    }

    void DoAsk()
    {
        asked++;
        RegisterQuestion();
        alreadyClicked = new List<ObjectSequence>();

        // Reset each round, before any decoy building is drawn from it.
        rndBadBuilding.randomRule.Reset();
        // Random.Range with int bounds excludes the upper bound, so this is 1 or 2.
        numberOfGoodCaractersOnBadBuilding = UnityEngine.Random.Range(1, 3);
        correctImageIndex = UnityEngine.Random.Range(0, images.Length);
        Debug.Log("correctImageIndex: " + correctImageIndex);

        currentBuildingIndex = rndBuilding.getRandom();
        Debug.Log("currentBuildingIndex: " + currentBuildingIndex);


        // The target character is drawn from the clip indices of the chosen building's group.
        rndCharacter = new Randomizer(0, _soundClips[currentBuildingIndex].Length-1, false);
        currentCharacterIndex = rndCharacter.getRandom();
        Debug.Log("currentCharacterIndex: " + currentCharacterIndex);

        // Seeding these lists with the correct building and the correct character's sprite name
        // keeps decoys off the correct building and keeps random decoy characters from repeating
        // the target or each other.
        List<int> alreadySelectedIndexes = new List<int>();
        alreadySelectedIndexes.Add(currentBuildingIndex);
        List<string> alreadyGeneratedNames = new List<string>();
        alreadyGeneratedNames.Add(characters[correctImageIndex][currentBuildingIndex].children[GetIdByName(_soundClips[currentBuildingIndex][currentCharacterIndex].Name)].name); 
        int currentSelectedIndex;
        int currentBadCharacterIndex;
        string currentSelectedName;

        for (int i = 0; i < images.Length; i++)
        {
            // Images hidden during the previous round are shown again.
            if (!images[i].gameObject.activeSelf)
                images[i].gameObject.SetActive(true);

            if (i == correctImageIndex)
            {

                images[i].setCurrentChildIndex(currentBuildingIndex);
                characters[i][currentBuildingIndex].setCurrentChildIndex(GetIdByName(_soundClips[currentBuildingIndex][currentCharacterIndex].Name));
                // A 0.001-second fade to half alpha dims the character at once; ImageClicked
                // restores full alpha on the correct image.
                characters[i][currentBuildingIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0.5f, 0.001f);
            }
            else
            {
                // Redraws until the building differs from the correct one and from earlier decoys,
                // so each image shows a different building.
                do
                    currentSelectedIndex = rndBadBuilding.getRandom();
                while (alreadySelectedIndexes.Contains(currentSelectedIndex));
                alreadySelectedIndexes.Add(currentSelectedIndex);

                images[i].setCurrentChildIndex(currentSelectedIndex);

                // The first one or two decoys carry the target character on a wrong building, so
                // the player has to match the building as well as the character.
                if (numberOfGoodCaractersOnBadBuilding > 0)
                {
                    characters[i][currentSelectedIndex].setCurrentChildIndex(GetIdByName(_soundClips[currentBuildingIndex][currentCharacterIndex].Name));
                    numberOfGoodCaractersOnBadBuilding--;
                }
                else
                {
                    // Remaining decoys get a character whose sprite name has not been used yet
                    // this round.
                    do
                    {
                        currentBadCharacterIndex = rndBadBuilding.getRandom();
                        currentSelectedName = characters[i][currentSelectedIndex].children[currentBadCharacterIndex].name;
                    }
                    while (alreadyGeneratedNames.Contains(currentSelectedName));
                    alreadyGeneratedNames.Add(currentSelectedName);
                    characters[i][currentSelectedIndex].setCurrentChildIndex(currentBadCharacterIndex);
                }

                characters[i][currentSelectedIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0.5f, 0.001f);
            }

            images[i].transform.DOMove(originalImagePositions[i], moveTime).SetEase(Ease.Linear);
        }

        // Input opens only after the slide-in plus a small margin, when CanClick plays the prompt.
        Invoke("CanClick", moveTime + 0.01f);
    }

    private void CanClick()
    {
        _soundClips[currentBuildingIndex][currentCharacterIndex].Play();
        canClick = true;
    }

    /// <summary>
    /// Maps a voice clip to a character sprite: it takes the segment of the clip name after the
    /// first '-', lowercased, and returns the index of the child of
    /// characters[0][currentBuildingIndex] with that name ignoring case; e.g. "a-Fox" gives "fox",
    /// matching a child named "Fox". Returns 0 when nothing matches, throws
    /// IndexOutOfRangeException for a name without '-', and needs currentBuildingIndex set first;
    /// callers apply the index to every image's sprite list.
    /// </summary>
    private int GetIdByName(string soundName)
    {
        int spriteIndexForSelectedSoundIndex = 0;
        string soundNamePart = soundName.Split('-')[1].ToLower();

        for (int i = 0; i < characters[0][currentBuildingIndex].children.Length; i++)
        {
            if (characters[0][currentBuildingIndex].children[i].name.ToLower() == soundNamePart)
            {
                spriteIndexForSelectedSoundIndex = i;
                break;
            }
        }

        return spriteIndexForSelectedSoundIndex;
    }

    void ImageClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            // Clicks count only while input is open and only on images not already rejected this
            // round.
            if (canClick && !alreadyClicked.Contains(target))
            {
                int targetIndex = System.Array.IndexOf(images, target);

                if (targetIndex == correctImageIndex)
                {
                    // Closing input here blocks further clicks during the effect and the
                    // slide-out.
                    canClick = false;
                    Debug.Log("Good click!");
                    _goodFXSoundclip.Play();
                    RegisterAnswer(targetIndex, true);

                    foreach (ObjectSequence img in images)
                    {
                        if (img != target)
                            img.gameObject.SetActive(false);
                    }

                    characters[correctImageIndex][currentBuildingIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.001f);

                    // The next round starts from the effect's completion event, not from here.
                    ParticleSystemCleaner effect = Instantiate(goodEffect, target.transform.position, Quaternion.identity);
                    effect.ParticleSystemDone += GoodEffectDone;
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
                        // A wrong image is hidden and remembered, and the round goes on with the
                        // same prompt.
                        target.gameObject.SetActive(false);
                        alreadyClicked.Add(target);
                    }
                }
            }
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
            return;
        }
        else
        {
            // Parks the images at the same off-screen heights as Start, then calls DoAsk after the
            // slide-out plus a small margin.
            float yPos;
            for (int i = 0; i < images.Length; i++)
            {
                if (i < 2)
                    yPos = 8;
                else
                    yPos = -8;

                images[i].transform.DOMove(new Vector3(images[i].transform.position.x, yPos, images[i].transform.position.z), moveTime);
            }

            Invoke("DoAsk", moveTime + 0.01f);
        }
    }

    /// <summary>
    /// Replays the prompt only while input is open and only if it is not already playing, so
    /// repeated presses do not stack the clip.
    /// </summary>
    private void DoRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (canClick)
            {
                if (!_sManager.IsPlaying(_soundClips[currentBuildingIndex][currentCharacterIndex]))
                    _soundClips[currentBuildingIndex][currentCharacterIndex].Play();
            }
        }
    }
}

/// <summary>
/// Concrete non-generic subclass of MultiDimensionalArray&lt;AudioClip&gt;, marked Serializable so
/// it can serve as the serialized element type of _clips; Start reads its elements array.
/// </summary>
[Serializable]
public class MultiDimensionalAudioClipArray : MultiDimensionalArray<AudioClip>
{ 
    public MultiDimensionalAudioClipArray(int size) : base( size)
    {

    }
}

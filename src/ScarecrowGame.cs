/*
 * Runs a dressing activity: clicking a clothing item puts it on a scarecrow, and a color tube then
 * paints the item chosen most recently. _clotheMap tracks which item fills each slot, and
 * OnClotheClick enforces which slots exclude each other. Update reads the map every frame and
 * shows the check button once head, neck and a body item are worn. Pressing that button plays a
 * success sound, after which the single answer is recorded and the game ends.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface;

public class ScarecrowGame : EduUtils.Interface.StarsMainGameScript<GameObject>
{
    
    [SerializeField]
    private AudioClip _clickFX;
    [SerializeField]
    private AudioClip _goodFX;

    [SerializeField]
    private Scarecrow _scarecrow;

    [SerializeField]
    private GameObject _checkButton;
    [SerializeField]
    private ColorTube[] _tubeColors;
    [SerializeField]
    private Clothe[] _scarecrowClothes;

    [SerializeField]
    private ClickableScarecrowClothe[] _clickableClothes;

    /// <summary>
    /// The item the next tube click will color; it is set from the value Dress returns.
    /// </summary>
    private Clothe _lastSelectedClothe;

    /// <summary>
    /// Every slot is seeded with null so that the indexer reads below always find their key; a
    /// ClotheType not listed here would throw on lookup.
    /// </summary>
    private readonly Dictionary<ClotheType, Clothe> _clotheMap = new Dictionary<ClotheType, Clothe>
    {
        {ClotheType.HEAD, null },
        {ClotheType.FOOT, null },
        {ClotheType.BODY_FULL, null },
        {ClotheType.NECK, null },
        {ClotheType.BODY, null },
    };

    private SoundManager _sManager;
    private SoundClip _clickFXSoundclip;
    private SoundClip _goodFXSoundclip;

    private void Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _clickFXSoundclip = _sManager.addSound(_clickFX, "SFX");
        _goodFXSoundclip = _sManager.addSound(_goodFX, "SFX");

        // One question covers the whole dressing task, and OnComplete records its answer.
        RegisterQuestion();

        foreach (var clickableClothe in _clickableClothes)
        {
            clickableClothe.OnClotheClickDelegate += OnClotheClick;
        }

        foreach (var tubeColor in _tubeColors)
        {
            tubeColor.OnTubeClick += TubeColorClicked;
        }

        _checkButton.AddComponent<MouseEventSystem>().MouseEvent += DressComplete;
    }

    /// <summary>
    /// The gameIsDead flag blocks repeated clicks while the good sound plays, so the answer is
    /// recorded and the game ends only once.
    /// </summary>
    void DressComplete(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.CLICK || gameIsDead) return;
        gameIsDead = true;
        _goodFXSoundclip.Play().SoundComplete += OnComplete;
    }

    /// <summary>
    /// Waits for the success sound to finish before recording and ending, so the sound is heard in
    /// full.
    /// </summary>
    private void OnComplete(AudibleSound sound)
    {
        RegisterAnswer();
        die(CGExitType.finished);
    }

	/// <summary>
	/// Plays the click even when nothing is selected. A color is applied only to the last chosen
	/// item, after stopping any blinking that OnClotheClick started.
	/// </summary>
	private void TubeColorClicked(Color color)
    {
        _clickFXSoundclip.Play();

        if (_lastSelectedClothe != null)
        {
            foreach (var tubeColor in _tubeColors)
            {
                tubeColor.KillBlink();
            }
            _lastSelectedClothe.ChangeColor(color);
        }
    }

    private void OnClotheClick(ClickableScarecrowClothe clickableClothe, Clothe scarecrowClothe)
    {
        if (gameIsDead) return;
        _clickFXSoundclip.Play();
        
        // A new item cannot be chosen until the previous one is colored; the tubes blink as a hint
        // instead, and calling KillBlink before Blink restarts any blink already running.
        if (_lastSelectedClothe != null && !_lastSelectedClothe.IsColored)
        {
            Debug.Log("First select a color for last selected clothe!");

            foreach (var tubeColor in _tubeColors)
            {
                tubeColor.KillBlink();
                tubeColor.Blink();
            }

            return;
        }

        // Clicking the item that is already selected changes nothing.
        if (_lastSelectedClothe == scarecrowClothe)
        {
            return;
        }

        var clotheType = clickableClothe.ClotheType;
        var removedCoverage = _clotheMap[clotheType];

        // FOOT and BODY_FULL exclude each other, and BODY_FULL also removes BODY. Example: wearing
        // a BODY and a FOOT item, choosing a BODY_FULL item undresses both and leaves only the new
        // item in the BODY_FULL slot.
        if (clotheType == ClotheType.FOOT || clotheType == ClotheType.BODY_FULL)
        {
            TryUndress(ClotheType.FOOT);
            TryUndress(ClotheType.BODY_FULL);

            if (clotheType == ClotheType.BODY_FULL)
            {
                TryUndress(ClotheType.BODY);
            } 
        } 
        else 
        { 
            // BODY replaces BODY_FULL.
            if (clotheType == ClotheType.BODY)
            {
                TryUndress(ClotheType.BODY_FULL);
            }
            
            // removedCoverage was read from this slot before any change, so the new item replaces
            // whatever the slot held.
            if (removedCoverage != null)
            {
                removedCoverage.Undress();
            }
        }

        _clotheMap[clotheType] = scarecrowClothe;

        _lastSelectedClothe = scarecrowClothe.Dress();
    }

    /// <summary>
    /// Clears a slot if it is filled and undresses its item; returns whether anything was removed.
    /// </summary>
    private bool TryUndress(ClotheType clotheType)
    {
        if (_clotheMap[clotheType] != null) 
        {
            _clotheMap[clotheType].Undress();
            _clotheMap[clotheType] = null;
            return true;
        }
        return false;
    }

	private void Update()
    {
        if (_clotheMap != null)
        {
            _scarecrow.hasHeadElement = _clotheMap[ClotheType.HEAD] != null;
            // The body counts as covered by either a BODY or a BODY_FULL item.
            _scarecrow.hasBodyElement = _clotheMap[ClotheType.BODY] || _clotheMap[ClotheType.BODY_FULL] != null;
            _scarecrow.hasNeckElement = _clotheMap[ClotheType.NECK] != null;
        }

        // Recomputed every frame, so the button hides again when a required slot empties; for
        // example, choosing a FOOT item removes a BODY_FULL item and can leave no body cover.
        _checkButton.gameObject.SetActive(_scarecrow.hasHeadElement && _scarecrow.hasNeckElement && _scarecrow.hasBodyElement);
    }
}

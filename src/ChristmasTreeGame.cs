/*
 * Runs a listening round over a set of tree objects: each one gets a random variant at start, and
 * the objects are then asked one by one by playing a voice clip. A click on the object whose
 * variant matches the asked one hides it, reveals the decoration group with the same index and
 * spawns star effects. The first effect's completion then asks the next object, or ends the game
 * once every object has been answered. Wrong clicks may cost a life, and hovering shows a black
 * border copy behind the object. _sequenceMap, sorted by variant, and _sequenceIndex together name
 * the object asked now.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class ChristmasTreeGame : StarsMainGameScript<int>
{
    [SerializeField] private ParticleSystemCleaner _starsFX;
    [SerializeField] private LifeHUD _lifeHud;
    [SerializeField] private AudioClip _goodFXClip;
    [SerializeField] private AudioClip _badFXClip;
    [SerializeField] private AudioClip[] _clips;
    [SerializeField] private ObjectSequence[] _objectsSequences;
    [SerializeField] private MultiDimensionalGameObjectArray[] _objects;
    [SerializeField] private GameObject _relisteButton;

    private Randomizer _objectRandom;
    private int _sequenceIndex;
    private SoundManager _sManager;
    /// <summary>
    /// Gates answers and replays: true from DoAsk until a correct click or the end of the game.
    /// </summary>
    private bool canClick;

    private SoundClip _goodFXSoundClip;
    private SoundClip _badFXSoundClip;
    private SoundClip[] _soundClips;
    
    /// <summary>
    /// Keyed by each sequence's visible child, which is the object the click handler receives, so a
    /// clicked GameObject finds its sequence.
    /// </summary>
    private Dictionary<GameObject, ObjectSequence> _sequenceMap = new Dictionary<GameObject, ObjectSequence>();

    void Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();

        _goodFXSoundClip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundClip = _sManager.addSound(_badFXClip, "SFX");

        _soundClips = new SoundClip[_clips.Length];
        for (int i = 0; i < _clips.Length; i++)
            _soundClips[i] = _sManager.addSound(_clips[i], "VOICE");
        // Every sequence draws its variant from the first sequence's children, so all sequences
        // must offer the same child list.
        _objectRandom = new Randomizer(_objectsSequences[0].children);
        
        for (int i = 0; i<_objectsSequences.Length; i++)
        {
            ObjectSequence _sequence = _objectsSequences[i];
            _sequence.setCurrentChildIndex(_objectRandom.getRandom());
            _sequence.name = _sequence.CurrentChild.name;
            // The listener sits on the shown child rather than the sequence, matching the keys of
            // _sequenceMap.
            _sequence.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += OnObjectClick;
            _sequenceMap.Add(_sequence.CurrentChild, _sequence);
            // Pops each object in from scale 0, staggered by 0.01 s per index.
            _sequence.transform.DOScale(1f, 0.25f).From(0).SetEase(Ease.OutBack).SetDelay(i * 0.01f);
            CreateBorder(_sequence.CurrentChild);
        }

        for (int i = 0; i < _objects.Length; i++)
        {
            for (int j = 0; j < _objects[i].elements.Length; j++)
            {
                GameObject _go = _objects[i][j];
                _go.SetActive(false);
                // Group i shows child i on every element, so it is the decoration revealed when
                // variant i is answered.
                _go.GetComponent<ObjectSequence>().setCurrentChildIndex(i);
            }
        }
        
        _relisteButton.AddComponent<MouseEventSystem>().MouseEvent += Replay;
        // Sorted by child index so ElementAt(_sequenceIndex) picks the next object to ask; its child
        // index chooses its clip and group, e.g. child 2 gives clip 2 and group 2.
        _sequenceMap = _sequenceMap.OrderBy(x => x.Value.CurrentChildIndex)
                               .ToDictionary(pair => pair.Key, pair => pair.Value);
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        DoAsk();
    }

    private GameObject CreateBorder(GameObject target)
    {
        GameObject copy = Instantiate(target, target.transform);
        // The copy is only a visual: without its mouse listener and collider it raises no clicks
        // or hover events of its own.
        Destroy(copy.GetComponent<MouseEventSystem>());
        Destroy(copy.GetComponent<Collider2D>());
        copy.transform.localPosition = Vector3.zero;
        copy.transform.localScale = new Vector3(1.05f, 1.05f, 1);
        SpriteRenderer sRenderer = copy.GetComponent<SpriteRenderer>();
        sRenderer.color = Color.black;
        // Black, 5% larger and at sorting order -1, it shows as an outline around the original;
        // ShowBorder toggles child 0, which is this copy while the object has no other children.
        sRenderer.sortingOrder = -1;
        copy.SetActive(false);

        return copy;
    }

    /// <summary>
    /// The child index of the object asked now: the index of its clip and decoration group.
    /// </summary>
    private int AskedIndex => _sequenceMap.ElementAt(_sequenceIndex).Value.CurrentChildIndex;

    /// <summary>
    /// Plays the clip of the object asked now; the objects are asked in child index order.
    /// </summary>
    private void DoAsk()
    {
        Debug.Log(_sequenceMap.ElementAt(_sequenceIndex).Value.name);
        _soundClips[AskedIndex].Play();
        canClick = true;
        RegisterQuestion();
    }

    private void Replay(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            // Replays only while a question is open and its clip is not already playing, so
            // repeated clicks do not stack the voice.
            if (!gameIsDead && canClick && !_sManager.IsPlaying(_soundClips[AskedIndex]))
                _soundClips[AskedIndex].Play();
        }
    }

    private void OnObjectClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && !gameIsDead)
        { 
            if (canClick)
            {
                // Stops the question clip so the feedback sound is heard on its own.
                _sManager.StopAll();
                if (_sequenceMap[target].CurrentChildIndex == AskedIndex) //correct answer
                {
                    canClick = false;
                    target.SetActive(false);
                    // Registered before _sequenceIndex moves, while AskedIndex still names this
                    // question.
                    RegisterAnswer(_sequenceMap[target].CurrentChildIndex, true);

                    // Each element pops from 0 back to its own x scale, applied to both axes.
                    for (int i = 0; i < _objects[AskedIndex].elements.Length; i++)
                    {
                        var transform = _objects[AskedIndex][i].transform;
                        transform.gameObject.SetActive(true);
                        float scale = transform.localScale.x;
                        transform.DOScale(scale, 0.25f).From(0).SetEase(Ease.OutBack);
                    }
                    _goodFXSoundClip.Play();
                    Debug.Log("Good!");

                    for (int i = 0; i < _objects[AskedIndex].Length; i++)
                    {
                        var transform = _objects[AskedIndex][i].transform;
                        var _particle = Instantiate(_starsFX, transform.position, this.transform.rotation);
                        // Only the first effect reports completion, so EffectDone runs once per
                        // answer; a group needs at least one element or the round never advances.
                        if (i == 0)
                            _particle.ParticleSystemDone += EffectDone;
                    }
                    // Incremented after the reveal loops because AskedIndex reads _sequenceIndex;
                    // moving it earlier would reveal the next group instead.
                    _sequenceIndex++;
                }
                else if (IsUniqueBadAnswer(_sequenceMap[target].CurrentChildIndex)) //bad answer
                {
                    RegisterAnswer(_sequenceMap[target].CurrentChildIndex, false);
                    _badFXSoundClip.Play();
                    Debug.Log("Bad!");

                    // decreaseLifes returns the lives left; at zero or below the round ends as a
                    // bad performance.
                    if (_lifeHud.decreaseLifes() <= 0)
                    {
                        canClick = false;
                        Debug.Log("END GAME BAD!");
                        die(CGExitType.bad_performance);
                    }
                }
            }
        }

        // Hover borders follow the pointer whether or not a question is open, but stop once the
        // game has ended.
        if (!gameIsDead)
        {
            if (type == MouseEventType.OVER ||
            type == MouseEventType.ENTER)
            {
                ShowBorder(target, true);
            }
            else if (type == MouseEventType.EXIT)
            {
                ShowBorder(target, false);
            }
        }
    }

    private void ShowBorder(GameObject target, bool show)
    {
        _sequenceMap[target].CurrentChild.transform.GetChild(0).gameObject.SetActive(show);
    }

    private void EffectDone(ParticleSystemEvent target)
    {
        // Ends after the last object: with 5 objects, the fifth correct answer leaves
        // _sequenceIndex at 5, which is above 4.
        if (_sequenceIndex > _sequenceMap.Count - 1)
        {
            Debug.Log("END GAME GOOD!");
            die(CGExitType.finished);
        }
        else
            DoAsk();
    }
}

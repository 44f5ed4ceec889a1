/*
 * Runs a two-level pair-matching game over grids of ClickableStuffButton cards. Sequence children
 * come in adjacent pairs, even index i with i + 1. StartLevel draws random pairs, shuffles them
 * onto the level's grid and subscribes to each card. StuffClicked records up to two face-up cards
 * and locks every card, and CheckPairs judges them after the flip; ResetPairs clears the selection
 * and unlocks input after a delay. Matching every pair on the first level starts the second, and
 * finishing the second ends the game.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Linq;
using UnityEngine;

public class MemoryStuffGame : StarsMainGameScript<ClickableStuffButton[]>
{
    [SerializeField] private ParticleSystemCleaner _starsEffect;
    
    [SerializeField] private AudioClip _goodFXClip;
    [SerializeField] private AudioClip _badFXClip;
    [SerializeField] private AudioClip[] _clips;
    [SerializeField] private GridRep[] _grids;

    [SerializeField, Sirenix.OdinInspector.ReadOnly] private List<ClickableStuffButton> _stuffButtonsList;
    private ClickableStuffButton _firstPair;
    private ClickableStuffButton _secondPair;
    
    private int _levelIndex;
    private Randomizer _stuffRandom;
    private ObjectSequence _stuffSequence;
    
    private SoundManager _sManager;

    private SoundClip _goodFXSoundClip;
    private SoundClip _badFXSoundClip;
    private SoundClip[] _soundClips;

    private void Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();

        _goodFXSoundClip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundClip = _sManager.addSound(_badFXClip, "SFX");

        _soundClips = new SoundClip[_clips.Length];

        for (int i = 0; i < _clips.Length; i++)
        {
            _soundClips[i] = _sManager.addSound(_clips[i], "VOICE");
        }

        // The randomizer is built from the first card of the first grid, and its indices are
        // applied to every card's sequence, so all cards need the same children.
        var grid = _grids[0];
        _stuffSequence = grid[0][0].GetComponent<ClickableStuffButton>().StuffSequence;
        _stuffRandom = new Randomizer(_stuffSequence.children, false);
        StartLevel(_levelIndex);
    }

    private void StartLevel(int levelIndex)
    {
        var usedGrid = _grids[levelIndex];
        usedGrid.gameObject.SetActive(true);

        _stuffButtonsList = new List<ClickableStuffButton>();
        
        for (int row = 0; row < usedGrid.rows; row++)
        {
            for (int col = 0; col < usedGrid.cols; col++)
            {
                _stuffButtonsList.Add(usedGrid[row][col].GetComponent<ClickableStuffButton>());
            }
        }

        var namesList = new List<string>();
        // Each odd index is added as a block in the randomizer's rule, and only even-index names
        // are collected; each draw then forms the pair rand and rand + 1.
        for (int i = 0; i < _stuffSequence.children.Length; i++)
        {
            if (i % 2 != 0)
            {
                _stuffRandom.randomRule.addBlock(i);
                continue;
            }

            var name = _stuffSequence.children[i].name;
            namesList.Add(name);
        }

        // Voice clip i is renamed after the i-th even child, which is how StuffClicked finds it by
        // name; for example, clip 2 takes the name of child 4, so clips must be ordered like the
        // even children.
        if (_soundClips != null)
        {
            for (int i = 0; i < _soundClips.Length; i++)
            {
                _soundClips[i].Clip.name = namesList[i];
            }
        }
        
        // Level 0 uses 3 pairs (6 cards) and later levels use 4 pairs (8 cards); every card reads
        // stuffToPair[i], so the grid must not hold more cards than this.
        var stuffCount = _levelIndex == 0 ? 6 : 8;
        
        List<int> stuffToPair = new List<int>();
        
        for (int i = 0; i < stuffCount / 2; i++)
        {
            var rand = _stuffRandom.getRandom();
            stuffToPair.Add(rand);
            stuffToPair.Add(rand + 1);
        }

        // Shuffling spreads the two halves of each pair across the grid.
        ArrayUtils.randomizeList(ref stuffToPair);

        for (int i = 0; i < _stuffButtonsList.Count; i++)
        {
            var currentStuff = _stuffButtonsList[i];
            
            currentStuff.StuffSequence.setCurrentChildIndex(stuffToPair[i]);
            
            currentStuff.OnStuffClick += StuffClicked;
            currentStuff.OnHide += ResetPairs;
        }
        
        RegisterQuestion();
    }

    private void StuffClicked(ClickableStuffButton clickedButton)
    {
        // Ignores clicks while a pair is already waiting to be checked.
        if (_firstPair != null && _secondPair != null) return;

        _sManager.StopAll();

        // Only even-index items have a voice clip, which is looked up by the child's name.
        if (clickedButton.StuffSequence.CurrentChildIndex % 2 == 0)
        {
            var clipName = clickedButton.StuffSequence.CurrentChild.name;
            var soundClip = _sManager.getLayerByName("VOICE").getSoundByName(clipName);
            _sManager.Play(soundClip);
        }

        if (_firstPair == null)
        {
            _firstPair = clickedButton;
            return;
        }

        _secondPair = clickedButton;

        foreach (var stuff in _stuffButtonsList)
        {
            stuff._lockEvents = true;
        }

        // The 0.32 s delay outlasts the card's 0.3 s flip, so both cards are face-up before the
        // pair is judged.
        Invoke(nameof(CheckPairs), 0.32f);
    }

    private void CheckPairs()
    {
        var firstPairIndex = (int)_firstPair.StuffSequence.CurrentChildIndex;
        var secondPairIndex = (int)_secondPair.StuffSequence.CurrentChildIndex;

        // Accepts either click order: 4 then 5 and 5 then 4 both match, while 3 then 4 does not,
        // because 3 pairs with 2.
        var isGoodPair = (firstPairIndex % 2 == 0 && secondPairIndex - 1 == firstPairIndex) ||
                         (firstPairIndex % 2 != 0 && secondPairIndex + 1 == firstPairIndex);

        var answers = new ClickableStuffButton[] { _firstPair, _secondPair };

        _sManager.StopAll();

        if (isGoodPair)
        {
            RegisterAnswer(answers, true);
            
            _firstPair.IsFound = true;
            _secondPair.IsFound = true;

            Instantiate(_starsEffect, _firstPair.transform.position, transform.rotation);
            Instantiate(_starsEffect, _secondPair.transform.position, transform.rotation);
            
            Debug.Log("Good Pair!");
            _goodFXSoundClip.Play();

            var allDone = true;

            foreach (var stuff in _stuffButtonsList.Where(stuff => !stuff.IsFound))
            {
                allDone = false;
            }

            if (allDone)
            {
                foreach (var grid in _grids)
                {
                    grid.gameObject.SetActive(false);
                }
                
                Debug.Log("Level complete!");

                // Finishing level 1 ends the game; finishing level 0 resets the selection and
                // starts level 1.
                if (_levelIndex >= 1)
                {
                    Debug.Log("END GAME GOOD!");
                    die(CGExitType.finished);
                    return;
                }
                
                ResetPairs();
                _levelIndex++;
                StartLevel(_levelIndex);
            }
            else
            {
                ResetPairs();
            }
        }
        else
        {
            // A wrong pair is registered and flipped back only when the inherited
            // IsUniqueBadAnswer accepts it.
            if (IsUniqueBadAnswer(answers))
            {
                RegisterAnswer(answers, false);

                _firstPair.Hide();
                _secondPair.Hide();

                Debug.Log("Bad Pair!");
                _badFXSoundClip.Play();
            }
            
            ResetPairs();
        }
    }
    /// <summary>
    /// Clears the selection at once but unlocks the cards only after 320 ms. It also handles
    /// OnHide, so flipping a face-up card back clears a pending first pick.
    /// </summary>
    private async void ResetPairs()
    {
        _firstPair = _secondPair = null;
        await Task.Delay(320);
        
        foreach (var stuff in _stuffButtonsList)
        {
            stuff._lockEvents = false;
        }
    }
}

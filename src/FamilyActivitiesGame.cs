/*
 * Runs a matching game in which the player hears one of two family members, clicks that member,
 * then clicks the image that goes with them. PutQ destroys the previous question's objects, draws
 * a FamilyPair from the PairDefinition asset, instantiates the two members and two images, and
 * adds borders, colliders, click handlers and voice clips. It then starts DoAsk, which chooses a
 * member via _pairQuestionRandom, plays that member's clip and, at step 0, stores the expected
 * member and image before enabling clicks. OnTargetClick gathers a member click followed by an
 * image click and passes the comparison to OnAnswered. A correct pair raises _step, so the next
 * DoAsk plays a clip and then moves on to a new pair, or ends the game when the pair randomizer is
 * exhausted. Wrong clicks go through OnBadAnswered, which costs a life.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface;

public class FamilyActivitiesGame : StarsMainGameScript<bool>
{
    [SerializeField] private LifeHUD _lifeHud;
    [SerializeField] private AudioClip _clickFXClip;
    [SerializeField] private AudioClip _goodFXClip;
    [SerializeField] private AudioClip _badFXClip;

    [SerializeField] private PairDefinition _familyDefinition;

    [SerializeField] private ParticleSystemCleaner _starsFX;
    [SerializeField] private GameObject _relistenButton;

    [SerializeField] private GameObject _firstMemberPrefab;
    [SerializeField] private GameObject _secondMemberPrefab;

    [SerializeField] private GameObject _firstImagePrefab;
    [SerializeField] private GameObject _secondImagePrefab;

    private SpriteRenderer _firstMemberRenderer;
    private SpriteRenderer _secondMemberRenderer;

    private SpriteRenderer _firstImageRenderer;
    private SpriteRenderer _secondImageRenderer;

    /// <summary>
    /// Maps each clickable member or image to its border child, for hover highlighting. PutQ adds
    /// four entries per question.
    /// </summary>
    private readonly Dictionary<GameObject, GameObject> pairMap = new Dictionary<GameObject, GameObject>();
    private Randomizer _familyPairRandom;
    /// <summary>
    /// Built over 0 and 1. A result of 0 selects the first member's clip and objects, any other
    /// result the second's. Its rule is reset in every ResetTargets.
    /// </summary>
    private Randomizer _pairQuestionRandom;

    private GameObject _firsMemberBorder;
    private GameObject _secondMemberBorder;
    private GameObject _firstImageBorder;
    private GameObject _secondImageBorder;

    /// <summary>
    /// The expected member and image, set by DoAsk only while _step is 0.
    /// </summary>
    private GameObject _selectedMember;
    private GameObject _selectedImage;

    /// <summary>
    /// Targets clicked as part of an answer. Hover events no longer toggle their borders.
    /// </summary>
    private List<GameObject> _selectedTargets = new List<GameObject>();

    private SoundManager _sManager;
    private SoundClip _firsMemberClip;
    private SoundClip _secondMemberClip;
    private SoundClip _clickFXSoundClip;
    private SoundClip _goodFXSoundClip;
    private SoundClip _badFXSoundClip;
    private int _askedMemberIndex;
    private FamilyPair familyPair;

    [SerializeField] private bool _canClick;

    private SoundClip _playingClip;
    /// <summary>
    /// Is 0 while a question awaits its answer. OnAnswered increments it, so the next DoAsk run
    /// advances to a new pair instead of enabling clicks.
    /// </summary>
    private int _step;

    private GameObject _firstClickedTarget;
    private GameObject _secondClickedTarget;

    private void Start()
    {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _clickFXSoundClip = _sManager.addSound(_clickFXClip, "SFX");
        _goodFXSoundClip = _sManager.addSound(_goodFXClip, "SFX");
        _badFXSoundClip = _sManager.addSound(_badFXClip, "SFX");

        // When this randomizer has no numbers left, DoAsk ends the game.
        _familyPairRandom = new Randomizer(_familyDefinition.FamilyPairsDefinition, false);
        _pairQuestionRandom = new Randomizer(0, 1, false);

        _relistenButton.AddComponent<MouseEventSystem>().MouseEvent += PlaySound;

        PutQ();
    }

    private void PlaySound(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && _canClick)
        {
            // Replays the asked member's clip, skipping the replay while it is already playing.
            _playingClip = _askedMemberIndex == 0 ? _firsMemberClip : _secondMemberClip;
            if (!_sManager.IsPlaying(_playingClip))
            {
                _sManager.Play(_playingClip);
            }
        }
    }

    private void PutQ()
    {   
        ResetTargets();
        familyPair = GetFamilyPair();

        _firstMemberRenderer = Instantiate(_firstMemberPrefab).GetComponent<SpriteRenderer>();
        _secondMemberRenderer = Instantiate(_secondMemberPrefab).GetComponent<SpriteRenderer>();

        _firstImageRenderer = Instantiate(_firstImagePrefab).GetComponent<SpriteRenderer>();
        _secondImageRenderer = Instantiate(_secondImagePrefab).GetComponent<SpriteRenderer>();

        _firstMemberRenderer.sprite = familyPair.FirstPerson;
        _secondMemberRenderer.sprite = familyPair.SecondPerson;

        _firstImageRenderer.sprite = familyPair.FirstPersonImage;
        _secondImageRenderer.sprite = familyPair.SecondPersonImage;

        // Read before the tweens, so they hold the prefabs' resting x positions to ease back to.
        float firstImagePosX = _firstImageRenderer.transform.position.x;
        float secondImagePosX = _secondImageRenderer.transform.position.x;

        // The images start at x = 12 and ease back to their prefab x.
        float moveOffset = 12f;

        _firstImageRenderer.transform.DOMoveX(firstImagePosX, 0.5f).From(moveOffset, true).SetEase(Ease.OutExpo);
        _secondImageRenderer.transform.DOMoveX(secondImagePosX, 0.5f).From(moveOffset, true).SetEase(Ease.OutExpo);

        // Both members fade in from fully transparent over 0.5 s.
        _firstMemberRenderer.DOFade(1f, 0.5f).From(0f, true);
        _secondMemberRenderer.DOFade(1f, 0.5f).From(0f, true);

        // Borders are cloned before the collider and MouseEventSystem are added, so the clones
        // carry neither.
        _firsMemberBorder = CreateBorder(_firstMemberRenderer.gameObject);
        _secondMemberBorder = CreateBorder(_secondMemberRenderer.gameObject);
        _firstImageBorder = CreateBorder(_firstImageRenderer.gameObject);
        _secondImageBorder = CreateBorder(_secondImageRenderer.gameObject);

        _firstMemberRenderer.gameObject.AddComponent<PolygonCollider2D>();
        _secondMemberRenderer.gameObject.AddComponent<PolygonCollider2D>();
        _firstImageRenderer.gameObject.AddComponent<PolygonCollider2D>();
        _secondImageRenderer.gameObject.AddComponent<PolygonCollider2D>();

        _firstMemberRenderer.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnTargetClick;
        _secondMemberRenderer.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnTargetClick;
        _firstImageRenderer.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnTargetClick;
        _secondImageRenderer.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnTargetClick;

        // OnTargetClick handles OVER, ENTER and EXIT events here to show and hide borders.
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        _firsMemberClip = _sManager.addSound(familyPair.FirsPersonClip, "VOICE");
        _secondMemberClip = _sManager.addSound(familyPair.SecondPersonClip, "VOICE");

        pairMap.Add(_firstMemberRenderer.gameObject, _firsMemberBorder);
        pairMap.Add(_secondMemberRenderer.gameObject, _secondMemberBorder);
        pairMap.Add(_firstImageRenderer.gameObject, _firstImageBorder);
        pairMap.Add(_secondImageRenderer.gameObject, _secondImageBorder);

        // The question is registered before DoAsk starts its clip.
        RegisterQuestion();
        StartCoroutine(DoAsk());
    }

    private void ResetTargets()
    {
        if (_firstMemberRenderer != null)
        {
            Destroy(_firstMemberRenderer.gameObject);
        }

        if (_secondMemberRenderer != null)
        {
            Destroy(_secondMemberRenderer.gameObject);
        }

        if (_firstImageRenderer != null)
        {
            Destroy(_firstImageRenderer.gameObject);
        }

        if (_secondImageRenderer != null)
        {
            Destroy(_secondImageRenderer.gameObject);
        }

        _selectedMember = null;
        _selectedImage = null;

        _firsMemberClip = null;
        _secondMemberClip = null;

        _pairQuestionRandom.randomRule.Reset();

        _step = 0;
    }

    private IEnumerator DoAsk()
    {
        // A fresh pick is made on every run, including the run that follows a correct answer.
        _askedMemberIndex = _pairQuestionRandom.getRandom(false);

        float time;
        string pair = "";
        if (_askedMemberIndex == 0)
        {
            time = _firsMemberClip.Play().Length;
            if (_step == 0)
            {
                _selectedMember = _firstMemberRenderer.gameObject;
                _selectedImage = _firstImageRenderer.gameObject;
                pair = "Asking for: " + familyPair.FirstPerson.name + "->" + familyPair.FirstPersonImage.name;
            }
        }
        else
        {
            time = _secondMemberClip.Play().Length;
            if (_step == 0)
            {
                _selectedMember = _secondMemberRenderer.gameObject;
                _selectedImage = _secondImageRenderer.gameObject;
                pair = "Asking for: " + familyPair.SecondPerson.name + "->" + familyPair.SecondPersonImage.name;
            }
        }

        if (_step == 0)
        {
            Debug.Log(pair);
        }
        
        // Waits out the clip, so clicks are enabled only after it has played.
        yield return new WaitForSeconds(time);

        if (_step == 0)
        {
            _canClick = true;
        }
        else
        {
            // With no pairs left the game finishes. Otherwise PutQ builds the next question.
            if (!_familyPairRandom.randomRule.hasNumbersLeft())
            {
                Debug.Log("END GAME GOOD!");
                die(CGExitType.finished);
                yield break;
            }

            PutQ();
        }
    }

    private void OnTargetClick(GameObject target, MouseEventType type)
    {
        if (!_canClick)
        {
            return;
        }

        if (type == MouseEventType.CLICK)
        {
            // Images are ignored until a member has been picked.
            if (target == _firstImageRenderer.gameObject || target == _secondImageRenderer.gameObject)
            {
                if (_firstClickedTarget == null)
                {
                    return;
                }
            }

            // A wrong member as the first click loses that member's handler, so it can't be
            // clicked again, and costs a life.
            if (_firstClickedTarget == null && target != _selectedMember)
            {
                target.GetComponent<MouseEventSystem>().MouseEvent -= OnTargetClick;

                OnBadAnswered();
                HideBorders();

                return;
            }

            _clickFXSoundClip.Play();

            // After the correct member is picked, the other member's handler is removed, leaving
            // only the images clickable.
            if (_firstClickedTarget == null)
            {
                _firstClickedTarget = target;
                _selectedTargets.Add(target);

                if (_firstClickedTarget == _firstMemberRenderer.gameObject)
                {
                    Debug.Log("1");
                    _secondMemberRenderer.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= OnTargetClick;
                }
                else
                {
                    Debug.Log("2");
                    _firstMemberRenderer.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= OnTargetClick;
                }
            }
            else
            {
                // Clicking the first target again is ignored.
                if (target != _firstClickedTarget)
                {
                    _secondClickedTarget = target;
                    _selectedTargets.Add(target);
                }
            }

            // Correct only if the member and the image both match the asked pair. For example, if
            // the second member is asked, a click on the second member followed by the first image
            // gives false.
            if (_firstClickedTarget && _secondClickedTarget)
            {
                StartCoroutine(OnAnswered((_firstClickedTarget == _selectedMember && _secondClickedTarget == _selectedImage)));
            }
        }

        // Hover borders are toggled only for targets that haven't been selected.
        if (_selectedTargets.Contains(target))
        {
            return;
        }

        GameObject border;
        if (type == MouseEventType.OVER || type == MouseEventType.ENTER)
        {
            if (pairMap.TryGetValue(target, out border))
            {
                border.SetActive(true);
            }
        }
        else if (type == MouseEventType.EXIT)
        {
            if (pairMap.TryGetValue(target, out border))
            {
                border.SetActive(false);
            }
        }
    }

    private IEnumerator OnAnswered(bool correct)
    {
        float waitTime;

        if (correct)
        {
            RegisterAnswer(correct, true);

            Debug.Log("GOOD PAIR!");

            waitTime = _goodFXSoundClip.Play().Length;
            _step++;
            _canClick = false;

            Instantiate(_starsFX, Vector3.zero, transform.rotation);
        }
        else
        {
            // OnBadAnswered plays the bad clip, so its length is used as the wait.
            waitTime = _badFXSoundClip.Clip.length;

            OnBadAnswered();
        }

        yield return new WaitForSeconds(waitTime);

        // Only a correct answer continues. After a wrong image the member stays selected, so
        // another image can be tried.
        if (correct)
        {
            StartCoroutine(DoAsk());
        }
    }

    private void OnBadAnswered()
    {
        // After a wrong first click this is null, and List.Remove finds nothing to remove.
        _selectedTargets.Remove(_secondClickedTarget);

        if (_secondClickedTarget != null)
        {
            _secondClickedTarget.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= OnTargetClick;
            // Uses the child that CreateBorder named "border".
            HideBorder(_secondClickedTarget.transform.Find("border").gameObject);
        }

        _secondClickedTarget = null;        

        _badFXSoundClip.Play();

        Debug.Log("BAD PAIR!");
        RegisterAnswer(false, false);

        // The bad clip has already played and the answer is recorded before the life check can end
        // the game.
        if (_lifeHud.decreaseLifes() <= 0)
        {
            Debug.Log("END GAME BAD!");
            die(CGExitType.bad_performance);
        }
    }

    private void HideBorders()
    {
        _firsMemberBorder.SetActive(false);
        _secondMemberBorder.SetActive(false);
        _firstImageBorder.SetActive(false);
        _secondImageBorder.SetActive(false);
    }

    private void HideBorder(GameObject target)
    {
        target.SetActive(false);
    }

    /// <summary>
    /// Clones the target as its own child at 1.1 × 1.02 scale, tinted black with sortingOrder -1,
    /// so it shows as an outline behind a parent drawn at order 0 or higher. It starts hidden.
    /// </summary>
    private GameObject CreateBorder(GameObject target)
    {
        GameObject border = Instantiate(target, target.transform);
        border.name = "border";

        border.transform.localPosition = Vector3.zero;
        border.transform.localScale = new Vector3(1.1f, 1.02f, 1f);

        SpriteRenderer sr = border.GetComponent<SpriteRenderer>();
        sr.color = Color.black;
        sr.sortingOrder = -1;

        border.SetActive(false);

        return border;
    }

    private FamilyPair GetFamilyPair()
    {
        // The randomizer was built over this list, so its result indexes it.
        return _familyDefinition.FamilyPairsDefinition[_familyPairRandom.getRandom(false)];
    }
}

/*
 * Runs a horizontal card wheel. ApplyItem adds one slot container per card, Randomize shuffles the
 * display order, and OnScroll lays the slots out along an arc from the scroll offset. OnUpdate is
 * a state machine: Spin advances steadily; Stop and PlusOne glide to a target that Stop prepares
 * so a chosen card lands in view; Move eases to a slot after a release, swipe or tap; Wait idles.
 * The touch handlers and the update loop share _offset, _targetHorizontal and _currentItemIndex.
 */
namespace Minonix.Client.Gui.Views.New.Obelisk
{
  using System;
  using System.Collections.Generic;

  using DG.Tweening;

  using Minonix.Client.Common.Models;
  using Minonix.Client.Core;
  using Minonix.Client.Gui.Core;
  using Minonix.Client.Gui.Views.New.Obelisk.Factory;
  using Minonix.Client.Utils;

  using JetBrains.Annotations;

  using UnityEngine;
  using UnityEngine.Events;

  using Domain;

  [RequireComponent(typeof(TouchableItem))]
  public class ObeliskCardRoulette : BaseBehaviour
  {
    private ITouchableItem _touchableItem;

    private IObeliskFactory _obeliskFactory;

    private enum State
    {
      Spin = 0,
      Stop,
      PlusOne,
      Move,
      Wait,
    }

    private const int VisibleCount = 7;

    private readonly List<ObeliskCardContainer> _items = new List<ObeliskCardContainer>();

    private readonly List<CardInfo> _cards = new List<CardInfo>();

    /// <summary>
    /// _items, _cards and _itemsIndexs grow together in ApplyItem, so their counts match. This list
    /// holds card indexes in display order and is the one Randomize shuffles.
    /// </summary>
    private readonly List<int> _itemsIndexs = new List<int>();

    /// <summary>
    /// This is a copy of the display order, made by Stop, with the planted cards written over
    /// slots. OnScroll reads it instead of _itemsIndexs only in the Stop and PlusOne states.
    /// </summary>
    private readonly List<int> _spinItemsIndexs = new List<int>();

    private State _state;

    [SerializeField]
    [UsedImplicitly]
    private float _itemWidth;

    [SerializeField]
    [UsedImplicitly]
    private float _moveSpeed = 4.0f;

    public int CurrentIndex
    {
      get
      {
        return _currentItemIndex;
      }
    }

    private int _currentItemIndex;

    private float _offset;

    private float _fullLength;

    private float _targetHorizontal;

    /// <summary>
    /// Screen x of the world point (1,0,0), used to turn drag pixels into scroll units. Clear sets
    /// 0.01 until OnStart measures it.
    /// </summary>
    private float _pixelInMeter;

    private float _velocity;

    private float _smothTime = 0.3f;

    /// <summary>
    /// Time spent resting on the first stop slot in PlusOne. After one second the wheel moves on by
    /// one slot.
    /// </summary>
    private float _waitTime;

    public void Initialize(IObeliskFactory factory)
    {
      _obeliskFactory = factory;
    }

    public event Action<CardInfo> ItemSelectedEvent;

    public event Action<ObeliskCardRoulette> SpinStoppedEvent;

    public void ApplyItem(CardInfo cardInfo)
    {
      var container = new GameObject("ObeliskCardContainer").AddComponent<ObeliskCardContainer>();
      container.Initialize(_obeliskFactory);

      _items.Add(container);

      _cards.Add(cardInfo);
      // The new card's index goes at the end of the display order. One lap's length is recomputed:
      // for example, 10 cards of width 2 give 20.
      _itemsIndexs.Add(_cards.Count - 1);

      container.transform.parent = transform;
      _fullLength = _items.Count * _itemWidth;
    }

    public void UpdateGuardian(GameUnit gameUnit)
    {
      // Marks the first card with the same unit base id as collected. Collected cards enable the
      // overshoot in Stop and light the collected marker on their view.
      var findIndex = _cards.Find(u => u.GameUnit != null && u.GameUnit.BaseId == gameUnit.BaseId);

      findIndex.Collected = true;
    }

    public void UpdateSpell(GameSpell gameSpell)
    {
      var findIndex = _cards.Find(s => s.GameSpell != null && s.GameSpell.BaseId == gameSpell.BaseId);

      findIndex.Collected = true;
    }

    public void Randomize()
    {
      _offset = 0.0f;
      _targetHorizontal = 0.0f;

      _currentItemIndex = 0;

      // Makes twice as many random swaps as there are cards, and a swap's two positions may
      // coincide. The list stays a permutation of the card indexes.
      for (var i = 0; i < _itemsIndexs.Count * 2; i++)
      {
        var firstIndex = UnityEngine.Random.Range(0, _itemsIndexs.Count);
        var secondIndex = UnityEngine.Random.Range(0, _itemsIndexs.Count);

        var itemIndex = _itemsIndexs[firstIndex];
        _itemsIndexs[firstIndex] = _itemsIndexs[secondIndex];
        _itemsIndexs[secondIndex] = itemIndex;
      }

      OnScroll();
    }

    public void ScrollTo(int index)
    {
      if (_state == State.Spin)
      {
        return;
      }

      // The target is shifted by the slot difference, not set outright, so any whole laps already
      // in it are kept. For example, going from slot 2 to slot 5 adds 3 * _itemWidth.
      _targetHorizontal = _targetHorizontal + (index - _currentItemIndex) * _itemWidth;
      _currentItemIndex = index;

      _state = State.Move;

      _smothTime = 0.3f;
    }

    public void OnScroll()
    {
      // Example with LeftBorder 0, width 2 and offset 5: the floor of 5 / 2 is 2, minus one gives
      // 1, so excessOffset is 5 - 2 = 3 and slot 0 sits at x = -3.
      var excessOffset = _offset - ((int)((_offset + _touchableItem.LeftBorder) / _itemWidth) - 1) * _itemWidth;
      var currentIndex = (int)MathfUtil.Remainder((int)((_offset + _touchableItem.LeftBorder) / _itemWidth) - 1, _items.Count);
      if (currentIndex < 0)
      {
        currentIndex = _items.Count + currentIndex;
      }

      var currentOffset = Vector3.left * excessOffset;

      var indexes = _itemsIndexs;
      if (_state == State.Stop || _state == State.PlusOne)
      {
        indexes = _spinItemsIndexs;
      }

      // Container i shows the card at display position currentIndex + i, wrapping around, so the
      // visible run walks along the order as the offset grows.
      for (var i = 0; i < _items.Count; i++)
      {
        var itemIndex = (currentIndex + i) % _items.Count;
        var cardIndex = indexes[itemIndex];
        var cardInfo = _cards[cardIndex];

        var button = _items[i];
        button.ApplyCard(cardInfo);

        var localOffset = Vector3.right * _itemWidth * i;
        var itemOffset = currentOffset + localOffset;

        var itemTransform = button.transform;
        itemTransform.localPosition = itemOffset;

        // Drops each slot onto a circle of radius 15 centred 15 below the row. A slot at x = 0
        // stays level, one at x = 9 drops by 3, and from |x| = 15 outward the drop is 15.
        var upOffset = (Mathf.Sqrt(15.0f * 15.0f - Mathf.Min(15.0f * 15.0f, itemTransform.localPosition.x * itemTransform.localPosition.x)) - 15.0f) * Vector3.up;
        itemTransform.localPosition += upOffset;

        var rotation = Vector3.forward * (-itemTransform.localPosition.x * 2.2f);
        itemTransform.localEulerAngles = rotation;

        // Lower-numbered slots get a larger z, 0.6 more per step, which separates them in depth.
        upOffset = (_items.Count - i) * Vector3.forward * 0.6f;
        itemTransform.localPosition += upOffset;
      }
    }

    public void Spin()
    {
      _state = State.Spin;
      _touchableItem.Enabled = false;
    }

    public void Stop(int stopIndex)
    {
      // stopIndex is a card index, matched against the values in the display order. The overshoot
      // state is chosen only when some card is collected and a random value of 0.65 or more is
      // drawn.
      var collectedCards = _cards.FindAll(c => c.Collected);
      _state = State.Stop;
      if (collectedCards.Count > 0)
      {
        var plusOneRandomized = UnityEngine.Random.Range(0.0f, 1.0f);
        if (plusOneRandomized >= 0.65f)
        {
          _state = State.PlusOne;
        }
      }

      // The display order is copied so the planted cards change only the spin layout. _itemsIndexs
      // stays intact for taps and for the next spin.
      _spinItemsIndexs.Clear();
      for (var i = 0; i < _itemsIndexs.Count; i++)
      {
        _spinItemsIndexs.Add(_itemsIndexs[i]);
      }

      var stopItemIndex = _spinItemsIndexs.FindIndex(i => i == stopIndex);
      // The reward card is planted VisibleCount slots ahead, where the strip will come to rest;
      // with an overshoot it goes one slot further.
      // A wheel turned back before the spin stands at a negative index: folded into the strip first.
      var currentIndex = (_currentItemIndex % _items.Count + _items.Count) % _items.Count;
      var replaceIndex = (currentIndex + VisibleCount) % _items.Count;
      if (_state == State.PlusOne)
      {
        replaceIndex = (currentIndex + VisibleCount + 1) % _items.Count;
      }

      // Example with 10 cards and the wheel at 5: the reward goes to position 2, or to position 3
      // with the overshoot.
      _spinItemsIndexs[replaceIndex] = _spinItemsIndexs[stopItemIndex];

      if (_state == State.PlusOne)
      {
        // A random owned card, found in the wheel's own order (which holds every card; the strip may
        // have lost it to the reward), is placed at the first stop slot, one before the reward.
        do
        {
          var collectedIndex = UnityEngine.Random.Range(0, collectedCards.Count);
          var itemIndex = _cards.IndexOf(collectedCards[collectedIndex]);

          stopItemIndex = _itemsIndexs.FindIndex(i => i == itemIndex);
        }
        while (stopItemIndex == -1);

        replaceIndex = (currentIndex + VisibleCount) % _items.Count;
        _spinItemsIndexs[replaceIndex] = _itemsIndexs[stopItemIndex];

        _waitTime = 0.0f;
      }

      // The offset is folded into one lap, and the target is seven slots past the current one. The
      // stop is then a short forward glide rather than a run back over the laps already spun.
      _offset = _offset % (_itemWidth * _items.Count);
      _targetHorizontal = _itemWidth * (_currentItemIndex + VisibleCount);
    }

    public void Clear()
    {
      foreach (var cardContainer in _items)
      {
        cardContainer.RemoveObject();
      }

      _items.Clear();
      _cards.Clear();
      _itemsIndexs.Clear();
      _spinItemsIndexs.Clear();

      _pixelInMeter = 0.01f;

      _offset = 0.0f;
      _targetHorizontal = 0.0f;

      _currentItemIndex = 0;

      _state = State.Wait;
    }

    protected override void OnAwake()
    {
      Clear();

      _touchableItem = GetComponent<TouchableItem>();
    }

    protected override void OnStart()
    {
      _pixelInMeter = Camera.main.WorldToScreenPoint(new Vector3(1, 0, 0)).x;
    }

    protected override void OnUpdate()
    {
      if (_state == State.Spin)
      {
        // Spin adds 6 units per second. It takes the slot from the position within the current
        // lap: with 10 cards of width 2 and an offset of 25.4, the lap position is 5.4 and 5.4 / 2
        // = 2.7 rounds to slot 3.
        _offset += 6.0f * Time.deltaTime;
        _targetHorizontal += 6.0f * Time.deltaTime;

        _currentItemIndex = Mathf.RoundToInt((_offset - _fullLength * (int)(_offset / _fullLength)) / _itemWidth);

        OnScroll();
      }
      else if (_state == State.Stop)
      {
        _currentItemIndex = Mathf.RoundToInt((_offset - _fullLength * (int)(_offset / _fullLength)) / _itemWidth);
        // MoveTowards steps 0.3 units per frame and lands exactly on the target. The test here
        // then ends the glide, turns touch back on and reports the stop once.
        if (Mathf.Approximately(_offset, _targetHorizontal))
        {
          _touchableItem.Enabled = true;
          _state = State.Wait;

          if (SpinStoppedEvent != null)
          {
            SpinStoppedEvent(this);
          }
        }
        else
        {
          _offset = Mathf.MoveTowards(_offset, _targetHorizontal, 0.3f);
          OnScroll();
        }
      }
      else if (_state == State.PlusOne)
      {
        _currentItemIndex = Mathf.RoundToInt((_offset - _fullLength * (int)(_offset / _fullLength)) / _itemWidth);
        if (Mathf.Approximately(_offset, _targetHorizontal))
        {
          _waitTime += Time.deltaTime;
        }
        else
        {
          _offset = Mathf.MoveTowards(_offset, _targetHorizontal, 0.3f);
          OnScroll();
        }

        // After one second on the first stop slot, the target moves one slot on and Stop finishes
        // the glide onto the reward.
        if (_waitTime >= 1.0f)
        {
          _state = State.Stop;
          _targetHorizontal += _itemWidth;
        }
      }
      else if (_state == State.Move)
      {
        // SmoothDamp eases using _velocity and _smothTime, which releases and taps set to 0.3 and
        // swipes set to 0.7. The state returns to Wait once the offset is about on target.
        if (Mathf.Approximately(_offset, _targetHorizontal))
        {
          _state = State.Wait;
        }
        else
        {
          _offset = Mathf.SmoothDamp(_offset, _targetHorizontal, ref _velocity, _smothTime);
          OnScroll();
        }
      }
    }

    protected override void OnReleaseResources()
    {
      Clear();
      base.OnReleaseResources();
    }

    [UsedImplicitly]
    private void OnEnable()
    {
      _touchableItem.DownEvent += OnDown;
      _touchableItem.UpEvent += OnUp;
      _touchableItem.MoveEvent += OnMove;
      _touchableItem.SwipeEvent += OnSwipe;
      // The handlers are removed again in OnDisable, so a disabled wheel gets no touch callbacks.
      _touchableItem.PressEvent += OnPress;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
      _touchableItem.DownEvent -= OnDown;
      _touchableItem.UpEvent -= OnUp;
      _touchableItem.MoveEvent -= OnMove;
      _touchableItem.SwipeEvent -= OnSwipe;
      _touchableItem.PressEvent -= OnPress;
    }

    private void OnDown()
    {
      _state = State.Wait;

      var targetHorizontal = Mathf.RoundToInt(_offset / _itemWidth);
      _targetHorizontal = _itemWidth * targetHorizontal;
    }

    private void OnUp()
    {
      var targetHorizontal = Mathf.RoundToInt(_offset / _itemWidth);
      _targetHorizontal = _itemWidth * targetHorizontal;

      // This stores the unwrapped slot number, which can be negative or past the card count after
      // a drag.
      _currentItemIndex = targetHorizontal;

      _state = State.Move;

      _smothTime = 0.3f;
    }

    private void OnMove(Vector2 offset)
    {
      // Example: a 50 pixel drag with _moveSpeed 4 and _pixelInMeter 400 scrolls 0.5 units.
      _offset += offset.x * _moveSpeed / _pixelInMeter;

      OnScroll();
    }

    private void OnSwipe(Vector2 swipeVector)
    {
      // The swipe carries the offset 9.1 units per unit of swipe x, then snaps to a slot. With
      // offset 4, swipe x 1 and width 2, that gives 13.1 / 2 = 6.55, so slot 7 and a target of 14.
      var targetHorizontal = Mathf.RoundToInt((_offset + swipeVector.x * VisibleCount * 1.3f) / _itemWidth);
      _targetHorizontal = _itemWidth * targetHorizontal;

      _currentItemIndex = targetHorizontal;

      _state = State.Move;
      _smothTime = 0.7f;
    }

    private void OnPress(Vector2 position)
    {
      if (ItemSelectedEvent == null)
      {
        return;
      }

      // The tapped slot comes from the touch x measured from LeftBorder plus the offset, less 3
      // slots. The wheel scrolls there first, then the index is wrapped into range to pick the
      // card from the display order.
      var itemIndex = Mathf.RoundToInt((position.x - _touchableItem.LeftBorder + _offset) / _itemWidth) - 3;
      ScrollTo(itemIndex);

      itemIndex %= _items.Count;
      if (itemIndex < 0)
      {
        itemIndex = _items.Count + itemIndex;
      }

      var cardIndex = _itemsIndexs[itemIndex];
      ItemSelectedEvent(_cards[cardIndex]);
    }
  }
}

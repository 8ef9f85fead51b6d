/*
 * Plays the combo feedback for a match, on the left-side board only. It finds the match's centre
 * from the world positions of its outermost stones. After a short delay it spawns burst particles,
 * pops the combo number and pops the combo caption with its backing. Entries come from the
 * serialized list by match index. The caption path is shared with the your-turn banner, so only
 * one caption shows at a time.
 */
using System.Collections;
using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard
{
    public class ComboIndicator : MonoBehaviour
    {
        [SerializeField]
        ParticleSystem _numberBlowPrefab;

        [SerializeField]
        tk2dBaseSprite _textBack;

        /// <summary>
        /// One number and caption per combo level; entry k-1 serves a match whose Index is k.
        /// </summary>
        [SerializeField]
        ComboData[] _comboDatas;

        [SerializeField]
        tk2dBaseSprite _yourTurnText;

        /// <summary>
        /// With the defaults a caption pops in over 0.25 s, holds 0.5 s and fades over 0.5 s, so it
        /// is hidden about 1.0 s after it starts; the number is hidden after about 0.5 s.
        /// </summary>
        [Space(10)]
        [SerializeField]
        float _delay = 0.1f;
        [SerializeField]
        float _numberTime = 0.25f;
        [SerializeField]
        float _numberHold = 0.25f;
        [SerializeField]
        float _textStart = 0.25f;
        [SerializeField]
        float _textHold = 0.5f;
        [SerializeField]
        float _textEnd = 0.5f;

        /// <summary>
        /// Set by the latest Show. The delayed Number and Text calls read it when they run, so a
        /// second Show within the delay sends both to the newer entry.
        /// </summary>
        int _index;
        /// <summary>
        /// Caption currently on screen, hidden as soon as another caption replaces it.
        /// </summary>
        GameObject _lastText;

        public bool IsLeftSide
        {
            get; set;
        }

        public void Show(Match match, IStoneView[] stones)
        {
            // Right-side indicators return here, so combos appear only on the left.
            if (!IsLeftSide)
                return;

            // Index 1 maps to the first entry. Index 0, a negative index or one past the list
            // makes Show do nothing.
            _index = match.Index - 1;
            if (_index < 0 || _index > _comboDatas.Length - 1)
                return;

            // получаем индексы координат углов матча
            GridStone cornerLeft = match.Stones[0];
            GridStone cornerRight = match.Stones[0];
            GridStone cornerUp = match.Stones[0];
            GridStone cornerDown = match.Stones[0];

            // stones must run parallel to match.Stones, since stones[i] supplies the world
            // position of match.Stones[i], and each element must be a MonoBehaviour for the cast
            // to succeed.
            Vector3 defaultPos = ((MonoBehaviour)stones[0]).gameObject.transform.position;
            Vector3 leftPos = defaultPos;
            Vector3 rightPos = defaultPos;
            Vector3 upPos = defaultPos;
            Vector3 downPos = defaultPos;

            for (int i = 0; i < match.Stones.Length; i++)
            {
                GridStone stone = match.Stones[i];

                if (stone.Position.Col < cornerLeft.Position.Col)
                {
                    cornerLeft = stone;
                    leftPos = ((MonoBehaviour)stones[i]).gameObject.transform.position;
                }
                if (stone.Position.Col > cornerRight.Position.Col)
                {
                    cornerRight = stone;
                    rightPos = ((MonoBehaviour)stones[i]).gameObject.transform.position;
                }
                if (stone.Position.Row < cornerUp.Position.Row)
                {
                    cornerUp = stone;
                    upPos = ((MonoBehaviour)stones[i]).gameObject.transform.position;
                }
                if (stone.Position.Row > cornerDown.Position.Row)
                {
                    cornerDown = stone;
                    downPos = ((MonoBehaviour)stones[i]).gameObject.transform.position;
                }
            }

            Vector3 horizontalPosition = Vector3.zero;
            // A line over columns 2 to 4 of one row is horizontal only, so its centre is the
            // midpoint of the col-2 and col-4 stones; an L shape is both, and its centre averages
            // the two midpoints.
            bool isHorizontal = cornerLeft.Position.Col != cornerRight.Position.Col;
            if (isHorizontal)
            {
                 horizontalPosition = Vector3.Lerp(leftPos, rightPos, 0.5f);
            }

            Vector3 verticalPosition = Vector3.zero;
            bool isVertical = cornerUp.Position.Row != cornerDown.Position.Row;
            if (isVertical)
            {
                 verticalPosition = Vector3.Lerp(upPos, downPos, 0.5f);
             }

            // If every stone shares one row and one column, neither flag is set and the centre
            // stays at the world origin.
            Vector3 centerPos = Vector3.zero;
            if (isHorizontal && isVertical)
            {
                centerPos = Vector3.Lerp(horizontalPosition, verticalPosition, 0.5f);
             }
            else if (isVertical)
            {
                centerPos = verticalPosition;
            }
            else if (isHorizontal)
            {
                centerPos = horizontalPosition;
            }

            StartCoroutine(Delayed(_delay, () => Blow(match, centerPos, isHorizontal, isVertical)));
            StartCoroutine(Delayed(_delay, () => Number(match, centerPos)));
            StartCoroutine(Delayed(_delay, () => Text(match)));
        }

        public void ShowYourTurn()
        {
            // Uses the caption path, so it replaces any combo caption on screen and does not check
            // IsLeftSide.
            ShowText(_yourTurnText);
        }

        /// <summary>
        /// Spawns one burst per axis the match spans, the vertical one rotated 90 degrees about z;
        /// each instance is destroyed once its particle system's duration has passed.
        /// </summary>
        void Blow(Match match, Vector3 position, bool isHorizontal, bool isVertical)
        {
            if (isHorizontal)
            {
                var blow = Instantiate(_numberBlowPrefab);
                var pos = position;
                pos.z -= 3f;
                blow.transform.position = pos;
                StartCoroutine(Delayed(blow.duration, () => Destroy(blow.gameObject)));
            }

            if (isVertical)
            {
                var blow = Instantiate(_numberBlowPrefab);
                var pos = position;
                pos.z -= 3f;
                blow.transform.position = pos;
                blow.transform.Rotate(0f, 0f, 90f);
                StartCoroutine(Delayed(blow.duration, () => Destroy(blow.gameObject)));
            }
        }

        void Number(Match match, Vector3 position)
        {
            // A level with no number sprite skips only the number; the burst and caption still
            // play.
            var number = _comboDatas[_index].Number;
            if (number == null)
                return;

            number.gameObject.SetActive(true);
            number.transform.position = position - Vector3.forward * 6f;
            number.color = Color.white;
            // Scales in from zero with an overshoot, then after the hold fades alpha to zero and
            // deactivates the sprite.
            Go.from(number.transform, _numberTime, new GoTweenConfig().scale(0).setEaseType(GoEaseType.BackOut));
            Go.to(number, _numberTime, new GoTweenConfig().colorProp("color", new Color(1f, 1f, 1f, 0f)).setDelay(_numberHold).onComplete(_ =>
            {
                number.gameObject.SetActive(false);
            }));
        }

        void Text(Match match)
        {
            var text = _comboDatas[_index].Text;
            ShowText(text);
        }

        void ShowText(tk2dBaseSprite text)
        {
            if (text == null)
                return;

            // Tweens from an earlier caption are killed first, so the completion of an earlier
            // fade cannot hide this caption midway.
            Go.killAllTweensWithTarget(text);
            Go.killAllTweensWithTarget(text.transform);
            Go.killAllTweensWithTarget(_textBack);
            Go.killAllTweensWithTarget(_textBack.transform);

            // The previous caption is hidden at once, even if its fade had not finished.
            if (_lastText != null)
                _lastText.SetActive(false);
            _lastText = text.gameObject;

            text.gameObject.SetActive(true);
            text.color = Color.white;
            Go.from(text.transform, _textStart, new GoTweenConfig().scale(0).setEaseType(GoEaseType.BackOut));
            Go.to(text, _textEnd, new GoTweenConfig().colorProp("color", new Color(1f, 1f, 1f, 0f)).setDelay(_textHold).onComplete(_ =>
            {
                text.gameObject.SetActive(false);
            }));

            _textBack.gameObject.SetActive(true);
            _textBack.color = Color.white;
            Go.from(_textBack.transform, _textStart, new GoTweenConfig().scale(0).setEaseType(GoEaseType.BackOut));
            Go.to(_textBack, _textEnd, new GoTweenConfig().colorProp("color", new Color(1f, 1f, 1f, 0f)).setDelay(_textHold).onComplete(_ =>
            {
                _textBack.gameObject.SetActive(false);
            }));
        }

        /// <summary>
        /// Waits the given seconds of scaled game time, then runs the action once.
        /// </summary>
        IEnumerator Delayed(float delay, System.Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        /// <summary>
        /// Serialized pair of sprites for one combo level; either may be left empty.
        /// </summary>
        [System.Serializable]
        class ComboData
        {
            [SerializeField]
            tk2dBaseSprite _number;

            [SerializeField]
            tk2dBaseSprite _text;

            public tk2dBaseSprite Number { get { return _number; } }
            public tk2dBaseSprite Text { get { return _text; } }
        }
    }
}

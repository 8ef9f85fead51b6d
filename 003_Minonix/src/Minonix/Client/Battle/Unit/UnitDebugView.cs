/*
 * Shows a debug overlay for one unit. A long press over the unit, reported as MouseOverEvent by
 * the parent UnitButton, fills a panel with attack, HP and RVV. In debug mode the right-side
 * leader's panel also lists hand cards, and it lists the unit's active skill effects.
 * MouseExtiEvent hides the panel. Outside debug mode, Start destroys the panel and nulls the stats
 * text, which turns the hover handlers into no-ops. SkillInfo text appears on a separate canvas
 * only in debug mode, and any left press clears it. Init must supply the model, player and unit
 * before the first hover.
 */
namespace Minonix.Client.Battle.Unit
{
    using System.Text;
    using Minonix.Client.Battle.Players;
    using Minonix.Client.Battle.Type;
    using Minonix.Client.Core;
    using Motor.Shared.Enums;
    using UnityEngine;
    using UnityEngine.UI;
	using strange.extensions.injector.impl;

	public class UnitDebugView : MonoBehaviour, ISkillInfo
    {
        [SerializeField] private GameObject _debug;
        [SerializeField] private Text _statsText;
        [SerializeField] private Canvas _skillCanvas;
        [SerializeField] private Text _skillInfo;

        private IUnitModel _model;
        private IPlayerController _player;
        private UnitButton _unitButton;
        private IUnitController _unit;
        private IApp _app;

        public string SkillInfo
        {
            get { return this._skillInfo.text; }
            set
            {
                // Outside debug mode the assignment is dropped and the skill canvas stays hidden.
                if (!App.Instance.IsDebug)
                {
                    return;
                }
                this._skillInfo.text = value;
                this._skillCanvas.gameObject.SetActive(true);
            }
        }

        public void Init(IPlayerController player, IUnitController unit)
        {
            this._model = unit.Model;
            this._player = player;
            this._unit = unit;
        }

        private void Start()
        {
            this._skillCanvas.gameObject.SetActive(false);
            // Needs a UnitButton on this object or a parent. Its long-press and exit events drive
            // the panel.
            this._unitButton = this.GetComponentInParent<UnitButton>();

			var context = Gui.GuiBootstrap.Instance.GuiContext;
			this._app = context.injectionBinder.GetInstance<IApp>();
            if (!this._app.IsDebug && this._debug != null)
            {
                // A null _statsText is the flag the hover handlers check to skip all panel work.
                this._statsText = null;
                Destroy(this._debug);
            }

            if (this._statsText != null)
            {
                // When the panel survives, it starts hidden until the first long press.
                this._debug.gameObject.SetActive(false);
            }

            this._unitButton.MouseOverEvent += this.UnitButtonOnMouseOver;
            this._unitButton.MouseExtiEvent += this.UnitButtonOnMouseExit;
        }

        private void Update()
        {
            // Any left press anywhere hides and clears the skill info.
            if (Input.GetMouseButtonDown(0))
            {
                if (this._skillCanvas != null)
                {
                    this._skillCanvas.gameObject.SetActive(false);
                }

                if (this._skillInfo != null)
                {
                    this._skillInfo.text = string.Empty;
                }
            }
        }

        private void UnitButtonOnMouseOver()
        {
            if (this._statsText == null)
            {
                return;
            }

            this._debug.gameObject.SetActive(true);
            var desc = new StringBuilder();
            desc.AppendFormat(
                "ATK: {0}/{1}\nHP: {2}/{3}\nRVV: {4}",
                this._model.CurrentAtk,
                this._model.BaseAtk,
                this._model.CurrentHp,
                this._model.MaxHp,
                this._model.Rvv);

            if (this._app.IsDebug && 
                this._model.IsLeader &&
                this._model.BattleFieldSide == BattleFieldSide.Right && 
                this._player.HandCards != null)
            {
                // The panel height is reset to 130 and grows by 40 for each non-null hand card.
                // Three cards give 250.
                var rect = _debug.GetComponent<RectTransform>();
                rect.sizeDelta = new Vector2(rect.sizeDelta.x, 130);
                foreach (var card in this._player.HandCards)
                {
                    if (card != null)
                    {
                        rect.sizeDelta = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y+40);
                        desc.AppendFormat("\n {0} {1}\n", card.GameCard.Color, card.Counter);
                    }
                }
            }

            // The cast requires the unit passed to Init to be a UnitController.
            var effects = BattleGame.Instance.SkillResolver.GetUnitEffects((UnitController)this._unit);
            if (effects.Count > 0)
            {
                desc.Append("\n<size=20></size>\n-=[ Effects ]=-");
                foreach (var effect in effects)
                {
                    var effectData = effect.Effect;
                    string amountValue;
                    if (effectData.Amount != 0)
                    {
                        // The suffix only matters when an amount is shown. An unknown type logs a
                        // warning and shows the bare number.
                        switch (effectData.AmountValue)
                        {
                            case AmountValueType.Number:
                                amountValue = string.Empty;
                                break;
                            case AmountValueType.Percents:
                                amountValue = "%";
                                break;
                            case AmountValueType.PercentMaxHp:
                                amountValue = "%HP";
                                break;
                            default:
                                amountValue = string.Empty;
                                Minonix.Utils.Logger.LogService.Warning(this, Minonix.Core.Logger.LogType.Debug, "unknown AmountValueType: {0}", effectData.AmountValue);
                                break;
                        }
                    }
                    else
                    {
                        amountValue = string.Empty;
                    }

                    // The format "+#;-#;0" prints 25 as "+25" and −3 as "-3"; with Percents the
                    // first reads "+25%". Effects without a positive Duration show ∞ instead of
                    // the remaining duration.
                    desc.AppendFormat(
                        "\n• {0} {1}{2} ({3})",
                        effectData.EffectType,
                        effectData.Amount != 0 ? effectData.Amount.ToString("+#;-#;0") : string.Empty,
                        amountValue,
                        effectData.Duration > 0 ? effect.RemainingDuration.ToString() : "∞");
                }
            }

            this._statsText.text = desc.ToString();
        }

        private void UnitButtonOnMouseExit()
        {
            if (this._statsText != null)
            {
                this._debug.gameObject.SetActive(false);
            }
        }
    }
}

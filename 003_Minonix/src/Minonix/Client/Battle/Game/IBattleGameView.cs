/*
 * Exposes the battle screen: camera, top panel, player containers, timer and stone board view, and
 * drives its visual feedback such as charge travelers from board cells, mana pool counters, coins,
 * camera shake, toasts and the battle result. Init takes the game model, and OnPause reports pause
 * changes as a bool.
 */
using System;

using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.StoneBoard.InputControllers;
using Minonix.Client.Gui.Views.ToastNotifications;

using Motor.Shared.Enums;

using UnityEngine;

namespace Minonix.Client.Battle.Game
{
    public interface IBattleGameView
    {
        event Action<bool> OnPause;

        Camera Camera { get; }

        TopPanel TopPanel { get; }

        /// <summary>
        /// X positions for a selected card on the left and right side.
        /// </summary>
        float LeftCardSelectedXPosition { get; }

        float RightCardSelectedXPosition { get; }

        PlayerContainer LeftPlayerContainer { get; }

        PlayerContainer RightPlayerContainer { get; }

        PvpTimer Timer { get; }

        IStoneBoardView StoneBoardView { get; }

        void ShowBattleResult(BattleReward reward);

        void SetDamageQuadVisibility(bool isVisible);

        void OnBackToMapClickHandler();

        void SetPause(bool pause = false);

        void CreateChargeTravelerToSpells(ColorType color, GridPosition gridPosition);

        /// <summary>
        /// Unlike CreateChargeTravelerToSpells, this variant takes an explicit target position and
        /// an optional callback.
        /// </summary>
        void CreateChargeTraveler(ColorType color, GridPosition gridPosition, Vector3 toPosition, Action callBack = null);

        void SetManaPoolsVisibility(bool isVisible);

        void ShowManaPoolsCounter(ColorType color, int manaCost);

        void HideManaPool(float delay);

        void InitializeStoneBoardEditor(IStoneBoardController stoneBoardController, IInputController inputController);

        void ShakeCamera();

        void Init(BattleGameModel model);

        void Notify(ToastNotificationType toastNotificationType);

        void CreateCoins(Vector3 position, int coins);

        void ShowActorChanged(bool isLeftSide);
    }
}

using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.StoneBoard.InputControllers;
using Minonix.Client.Core;
using UnityEngine;

namespace Minonix.Client.Common.Components
{
    /// <summary>
    /// Developer tool over the battle's stone board; it exists only in debug mode (CreateInstance
    /// gives null otherwise).
    /// </summary>
    public class StoneBoardEditor : MonoBehaviour
    {
        public IStoneBoardController StoneBoardController { get; private set; }

        public IInputController InputController { get; private set; }

        public static StoneBoardEditor CreateInstance()
        {
            return App.Instance.IsDebug ? new GameObject("StoneBoardEditor").AddComponent<StoneBoardEditor>() : null;
        }

        public void Initialize(IStoneBoardController stoneBoardController, IInputController inputController)
        {
            StoneBoardController = stoneBoardController;
            InputController = inputController;
        }
    }
}

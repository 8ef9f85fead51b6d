// The scenes' tutorials, which the scenes' prefabs hold in the game (the tree holds no scenes): each scene's
// TutorialService with one item per TutorialGroup whose steps act there, in TutorialGroup order, and each step
// given the views and values it points at.
using System;
using System.Linq;
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Game;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Dialogues;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        private const string Session1 = "Assets.Scripts.Tutorials.Session1.";
        private const string Session3 = "Assets.Scripts.Tutorials.Session3.";

        /// <summary>
        /// The first and second missions' battle tutorials, before the PvP one in the battle scene's service. Each
        /// guides the player's first swaps on its board (FieldConfig1, FieldConfig2) to charge the cards in hand, has
        /// them played, then waits for the win, whose step saves the mission's tutorial group.
        /// </summary>
        private static void MissionTutorials()
        {
            var battle = Object.FindObjectOfType<BattleGame>();
            var view = battle.GetComponent<BattleGameView>();
            var board = (StoneBoardView)view.StoneBoardView;
            var center = battle.BattleField.transform;
            Func<int, int, int, int, Func<GameObject, BaseTutorialStep>> match = (x1, y1, x2, y2) => Step(Session3 + "Battle.Steps.MatchSpheresStep",
                "_stoneBoardView", board, "_spherePosition1", new Vector2(x1, y1), "_spherePosition2", new Vector2(x2, y2),
                "_showDialog", true, "_playNextDialog", true, "_highlightSpheres", new Vector2[0]);
            Func<int, int, Func<GameObject, BaseTutorialStep>> guardian = (baseId, cell) => Step(Session3 + "Battle.Steps.UseGuardianCardStep",
                "_battleField", battle.BattleField, "_sphereFieldClassic", board, "_centerPositionTransform", center,
                "_target", cell, "_withDialog", true, "_guardianBaseId", baseId);

            Frames("Dialogues/01_Battle", 7);
            var first = Tutorial(Session1 + "Battle.SessionOneBattleTutorial",
                Step(Session3 + "Battle.Steps.StartBattleStep"), Step("StartDialogStep", "DialoguePath", "Dialogues/01_Battle"),
                match(0, 3, 1, 3), guardian(227, 0), match(5, 0, 5, 1), guardian(233, 2),
                Step(Session1 + "Battle.Steps.WaitForWinStep"), Step(Session1 + "Battle.ShowFirstWinStep", "WindowPosition", DialoguePlayer.WindowNpcPosition.Middle));

            Frames("Dialogues/03_Battle", 9);
            var second = Tutorial(Session3 + "Battle.SessionThreeBattleTutorial",
                Step(Session3 + "Battle.Steps.StartBattleStep"), Step("StartDialogStep", "DialoguePath", "Dialogues/03_Battle"),
                match(3, 0, 3, 1), guardian(115, 0), match(5, 3, 5, 4),
                Step(Session3 + "Battle.Steps.UseSpellCardStep", "PlayerContainer", view.LeftPlayerContainer, "_battleField", battle.BattleField,
                    "_centerPositionTransform", center, "_targetIndex", 1, "_withDialog", true, "_spellBaseId", 47),
                Step(Session3 + "Battle.Steps.BeforeGuardianStepDialog"), match(4, 0, 5, 0),
                Step(Session1 + "Battle.Steps.WaitForWinStep"), Step(Session3 + "Battle.Steps.ShowSecondWinStep", "WindowPosition", DialoguePlayer.WindowNpcPosition.Middle));

            Object.FindObjectOfType<TutorialService>().Items.InsertRange(0, new[]
            {
                new TutorialService.TutorialServiceItem { Item = first, Group = TutorialGroup.StartFirstMission },
                new TutorialService.TutorialServiceItem { Item = second, Group = TutorialGroup.StartSecondMission }
            });
        }

        /// <summary>
        /// A tutorial of that type with its steps in order, woken once they are all set, as a scene's object is.
        /// </summary>
        private static BaseTutorial Tutorial(string type, params Func<GameObject, BaseTutorialStep>[] steps)
        {
            var go = new GameObject(type.Substring(type.LastIndexOf('.') + 1));
            go.SetActive(false);
            var tutorial = (BaseTutorial)go.AddComponent(GameType(type));
            if (tutorial is BattleTutorial)
            {
                SetField(tutorial, "_disableUiItems", new tk2dUIItem[0]);
            }
            foreach (var step in steps)
            {
                tutorial.Items.Add(new BaseTutorial.TutorialStepItem { Item = step(go) });
            }
            go.SetActive(true);
            return tutorial;
        }

        /// <summary>
        /// A step of that type with its serialized fields, given as name/value pairs.
        /// </summary>
        private static Func<GameObject, BaseTutorialStep> Step(string type, params object[] fields)
        {
            return go =>
            {
                var step = go.AddComponent(GameType(type));
                for (var i = 0; i < fields.Length; i += 2)
                {
                    SetField(step, (string)fields[i], fields[i + 1]);
                }
                return (BaseTutorialStep)step;
            };
        }

        private static Type GameType(string name)
        {
            return typeof(BaseTutorial).Assembly.GetType(name, true);
        }

        /// <summary>
        /// The frames of a dialogue, as many as its steps play.
        /// </summary>
        private static void Frames(string dialogue, int count)
        {
            Resources.Load<Dialogue>(dialogue).Frames = Enumerable.Range(0, count).Select(i => new Dialogue.Frame { Character = Character.TheOldGuide }).ToList();
        }
    }
}

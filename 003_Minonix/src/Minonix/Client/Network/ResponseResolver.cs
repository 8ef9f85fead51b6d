/*
 * Routes server responses to handlers by numeric event id. The constructor registers one handler
 * instance per id. The three Resolve overloads find the handler by a message's Event, by an int,
 * or by an event name looked up through reflection, and log an error when no handler is
 * registered.
 */
using System.Collections.Generic;
using System.Reflection;
using Minonix.Client.Network.Handlers;
using Minonix.Network;
using UnityEngine;
using Assets.Scripts.Network.Handlers;
using Network.Handlers;

namespace Minonix.Client.Network
{
    public class ResponseResolver
    {
        public ResponseResolver()
        {
            // Each handler instance is created once and reused for every message with its id;
            // Dictionary.Add throws if an id is registered twice.
            Handlers = new Dictionary<int, IHandler>();

            Handlers.Add(2, new UserAuthenticateHandler());
            Handlers.Add(3, new UserInitHandler());
            Handlers.Add(6, new LobbyInitHandler());
            Handlers.Add(5, new UserUpdateHandler());
            Handlers.Add(27, new DailyRewardHandler());
            Handlers.Add(43, new AppUpdateHandler());
            Handlers.Add(40, new CompleteTutorialHandler());
            Handlers.Add(29, new GoalAchivedHandler());
            Handlers.Add(31, new AchievementCompletedHandler());
            Handlers.Add(33, new EventGoalCompletedHandler());         
            Handlers.Add(15, new ChampionUpgradeHandler());
            Handlers.Add(26, new MissionTestHandler());
        }

        public Dictionary<int, IHandler> Handlers { get; private set; }

        public void Resolve(Indigo.Network.Shared.IMessage response)
        {
            if (Handlers.ContainsKey(response.Event))
            {
                Handlers[response.Event].Handle(response);
            }
            else
            {
                Debug.LogError(string.Format("Handler for event '{0}' wasn't found.", response.Event));
            }
        }

        public void Resolve(int eventName, string json)
        {
            if (!Handlers.ContainsKey(eventName))
            {
                Debug.LogError(string.Format("Handler for event '{0}' wasn't found.", eventName));
                return;
            }

            var handler = Handlers[eventName];
            handler.Handle(json);
        }

        public void Resolve(string eventName, string json)
        {
            var events = typeof(Minonix.Network.Events).GetFields();

            // Name lookup scans the public fields of Events and takes the value, cast to int, of
            // the one whose name matches. If none matches, value stays 0 and Resolve(0, json) logs
            // a missing handler unless one is registered under 0.
            var value = 0;
            for (var i = 0; i < events.Length; i++)
            {
                if (eventName == events[i].Name)
                {                    
                    value = (int) events[i].GetValue(events[i]);
                }
            }

            Resolve(value, json);
        }
    }
}

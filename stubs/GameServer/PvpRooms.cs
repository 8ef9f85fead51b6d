// Stand-in for the game's servers (not rebuilt): answers plainly from memory.
// PvP rooms: pairs two searchers (a searcher left alone for PvpBotWait seconds gets a bot, or with no bot a timeout),
// relays each side's moves to the other as pushes, keeps the history a returning side replays, and the revenge after.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Motor.Protocol.Messages;

namespace GameServer
{
    public class PvpRoom
    {
        /// <summary>The two sides; the second is null when it is a bot the client plays itself.</summary>
        public readonly Character[] Sides = new Character[2];
        public readonly PvpProfile[] Profiles = new PvpProfile[2];
        public string Area;
        public int Seed;
        /// <summary>The side whose turn it is.</summary>
        public int Actor;
        public readonly bool[] Ready = new bool[2];
        public readonly bool[] Finished = new bool[2];
        /// <summary>Each side that gave up or finished with a loss.</summary>
        public readonly bool[] Lost = new bool[2];
        /// <summary>Each move with its side; a turn change with the side whose turn it became.</summary>
        public readonly List<KeyValuePair<int, Message>> History = new List<KeyValuePair<int, Message>>();
        public Character RevengeAsker;
        public Timer Timer;
        /// <summary>Passes the turn when its time is over.</summary>
        public Timer TurnTimer;

        public int SideOf(Character character)
        {
            return Sides[0] == character ? 0 : 1;
        }
    }

    public sealed partial class StandInServer
    {
        private static readonly TimeSpan RevengeTime = TimeSpan.FromSeconds(30);

        private TimeSpan TurnTime
        {
            get { return TimeSpan.FromSeconds(State.Data.PvpTurnTime); }
        }

        /// <summary>The room of each character in a battle or just after one (for revenge).</summary>
        private readonly Dictionary<Character, PvpRoom> _rooms = new Dictionary<Character, PvpRoom>();

        /// <summary>The champion of each character searching, with the timer that gives it a bot.</summary>
        private readonly Dictionary<Character, KeyValuePair<int, Timer>> _searches = new Dictionary<Character, KeyValuePair<int, Timer>>();

        private PvpRoom RoomOf(Character character)
        {
            PvpRoom room;
            return _rooms.TryGetValue(character, out room) ? room : null;
        }

        /// <summary>Pairs the searcher with one already waiting, else waits PvpBotWait seconds for one before a bot.</summary>
        private void Search(Session session, Character character, int championId, bool tutorial)
        {
            var waiting = tutorial ? null : _searches.Keys.FirstOrDefault(c => c != character);
            if (waiting != null)
            {
                var other = _searches[waiting];
                StopSearch(waiting);
                OpenRoom(waiting, other.Key, character, championId, Push);
                return;
            }
            character.PvpState = PvpSearching;
            if (tutorial)
            {
                StartBotBattle(character, championId, Push);
                return;
            }
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (State)
                {
                    KeyValuePair<int, Timer> search;
                    if (!_searches.TryGetValue(character, out search) || search.Value != timer) return;
                    StopSearch(character);
                    if (State.Data.Bot != null)
                        StartBotBattle(character, championId, (c, m, chat) => PushNow(c.Id, m));
                    else
                    {
                        character.PvpState = 0;
                        PushNow(character.Id, new PvpSearchTimedout());
                    }
                }
            });
            _searches[character] = new KeyValuePair<int, Timer>(championId, timer);
            timer.Change(TimeSpan.FromSeconds(State.Data.PvpBotWait), Timeout.InfiniteTimeSpan);
        }

        private void StopSearch(Character character)
        {
            KeyValuePair<int, Timer> search;
            if (_searches.TryGetValue(character, out search))
                search.Value.Dispose();
            _searches.Remove(character);
        }

        private void StartBotBattle(Character character, int championId, Action<Character, IMessage, bool> push)
        {
            OpenRoom(character, championId, null, 0, push);
        }

        /// <summary>The first side moves first; both get the room's seed.</summary>
        private void OpenRoom(Character first, int firstChampion, Character second, int secondChampion, Action<Character, IMessage, bool> push)
        {
            var room = new PvpRoom { Area = Design.Campaigns[Design.GameSettings.FirstCampaignId].Identifier, Seed = State.Random.Next() };
            room.Sides[0] = first;
            room.Sides[1] = second;
            room.Profiles[0] = State.PvpProfileOf(first, firstChampion);
            room.Profiles[1] = second == null ? State.NewBot(first) : State.PvpProfileOf(second, secondChampion);
            for (var side = 0; side < 2; side++)
            {
                if (room.Sides[side] == null) continue;
                room.Sides[side].PvpState = PvpInBattle;
                _rooms[room.Sides[side]] = room;
                push(room.Sides[side], new PvpSearchCompleted
                {
                    You = room.Profiles[side],
                    Opponent = room.Profiles[1 - side],
                    Area = room.Area,
                    Seed = room.Seed,
                    FirstTurn = side == 0,
                    PreparationTime = TimeSpan.FromSeconds(10),
                    DefaultTurnTime = TurnTime
                }, false);
            }
        }

        /// <summary>When every player side is ready, the first turn begins.</summary>
        private void SetReady(Character character)
        {
            var room = RoomOf(character);
            room.Ready[room.SideOf(character)] = true;
            if (room.Sides[1] != null && room.Ready.All(r => r))
                ChangeActor(room, 0);
        }

        /// <summary>Tells both sides whose turn it is; when the turn's time is over in a battle both still fight, it passes to the other side.</summary>
        private void ChangeActor(PvpRoom room, int actor, Action<Character, IMessage, bool> push = null)
        {
            room.Actor = actor;
            var change = new PvpActorChanged { YourTurn = true, TurnTime = TurnTime };
            room.History.Add(new KeyValuePair<int, Message>(actor, change));
            for (var side = 0; side < 2; side++)
                (push ?? Push)(room.Sides[side], new PvpActorChanged { YourTurn = side == actor, TurnTime = TurnTime }, false);
            if (room.TurnTimer != null)
                room.TurnTimer.Dispose();
            room.TurnTimer = new Timer(_ =>
            {
                lock (State)
                    if (room.History.Last(h => h.Value is PvpActorChanged).Value == change && !room.Finished.Any(f => f) && room.Sides.All(c => c.PvpState >= PvpInBattle))
                        ChangeActor(room, 1 - actor, (c, m, chat) => PushNow(c.Id, m));
            }, null, TurnTime, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Passes a move on to the other side; a move that changes the board is kept in the history.</summary>
        private IMessage Relay(Session session, Message move, IMessage reply, bool keep = true)
        {
            var room = RoomOf(Me(session));
            var side = room.SideOf(Me(session));
            if (keep)
                room.History.Add(new KeyValuePair<int, Message>(side, move));
            if (room.Sides[1 - side] != null)
                Push(room.Sides[1 - side], move);
            return reply;
        }

        private IMessage EndTurn(Session session)
        {
            var room = RoomOf(Me(session));
            if (room.Sides[1] != null && room.Actor == room.SideOf(Me(session)))
                ChangeActor(room, 1 - room.Actor);
            return new PvpEndTurnSuccess();
        }

        /// <summary>The history as the side sees it: each turn change tells whether the turn is its own.</summary>
        private List<Message> HistoryFor(PvpRoom room, int side)
        {
            return room.History.Select(h => h.Value is PvpActorChanged
                ? new PvpActorChanged { YourTurn = h.Key == side, TurnTime = TurnTime }
                : h.Value).ToList();
        }

        /// <summary>A battle against another player left unfinished, for LoginSuccess.PendingPvp.</summary>
        private LoginSuccess.PvpSession PendingPvp(Character character)
        {
            var room = RoomOf(character);
            if (room == null || room.Sides[1] == null || room.Finished[room.SideOf(character)])
                return null;
            var side = room.SideOf(character);
            character.PvpState = PvpInBattle;
            return new LoginSuccess.PvpSession { You = room.Profiles[side], Opponent = room.Profiles[1 - side], Area = room.Area, Seed = room.Seed };
        }

        /// <summary>The battle goes on from its history; if the other side has won it meanwhile, it is lost; if the other side
        /// gave up or lost meanwhile, its give-up follows the history and the returner wins.</summary>
        private IMessage RestorePvpSession(Session session, RestorePvpSession message)
        {
            var character = Me(session);
            var room = RoomOf(character);
            if (room == null || room.Sides[1] == null || room.Finished[room.SideOf(character)])
                return RestorePvpSessionFail.NoPendingSession;
            var side = room.SideOf(character);
            if (room.Lost[1 - side])
                Push(character, new PvpGiveUp());
            else if (room.Finished[1 - side])
            {
                room.Finished[side] = true;
                EndPvp(character, false);
                return new RestorePvpSessionSuccess { State = new RestorePvpSessionSuccess.LossState { Pvp = character.Profile.Pvp } };
            }
            return new RestorePvpSessionSuccess { State = new RestorePvpSessionSuccess.ReconnectState { History = HistoryFor(room, side) } };
        }

        private IMessage RestorePvpReplay(Session session, RestorePvpReplay message)
        {
            var room = RoomOf(Me(session));
            if (room == null || room.Sides[1] == null)
                return RestorePvpReplayFail.ReplayNotFound;
            var side = room.SideOf(Me(session));
            return new RestorePvpReplaySuccess { You = room.Profiles[side], Opponent = room.Profiles[1 - side], Area = room.Area, Seed = room.Seed, History = HistoryFor(room, side) };
        }

        /// <summary>Asks the last opponent, if a player and free, for a return match; unanswered it times out.</summary>
        private IMessage AskRevenge(Session session, PvpAskRevenge message)
        {
            var character = Me(session);
            var room = RoomOf(character);
            if (character.PvpState == PvpSearching) return PvpAskRevengeFail.AlreadyInPvpSearch;
            if (character.PvpState >= PvpInBattle) return PvpAskRevengeFail.AlreadyInPvp;
            if (room == null || room.Sides[1] == null) return PvpAskRevengeFail.MissedRoom;
            if (room.RevengeAsker != null) return PvpAskRevengeFail.RevengeRequested;
            var opponent = room.Sides[1 - room.SideOf(character)];
            if (opponent.PvpState != 0) return PvpAskRevengeFail.AlreadyInPvp;
            room.RevengeAsker = character;
            Push(opponent, new PvpRevengeAsked { OpponentName = character.Profile.Name, RevengeRequestTime = RevengeTime });
            room.Timer = new Timer(_ =>
            {
                lock (State)
                {
                    if (room.RevengeAsker != character) return;
                    room.RevengeAsker = null;
                    PushNow(character.Id, PvpRevengeCanceled.Timedout);
                    PushNow(opponent.Id, PvpRevengeCanceled.Timedout);
                }
            }, null, RevengeTime, Timeout.InfiniteTimeSpan);
            return new PvpAskRevengeSuccess { RevengeRequestTime = RevengeTime };
        }

        private IMessage AcceptRevenge(Session session, PvpAcceptRevenge message)
        {
            var character = Me(session);
            var room = RoomOf(character);
            if (character.PvpState != 0) return PvpAcceptRevengeFail.AlreadyInPvp;
            if (room == null || room.RevengeAsker == null || room.RevengeAsker == character) return PvpAcceptRevengeFail.MissedRoom;
            var asker = room.RevengeAsker;
            room.RevengeAsker = null;
            OpenRoom(asker, room.Profiles[room.SideOf(asker)].ChampionId, character, room.Profiles[room.SideOf(character)].ChampionId, Push);
            return new PvpAcceptRevengeSuccess();
        }

        private IMessage CancelRevenge(Session session, PvpCancelRevenge message)
        {
            var character = Me(session);
            var room = RoomOf(character);
            if (room == null || room.RevengeAsker == null) return PvpCancelRevengeFail.MissedRoom;
            room.RevengeAsker = null;
            Push(room.Sides[1 - room.SideOf(character)], PvpRevengeCanceled.Canceled);
            return new PvpCancelRevengeSuccess();
        }
    }
}

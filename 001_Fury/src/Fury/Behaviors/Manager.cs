using System.Collections.Generic;
using UnityEngine;
using Fury.Database;
using Fury.General;

namespace Fury.Behaviors
{
    /// <summary>
    /// The match, one in the scene: hosting (Lobby), seats filled by commanders, then Playing.
    /// It makes units, finds units and deposits by identifier, routes token stack changes to
    /// their holder and raises OnUnitDead. Each frame it runs Fury's timers and Hud.
    /// </summary>
    [AddComponentMenu("Fury/Manager")]
    public class Manager : MonoBehaviour
    {
        /// <summary>
        /// The sender of changes made on this machine.
        /// </summary>
        public static readonly object Empty = new object();

        public static Manager Instance { get; private set; }

        // Units that woke in a scene or loaded prefab before the game plays; they join then.
        static readonly List<Unit> Placed = new List<Unit>();
        // Set while CreateUnit instantiates a prefab, whose unit it seats itself.
        static bool Creating;

        readonly Dictionary<int, Targetable> Bodies = new Dictionary<int, Targetable>();

        public event System.Action<Unit, Unit> OnUnitDead;

        public GameStates GameState { get; private set; }
        public Map Map { get; private set; }
        public ReadOnlyList<Commander> Commanders { get; private set; } = new ReadOnlyList<Commander>();
        /// <summary>
        /// The next free identifier of a unit, deposit or stack.
        /// </summary>
        public int NewBodyID { get; set; } = 1;

        #region Match

        /// <summary>
        /// Opens a match on the map, this machine its server; the player takes its first Player
        /// seat. The game's name, password and listing are not used, as nobody else joins.
        /// </summary>
        public void Host(int port, Map map, string gameName, string password, bool isPublic, object state)
        {
            Network.InitializeServer(map.Commanders.Length, port, false);
            Map = map;
            GameState = GameStates.Lobby;
            foreach (var slot in map.Commanders)
            {
                if (slot.CommanderType == CommanderTypes.Player)
                {
                    Commanders.Add(new Commander(Commanders.Count, slot.DefaultIndex, true));
                    break;
                }
            }
        }

        public void CreateAICommander(int index, object state)
        {
            Commanders.Add(new Commander(Commanders.Count, index, false));
        }

        /// <summary>
        /// Starts the match from the lobby (unless a required seat is empty and force is off);
        /// units placed so far join their commanders.
        /// </summary>
        public void _StartGame(bool force, object sender)
        {
            if (GameState != GameStates.Lobby)
                return;
            if (!force && System.Array.Exists(Map.Commanders, s => s.IsRequired && Commanders.First(c => c.Index == s.DefaultIndex) == null))
                return;

            GameState = GameStates.Playing;
            foreach (var unit in Placed)
                if (unit)
                    Seat(unit);
            Placed.Clear();
        }

        #endregion

        #region Units

        /// <summary>
        /// Makes a unit of that type for the owner: its prefab at the position, with a new
        /// identifier.
        /// </summary>
        public IUnit CreateUnit(Fury.Database.Unit properties, Commander owner, Vector3 position)
        {
            GameObject instance;
            Creating = true;
            try
            {
                instance = (GameObject)Instantiate(properties.Prefab, position, Quaternion.identity);
            }
            finally
            {
                Creating = false;
            }
            var unit = instance.GetComponent<Unit>();
            unit.Properties = properties;
            unit.Join(owner, NewBodyID++);
            return unit;
        }

        /// <summary>
        /// A unit woke: one placed while the game plays joins at once, others wait for it.
        /// </summary>
        internal static void Arrive(Unit unit)
        {
            if (Creating)
                return;
            if (Instance && Instance.GameState == GameStates.Playing)
                Instance.Seat(unit);
            else
            {
                Placed.Add(unit);
                unit.Hold();
            }
        }

        void Seat(Unit unit)
        {
            unit.Join(Commanders.First(c => c.Index == unit.OwnerIndex), NewBodyID++);
        }

        /// <summary>
        /// The unit or deposit with that identifier, or null when there is none (or it died).
        /// </summary>
        public T Find<T>(int identifier) where T : Targetable
        {
            Targetable body;
            return Bodies.TryGetValue(identifier, out body) ? body as T : null;
        }

        internal void Register(int identifier, Targetable body)
        {
            Bodies[identifier] = body;
        }

        internal void Forget(int identifier)
        {
            Bodies.Remove(identifier);
        }

        /// <summary>
        /// The corpse leaves its commander's units and Find, units ordered on it go Idle, then
        /// OnUnitDead is raised.
        /// </summary>
        internal void RaiseUnitDead(Unit corpse, Unit killer)
        {
            Forget(corpse.Identifier);
            corpse.Owner.Units.Remove(corpse.Identifier);
            foreach (var commander in Commanders)
                foreach (var unit in commander.Units)
                    unit.Release(corpse);
            if (OnUnitDead != null)
                OnUnitDead(corpse, killer);
        }

        #endregion

        #region Token stacks

        public void CreateStack(int stackId, int ownerId, int tokenId, byte[] state, object sender)
        {
            var owner = Find<Targetable>(ownerId);
            if (owner)
                owner.Controllers.TokenController.Stacks.Add(new Stack(stackId, Token.Find(tokenId), state, owner));
        }

        public void RemoveStack(int ownerId, int stackId, object sender)
        {
            Stack stack = FindStack(ownerId, stackId);
            if (stack != null)
                stack.Owner.Controllers.TokenController.Stacks.Remove(stack);
        }

        /// <summary>
        /// Sets one state of the stack and tells its token, e.g. a potion count going 3 -> 2.
        /// </summary>
        public void ModifyStackState(int ownerId, int stackId, byte index, byte value, object sender)
        {
            Stack stack = FindStack(ownerId, stackId);
            if (stack == null)
                return;
            short old = stack.States[index];
            stack.States[index] = value;
            stack.Token.OnTokenStackStateChanged(stack, index, old, value);
        }

        Stack FindStack(int ownerId, int stackId)
        {
            var owner = Find<Targetable>(ownerId);
            return owner ? owner.Controllers.TokenController.Stacks.First(s => s.Identifier == stackId) : null;
        }

        #endregion

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        void Update()
        {
            Timer.Update();
            Hud.Update();
        }
    }
}

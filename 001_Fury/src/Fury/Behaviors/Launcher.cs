using System.Reflection;
using UnityEngine;
using Fury.Database;
using Fury.General;
namespace Fury.Behaviors
{
    /// <summary>
    /// Launcher provides a simple way to create a match against random bots
    /// (if slot count is larger than the AICommanders allowed, it will hang)
    /// </summary>
    [AddComponentMenu("Fury/Launcher")]
    public sealed class Launcher : MonoBehaviour
    {
        // ---- Infector --------------------
        public Map Map;
        public bool DebugOnly = true;
        // ---- Initializer & Infector ------
        [Obfuscation(Feature = "renaming", Exclude = true)]
        void Start()
        {
            // Runs only from the Normal state, so the match is hosted at most once per scene
            // start.
            if (Manager.Instance.GameState != GameStates.Normal)
                return;

            // only in the editor, unless debug only is off
            if (!Application.isEditor && DebugOnly)
                return;

            // no map no cookies
            if (Map == null)
                return;

            int required = 0;
            foreach (var requirement in Map.Commanders)
            {
                // just player
                if (requirement.CommanderType != CommanderTypes.Player)
                    continue;

                if (requirement.IsRequired)
                    ++required;
            }

            // More than one required player seat cannot be filled by this one local player, so no
            // match is hosted.
            if (required > 1)
                return;

            // host locally on a random port
            Manager.Instance.Host(Random.Range(21000, 21100), Map, System.Guid.NewGuid().ToString(), System.Guid.NewGuid().ToString(), false, null);
        }
        [Obfuscation(Feature="renaming", Exclude=true)]
        void Update()
        {
            // only on lobby and in debug
            if (Manager.Instance.GameState != GameStates.Lobby)
                return;

            // Update polls every frame while in the lobby; starting the game moves the state out
            // of Lobby and ends it.
            if (!Application.isEditor && DebugOnly)
                return;

            // this creates all required commanders without default index set, this is not portable!
            foreach (var cmdr in Manager.Instance.Map.Commanders)
            {
                if (!cmdr.IsRequired)
                    continue;

                // spawn either a default commander (when type is unset) or AI commander
                if (cmdr.CommanderType == CommanderTypes.Event ||
                    cmdr.CommanderType == CommanderTypes.Player)
                {

                    var result = Manager.Instance.Commanders.First(c => c.Index == cmdr.DefaultIndex);
                    if (result == null)
                    {
                        Manager.Instance.CreateAICommander(cmdr.DefaultIndex, null);
                    }
                }
            }

            // Called every lobby frame after the fill loop, whether or not every seat was filled.
            Manager.Instance._StartGame(true, Manager.Empty);
        }
    }
}

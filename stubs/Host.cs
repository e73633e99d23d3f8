// Stand-in for the game and its script host: the host's side, which the example and the tests
// drive. There is one world a process: start it anew, place entities, aim the camera, run frames
// with controls and keys held, and read back the log, the explosions, the effects and the entities.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GTA;
using GTA.Math;

namespace GameHost
{
    public static class Host
    {
        public const float FrameTime = 1f / 60;

        internal static readonly List<Entity> Entities = new List<Entity>();
        internal static readonly List<Script> Scripts = new List<Script>();
        // Animation dictionaries and particle assets requested so far; they load at once.
        internal static readonly HashSet<string> Loaded = new HashSet<string>();
        internal static HashSet<GTA.Control> Held = new HashSet<GTA.Control>();
        internal static HashSet<GTA.Control> HeldBefore = new HashSet<GTA.Control>();
        internal static HashSet<System.Windows.Forms.Keys> Keys = new HashSet<System.Windows.Forms.Keys>();
        // Set by a Wait: the frame's presses are spent, so nothing is "just" pressed or released.
        internal static bool Spent;
        internal static int LastId;
        internal static int LastHandle;

        static Host()
        {
            NewWorld();
        }

        public static Ped Player { get; private set; }
        public static float GroundZ { get; set; }
        public static double Seconds { get; private set; }
        public static IReadOnlyList<Entity> AllEntities => Entities;
        public static List<string> Log { get; } = new List<string>();
        public static List<(Vector3 Position, ExplosionType Type, float Radius, float CameraShake)> Explosions { get; } = new List<(Vector3, ExplosionType, float, float)>();
        // Looped particle effects still playing, by handle.
        public static Dictionary<int, string> ActiveEffects { get; } = new Dictionary<int, string>();

        public static void NewWorld()
        {
            Entities.Clear();
            Scripts.Clear();
            Loaded.Clear();
            Log.Clear();
            Explosions.Clear();
            ActiveEffects.Clear();
            Held.Clear();
            HeldBefore.Clear();
            Keys.Clear();
            Spent = false;
            LastId = 0;
            LastHandle = 0;
            Seconds = 0;
            GroundZ = 0;
            Game.TimeScale = 1;
            GameplayCamera.Direction = Vector3.WorldNorth;
            Player = new Ped();
        }

        // As the host does: creates every public Script subclass that the assembly holds.
        public static void LoadScripts(Assembly assembly)
        {
            foreach (Type type in assembly.GetExportedTypes().Where(type => type.IsSubclassOf(typeof(Script)) && !type.IsAbstract))
                Scripts.Add((Script)Activator.CreateInstance(type));
        }

        public static Ped PlacePed(Vector3 position) => new Ped { Position = position };

        public static Vehicle PlaceVehicle(Vector3 position) => new Vehicle { Position = position };

        public static void Aim(Vector3 direction) => GameplayCamera.Direction = Vector3.Normalize(direction);

        // One game frame with these controls (GTA.Control) and keys (Keys) held.
        public static void RunFrame(params Enum[] held)
        {
            HeldBefore = Held;
            Held = new HashSet<GTA.Control>(held.OfType<GTA.Control>());
            Spent = false;
            var keys = new HashSet<System.Windows.Forms.Keys>(held.OfType<System.Windows.Forms.Keys>());
            foreach (Script script in Scripts)
            {
                foreach (var key in keys.Except(Keys))
                    script.RaiseKey(key, true);
                foreach (var key in Keys.Except(keys))
                    script.RaiseKey(key, false);
            }
            Keys = keys;
            Advance(FrameTime);
            foreach (Script script in Scripts)
                script.RaiseTick();
        }

        internal static void Wait(int ms)
        {
            Advance(ms / 1000.0);
            Spent = true;
        }

        internal static void Record(string line) => Log.Add(line);

        private static void Advance(double seconds)
        {
            Seconds += seconds;
            foreach (Entity entity in Entities.Where(entity => !entity.IsAttached))
                entity.Position += entity.Velocity * (float)seconds;
            foreach (Entity entity in Entities)
                entity.Carry();
        }
    }
}

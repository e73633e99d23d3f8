// Stand-in for the game and its script host: the script's side of one plain world. It has the
// player's ped and the peds, vehicles and props placed in it, a flat ground and a clock; entities
// move by their velocity as the clock runs, with no gravity, friction or collisions.
using System;
using System.Linq;
using System.Windows.Forms;
using GameHost;
using GTA.Math;

namespace GTA
{
    /// <summary>
    /// Only the controls the script uses, numbered from 0 in this order, unlike the library's enum,
    /// whose members carry the game's own control indices.
    /// </summary>
    public enum Control
    {
        Attack,
        Cover,
        Detonate,
        ReplayTools,
        MpTextChatTeam,
        Sprint,
        Jump,
        MoveUpOnly,
        MultiplayerInfo,
        Enter,
        ReplayScreenshot,
    }

    // Peds answer to bit 4 or 8 and props to bit 16.
    [Flags]
    public enum IntersectFlags
    {
        Vehicles = 2,
    }

    public enum ExplosionType
    {
        Bike,
        Molotov1,
        Plane,
    }

    public abstract class Entity
    {
        private Entity parent;
        private Vector3 offset;

        internal Entity()
        {
            Id = ++Host.LastId;
            Host.Entities.Add(this);
        }

        public int Id { get; }
        public Vector3 Position { get; set; }
        public Vector3 Velocity { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsOnFire { get; internal set; }
        public bool IsAttached => parent != null;
        // The animation playing, as "dictionary/name", or null.
        public string Animation { get; internal set; }

        // Degrees: 0 looks along +Y (north), 90 along -X.
        public float Heading { get; set; }

        public Vector3 ForwardVector => Turn(Vector3.WorldNorth, Heading);

        public bool Exists() => Host.Entities.Contains(this);

        /// <summary>
        /// The rotation argument is ignored here, unlike the library, which passes it to the game
        /// to turn the attached entity; only the offset, turned by the parent's heading, is kept.
        /// </summary>
        public void AttachTo(Entity entity, Vector3 position, Vector3 rotation)
        {
            parent = entity;
            offset = position;
            Carry();
        }

        public void Detach() => parent = null;

        /// <summary>
        /// Does nothing here; in the library it hands the entity back to the game, which may then
        /// remove it.
        /// </summary>
        public void MarkAsNoLongerNeeded()
        {
        }

        internal void Carry()
        {
            if (parent != null)
                Position = parent.Position + Turn(offset, parent.Heading);
        }

        private static Vector3 Turn(Vector3 vector, float heading)
        {
            double angle = heading * System.Math.PI / 180;
            float cos = (float)System.Math.Cos(angle), sin = (float)System.Math.Sin(angle);
            return new Vector3(vector.X * cos - vector.Y * sin, vector.X * sin + vector.Y * cos, vector.Z);
        }

        public static bool operator ==(Entity left, Entity right) => ReferenceEquals(left, right);

        public static bool operator !=(Entity left, Entity right) => !ReferenceEquals(left, right);

        public override bool Equals(object obj) => ReferenceEquals(this, obj);

        public override int GetHashCode() => Id;

        public override string ToString() => GetType().Name + " " + Id;
    }

    public sealed class Ped : Entity
    {
        internal Ped()
        {
            Task = new PedTasks(this);
        }

        public int Health { get; set; } = 200;
        public int MaxHealth { get; set; } = 200;
        public bool CanRagdoll { get; set; } = true;
        public bool IsRagdoll { get; internal set; }
        public PedTasks Task { get; }

        public void ApplyDamage(int damageAmount) => Health = System.Math.Max(0, Health - damageAmount);
    }

    public sealed class PedTasks
    {
        private readonly Ped ped;

        internal PedTasks(Ped ped)
        {
            this.ped = ped;
        }

        public void ClearAll()
        {
            Host.Record("Task.ClearAll " + ped);
            ped.Animation = null;
        }
    }

    public sealed class Vehicle : Entity
    {
    }

    public sealed class Prop : Entity
    {
        private readonly Model model;

        internal Prop(Model model)
        {
            this.model = model;
        }

        public override string ToString() => base.ToString() + " " + model.Name;
    }

    // Models load at once here, so a request has nothing left to do.
    public sealed class Model
    {
        public Model(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public void Request()
        {
        }
    }

    public sealed class Player
    {
        internal Player(Ped character)
        {
            Character = character;
        }

        public Ped Character { get; }
    }

    public struct RaycastResult
    {
        internal RaycastResult(bool didHit, Entity hitEntity)
        {
            DidHit = didHit;
            HitEntity = hitEntity;
        }

        public bool DidHit { get; }
        public Entity HitEntity { get; }
    }

    public static class Game
    {
        public static Player Player => new Player(Host.Player);
        public static float TimeScale { get; set; } = 1;
        /// <summary>
        /// Always one 60th of a second here, while the library reports the real length of the last
        /// frame.
        /// </summary>
        public static float LastFrameTime => Host.FrameTime;

        // A disabled control still reaches scripts; disabling only keeps the game from acting on it.
        public static void DisableControlThisFrame(Control control) => Host.Record("DisableControlThisFrame " + control);

        public static bool IsControlJustPressed(Control control) => !Host.Spent && Host.Held.Contains(control) && !Host.HeldBefore.Contains(control);

        public static bool IsControlJustReleased(Control control) => !Host.Spent && !Host.Held.Contains(control) && Host.HeldBefore.Contains(control);

        public static bool IsKeyPressed(Keys key) => Host.Keys.Contains(key);
    }

    public static class GameplayCamera
    {
        public static Vector3 Direction { get; internal set; }

        // X is the pitch and Z the heading, in degrees.
        public static Vector3 Rotation => new Vector3(
            (float)(System.Math.Asin(Direction.Z) * 180 / System.Math.PI),
            0,
            (float)(System.Math.Atan2(-Direction.X, Direction.Y) * 180 / System.Math.PI));
    }

    public static class World
    {
        // The nearest hit along the ray: peds and props within 1 m of it, vehicles within 2 m, and
        // the flat ground, which stops every ray.
        public static RaycastResult Raycast(Vector3 source, Vector3 direction, float maxDistance, IntersectFlags options, Entity ignoreEntity)
        {
            float reach = maxDistance;
            bool didHit = false;
            if (direction.Z < 0 && (Host.GroundZ - source.Z) / direction.Z <= reach)
            {
                reach = (Host.GroundZ - source.Z) / direction.Z;
                didHit = true;
            }
            Entity hitEntity = null;
            foreach (Entity entity in Host.Entities)
            {
                int bits = entity is Ped ? 4 | 8 : entity is Vehicle ? 2 : 16;
                if (entity == ignoreEntity || ((int)options & bits) == 0)
                    continue;
                Vector3 toEntity = entity.Position - source;
                float along = toEntity.X * direction.X + toEntity.Y * direction.Y + toEntity.Z * direction.Z;
                if (along >= 0 && along <= reach && (toEntity - direction * along).Length() <= (entity is Vehicle ? 2 : 1))
                {
                    reach = along;
                    hitEntity = entity;
                    didHit = true;
                }
            }
            return new RaycastResult(didHit, hitEntity);
        }

        /// <summary>
        /// The dynamic and placeOnGround arguments are ignored: the prop stays at the given
        /// position, whereas the library can drop it onto the ground.
        /// </summary>
        public static Prop CreateProp(Model model, Vector3 position, bool dynamic, bool placeOnGround) => new Prop(model) { Position = position };

        public static Ped[] GetNearbyPeds(Vector3 position, float radius) => Near<Ped>(position, radius);

        public static Vehicle[] GetNearbyVehicles(Vector3 position, float radius) => Near<Vehicle>(position, radius);

        public static void AddExplosion(Vector3 position, ExplosionType type, float radius, float cameraShake)
        {
            Host.Explosions.Add((position, type, radius, cameraShake));
            Host.Record(FormattableString.Invariant($"AddExplosion {type} {position} {radius} {cameraShake}"));
        }

        private static T[] Near<T>(Vector3 position, float radius) where T : Entity =>
            Host.Entities.OfType<T>().Where(entity => (entity.Position - position).Length() <= radius).ToArray();
    }

    // The host raises Tick once a frame, and KeyDown and KeyUp for keys that changed.
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyUp;
        public event KeyEventHandler KeyDown;

        // The game runs on while the script pauses.
        public void Wait(int ms) => Host.Wait(ms);

        internal void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);

        internal void RaiseKey(Keys key, bool down) => (down ? KeyDown : KeyUp)?.Invoke(this, new KeyEventArgs(key));
    }
}

namespace GTA.UI
{
    public static class Screen
    {
        public static void ShowSubtitle(string message, int duration) => Host.Record("ShowSubtitle \"" + message + "\" " + duration);
    }
}

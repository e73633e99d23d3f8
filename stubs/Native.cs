// Stand-in for the game and its script host: native calls. Each call is logged; the few that the
// plain world models change it, the others change nothing.
using System;
using System.Globalization;
using System.Linq;
using GameHost;

namespace GTA.Native
{
    /// <summary>
    /// Members number from 1 here, unlike the library's enum, whose members are the natives' own
    /// hash values.
    /// </summary>
    public enum Hash : ulong
    {
        GET_ENTITY_ANIM_CURRENT_TIME = 1,
        GET_ENTITY_BONE_INDEX_BY_NAME,
        GET_GROUND_Z_FOR_3D_COORD,
        IS_ANIM_DICT_LOADED,
        IS_ENTITY_PLAYING_ANIM,
        IS_PED_GETTING_UP,
        PLAY_ENTITY_ANIM,
        REMOVE_PARTICLE_FX,
        REQUEST_ANIM_DICT,
        REQUEST_PTFX_ASSET,
        SET_ENTITY_HAS_GRAVITY,
        SET_ENTITY_NO_COLLISION_ENTITY,
        SET_ENTITY_PROOFS,
        SET_ENTITY_RECORDS_COLLISIONS,
        SET_ENTITY_VELOCITY,
        SET_PARTICLE_FX_LOOPED_COLOUR,
        SET_PED_CAN_HEAD_IK,
        SET_PED_TO_RAGDOLL,
        START_ENTITY_FIRE,
        START_PARTICLE_FX_LOOPED_ON_ENTITY,
        START_PARTICLE_FX_NON_LOOPED_ON_ENTITY,
        STOP_ANIM_TASK,
        STOP_GAMEPLAY_CAM_SHAKING,
        TASK_PLAY_ANIM,
        USE_PARTICLE_FX_ASSET,
    }

    public sealed class OutputArgument
    {
        internal object Result;

        public T GetResult<T>() => (T)Convert.ChangeType(Result, typeof(T), CultureInfo.InvariantCulture);

        public override string ToString() => "out";
    }

    public static class Function
    {
        public static void Call(Hash hash, params object[] arguments) => Run(hash, arguments);

        public static T Call<T>(Hash hash, params object[] arguments)
        {
            object result = Run(hash, arguments);
            return result == null ? default(T) : (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
        }

        private static object Run(Hash hash, object[] arguments)
        {
            string name = Enum.IsDefined(typeof(Hash), hash) ? hash.ToString() : "0x" + ((ulong)hash).ToString("X");
            Host.Record(name + " " + string.Join(" ", arguments.Select(Show)));
            object first = arguments.Length > 0 ? arguments[0] : null;
            Entity entity = first as Entity;
            switch (hash)
            {
                case Hash.REQUEST_ANIM_DICT:
                case Hash.REQUEST_PTFX_ASSET:
                    Host.Loaded.Add((string)first);
                    return null;
                case Hash.IS_ANIM_DICT_LOADED:
                    return Host.Loaded.Contains((string)first);
                case Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY:
                    return ++Host.LastHandle;
                case Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY:
                    Host.ActiveEffects[++Host.LastHandle] = first + " on " + arguments[1];
                    return Host.LastHandle;
                case Hash.REMOVE_PARTICLE_FX:
                    Host.ActiveEffects.Remove(Convert.ToInt32(first));
                    return null;
                case Hash.TASK_PLAY_ANIM:
                    entity.Animation = arguments[1] + "/" + arguments[2];
                    return null;
                case Hash.PLAY_ENTITY_ANIM:
                    entity.Animation = arguments[2] + "/" + arguments[1];
                    return null;
                case Hash.STOP_ANIM_TASK:
                    if (entity.Animation == arguments[1] + "/" + arguments[2])
                        entity.Animation = null;
                    return null;
                case Hash.IS_ENTITY_PLAYING_ANIM:
                    return entity.Animation == arguments[1] + "/" + arguments[2];
                case Hash.SET_ENTITY_VELOCITY:
                    entity.Velocity = new Math.Vector3(Convert.ToSingle(arguments[1]), Convert.ToSingle(arguments[2]), Convert.ToSingle(arguments[3]));
                    return null;
                case Hash.SET_PED_TO_RAGDOLL:
                    ((Ped)entity).IsRagdoll = true;
                    return null;
                case Hash.START_ENTITY_FIRE:
                    entity.IsOnFire = true;
                    return null;
                case Hash.GET_GROUND_Z_FOR_3D_COORD:
                    ((OutputArgument)arguments[3]).Result = Host.GroundZ;
                    return true;
                // Every native not listed returns null, so Call<T> gives default(T), such as 0 for
                // a bone index or an anim time, where the game would answer with real values.
                default:
                    return null;
            }
        }

        private static string Show(object argument)
        {
            if (argument is string text)
                return "\"" + text + "\"";
            return argument is IFormattable value ? value.ToString(null, CultureInfo.InvariantCulture) : argument.ToString();
        }
    }
}

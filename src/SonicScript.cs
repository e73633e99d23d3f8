/*
 * Gives the player character a set of vampire-style powers in a ScriptHookVDotNet script: blood
 * effects on targets, a melee combo with slow motion, dashes, a grab, sprint and jump boosts, and
 * thrown magic props that explode on arrival. The constructor subscribes the handlers and starts
 * loading animation and particle assets. OnTick does all the work each frame. It disables a few
 * game controls, refills the player's health and proofs, then checks a fixed series of controls,
 * each starting its own effect. Several branches call Wait, which suspends this script's tick, so
 * later checks wait until that branch finishes. Particle handles live in int fields that several
 * branches share.
 */
using System;
using System.Media;
using GTA;
using GTA.UI;
using GTA.Math;
using System.Windows.Forms;
using GTA.Native;
using Screen = GTA.UI.Screen;

public class SonicScript : Script
{ 

    private Prop DraculaBats;

    /// <summary>
    /// The Darkinferno branch declares a local Prop with this same name, which hides this field
    /// inside that block, so the block never assigns the field.
    /// </summary>
    private Entity Darkinfernoprop;

    private bool isinbatform = false;

    private bool batmode = false;

    /// <summary>
    /// Latch for the blood splash started on an Attack press: nonzero blocks another splash until a
    /// tick arrives with no fresh Attack press, which removes the effect and resets this to 0.
    /// </summary>
    private int BloodEffect1 = 0;

    /// <summary>
    /// Same latch scheme as BloodEffect1, but for the neck-stab blood effect started by the second
    /// Attack check in OnTick.
    /// </summary>
    private int BloodEffect2 = 0;

    private int KickImpact = 0;

    private int KickImpact2 = 0;

    private int BloodRain1 = 0;

    private int BloodRain2 = 0;

    private int BloodRain3 = 0;

    /// <summary>
    /// Overwritten by each ped the blood projectile hits, so after a hit on several peds only the
    /// last handle is kept.
    /// </summary>
    private int BloodGround = 0;

    /// <summary>
    /// Holds the looped flare on the blood ball from the ball's launch until it is removed 400 ms
    /// later.
    /// </summary>
    private int BloodProjectile = 0;

    private int FireWave = 0;

    /// <summary>
    /// Shared looped-fire handle used by the Darkinferno, Hellfire and both Maggido stages; each
    /// stage assigns it, and because Wait holds the tick, the stages run one after another rather
    /// than together.
    /// </summary>
    private int Firewave2 = 0;

    private int CarroExplosion = 0;

    private int MistEffect = 0;

    private int MistEffect2 = 0;

    private int GlowEffect = 0;

    private int BurningEffect1 = 0;

    private int Firevfx = 0;

    /// <summary>
    /// Second looped effect of the Maggido sphere and the impact prop, kept next to Firewave2 and
    /// removed with it.
    /// </summary>
    private int demonicmaggidoexplosion = 0;

    private bool setAttack = false;

    /// <summary>
    /// Combo step counter; it is raised before it is used, so starting at 1 means the first Attack
    /// press plays step 2.
    /// </summary>
    private int currentMeleeVar = 1;

    /// <summary>
    /// Upper bound of the combo; when the counter goes past it, it wraps back to 1.
    /// </summary>
    private int maxMeleeVar = 2;

    private bool isflying = false;

    private float Flightspeed = 50f;

    private bool batform = false;

    /// <summary>
    /// Models are only built from names here; each one is requested when its ability key is
    /// pressed, not at load.
    /// </summary>
    Model Darkinfernonew = new Model("newdarkinfernoprop");

    Model HellfireNew = new Model("hellfiremagicbase");

    Model FlyingBat = new Model("emeraldbatprop");

    Model MeggidoSphere = new Model("meteormaggido");

    Model Magicredcircle = new Model("magicredcircle");

    Model Purplesparks = new Model("purplesparks");

    Model Ballmodel = new Model("prop_poolball_8");

    Model MeteorImpact = new Model("meteorsphereimpact");


    // MAIN CODES START HERE //

    public SonicScript()

    {

        
        // OnTick runs once per script tick and is where every ability starts.
        Tick += OnTick;

        KeyUp += OnKeyUp;

        KeyDown += OnKeyDown;


        // MOVEMENT ANIM
        Function.Call(Hash.REQUEST_ANIM_DICT, "move_action@p_m_zero@unarmed@core");
        // These requests only begin loading the assets; nothing here waits for them, so an ability
        // used before its asset has loaded can run without its animation or effect.
        Function.Call(Hash.REQUEST_PTFX_ASSET, "core");


        // SPARKS VFX
        Function.Call(Hash.REQUEST_PTFX_ASSET, "scr_minigamegolf");

        Function.Call(Hash.REQUEST_ANIM_DICT, "clip@draculam1");

        // Dracula victim grab

        Function.Call(Hash.REQUEST_ANIM_DICT, "clip@victimgrab1");

        // Indirect grab anim

        Function.Call(Hash.REQUEST_ANIM_DICT, "clip@draculagrab");

        // Magic anim

        Function.Call(Hash.REQUEST_ANIM_DICT, "clip@magicm1");

        // Lightning VFX

        Function.Call(Hash.REQUEST_PTFX_ASSET, "scr_rcbarry1");

        Function.Call(Hash.REQUEST_ANIM_DICT, "clip@draculathrow");

        Function.Call(Hash.REQUEST_PTFX_ASSET, "draculavfx");

        Function.Call(Hash.REQUEST_PTFX_ASSET, "cut_exile1");

        Function.Call(Hash.REQUEST_ANIM_DICT, "clip@vampirekick");

        Function.Call(Hash.REQUEST_ANIM_DICT, "clip@magicultimate");

        Function.Call(Hash.REQUEST_PTFX_ASSET, "des_vaultdoor");

        Function.Call(Hash.REQUEST_PTFX_ASSET, "cut_finale1");

        Function.Call(Hash.REQUEST_ANIM_DICT, "clip@scytheswingm1");

        // The dictionaries for the prop animations (clip@newdarkinferno, clip@hellfiremagicanim,
        // clip@meteormaggido, clip@moonimpact) are not in this list; each is requested only when
        // its ability fires.
        Function.Call(Hash.REQUEST_ANIM_DICT, "gt_wmtg_berseker_animations");
    }
    

    /// <summary>
    /// Runs every frame. The order of the checks below matters, because one Attack press in a
    /// single tick triggers the splash, the stab, the melee combo and the dash strike in that
    /// order, and Cover or MpTextChatTeam fire both an animation check and a later ability check.
    /// </summary>
    private void OnTick(object sender, EventArgs e)
    {

        // Disable attack input
        Game.DisableControlThisFrame(GTA.Control.Attack);

        // Disable cover input

        Game.DisableControlThisFrame(GTA.Control.Cover);

        // Disable detonate input

        Game.DisableControlThisFrame(GTA.Control.Detonate);

        Function.Call((Hash)0xA9A41C1E940FB0E8, Game.Player.Character, true);

        // Entity proofs

        Function.Call(Hash.SET_ENTITY_PROOFS, Game.Player.Character, true, false, true, false, false, true, false);

        // Set player health to 50000

        Game.Player.Character.MaxHealth = 50000;
        // Both values are reset every tick, so any damage taken between ticks is topped back up to
        // 50000 on the next frame.
        Game.Player.Character.Health = 50000;


        // Hand key pressed

        if (Game.IsControlJustPressed(GTA.Control.Attack))
        {

        // The ray starts 0.6 m above the character's position, so it leaves from about chest
        // height instead of the feet.
        Vector3 rayStart = Game.Player.Character.Position + new Vector3(0f, 0f, 0.6f);

        // Casts up to 1500 m along the camera's aim, ignoring the player so the ray does not stop
        // on the caster; the flag value 12 sets what the ray can hit.
        RaycastResult raycast = World.Raycast(rayStart, GameplayCamera.Direction, 1500f, (GTA.IntersectFlags)12, Game.Player.Character);



        // Spawns only when no earlier splash handle is still held and the ray struck something;
        // hitting a non-ped object does nothing.
        if (BloodEffect1 == 0 && raycast.DidHit)
        {
            GTA.Ped ped = raycast.HitEntity as GTA.Ped;

            if (ped != null)
            {

            Function.Call(GTA.Native.Hash.USE_PARTICLE_FX_ASSET, "core");

      

            BloodEffect1 = Function.Call<int>(GTA.Native.Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "liquid_splash_blood", ped, 0.0f, 0.0f, 0.0f, 0f, 0f, 0f, -4.0f, 0, 0, 0);
        
            }
        }
        }


        else
        {
            // Any tick without a fresh Attack press clears the handle, so the latch only blocks a
            // second splash within the same press.
            if (BloodEffect1 != 0)
            {

            Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, BloodEffect1, false);
            BloodEffect1 = 0;

            }
        }
        
        // Kick  key pressed

        if (Game.IsControlJustPressed(GTA.Control.Attack))
        {

        Vector3 rayStart = Game.Player.Character.Position + new Vector3(0f, 0f, 0.6f);

        RaycastResult raycast = World.Raycast(rayStart, GameplayCamera.Direction, 1500f, (GTA.IntersectFlags)12, Game.Player.Character);

        if (BloodEffect2 == 0 && raycast.DidHit)
        {
            GTA.Ped ped = raycast.HitEntity as GTA.Ped;

            if (ped != null)
            {

            int boneIndex = Function.Call<int>(GTA.Native.Hash.GET_ENTITY_BONE_INDEX_BY_NAME, ped, "SkelNeck1");

            Function.Call(GTA.Native.Hash.USE_PARTICLE_FX_ASSET, "core");




            // Uses the same core asset as the splash but a stab-blood effect, and is kept in its
            // own latch so the two effects don't block each other.
            BloodEffect2 = Function.Call<int>(GTA.Native.Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "td_blood_stab", ped, 0.0f, 0.0f, 0.0f, 0f, 0f, 0f, -4.3, 0, 0, 0);
 
            }
        }
        }

        else
        {
            // Mirrors the BloodEffect1 cleanup: the stab latch is released on the next tick
            // without a fresh Attack press.
            if (BloodEffect2 != 0)
            {

            Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, BloodEffect2, false);
            BloodEffect2 = 0;
            }
        }
    

    // Dracula dodge

        // Dodge forwards

        if (Game.IsControlJustPressed(GTA.Control.ReplayTools))
            {

            Vector3 dir = Game.Player.Character.ForwardVector;

            // ForwardVector is a unit vector, so this adds 130 m/s along the facing; a still
            // character facing +Y ends up with velocity (0, 130, 0).
            Game.Player.Character.Velocity += dir * 130f;

            }

    

        if (Game.IsControlJustPressed(GTA.Control.Attack))
        {
            currentMeleeVar++;

            // Worked cycle: 1 becomes 2 on the first press (attack_03 clip), then 3 wraps to 1 on
            // the second (attack_19 clip), then back to 2.
            if (currentMeleeVar > maxMeleeVar)
            {

                currentMeleeVar = 1;

            }

    

            // Only one of the two step checks can match, because the counter holds a single value
            // when both are tested.
            if (currentMeleeVar == 1)
            {
             
                
            Function.Call(GTA.Native.Hash.TASK_PLAY_ANIM, Game.Player.Character, "gt_wmtg_berseker_animations", "gt_wmtg_vampire_attack_19_clip", 4.0f, -5.0f, -1, 8, false, false);
            
            // Create sound player with .wav file path

            string soundFilePath = @"scripts\DraculaSounds\Swing 1.wav";

            // The path is relative to the game's working directory; SoundPlayer.Play plays without
            // blocking the tick and throws if the file can't be found.
            SoundPlayer player = new SoundPlayer(soundFilePath);

             // Play sound

             player.Play();



             // Slow-motion

            if (Function.Call<bool>(GTA.Native.Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "gt_wmtg_vampire_attack_19_clip", "gt_wmtg_berseker_animations", 3))
            {

            float animTime = Function.Call<float>(GTA.Native.Hash.GET_ENTITY_ANIM_CURRENT_TIME, Game.Player.Character, "gt_wmtg_vampire_attack_19_clip", "gt_wmtg_berseker_animations");

            // Shows the clip's current playback time for 1.5 s whenever the check passes.
            Screen.ShowSubtitle(string.Format("anim time: {0:F2}", animTime), 1500);

            // Runs the whole game at one tenth of normal speed from this point on.
            Game.TimeScale = 0.1f;
            }

            }
            if (currentMeleeVar == 2)
            {
             
            // Same call shape as step 1, only the clip and the sound differ.
            Function.Call(GTA.Native.Hash.TASK_PLAY_ANIM, Game.Player.Character, "gt_wmtg_berseker_animations", "gt_wmtg_vampire_attack_03_clip", 4.0f, -5.0f, -1, 8, false, false);
            
            // Create sound player with .wav file path

            string soundFilePath = @"scripts\DraculaSounds\Swing 2.wav";

            SoundPlayer player = new SoundPlayer(soundFilePath);

             // Play sound

             player.Play();

             // Slow-motion

            if (Function.Call<bool>(GTA.Native.Hash.IS_ENTITY_PLAYING_ANIM, Game.Player.Character, "gt_wmtg_vampire_attack_03_clip", "gt_wmtg_berseker_animations", 3))
            {

            float animTime = Function.Call<float>(GTA.Native.Hash.GET_ENTITY_ANIM_CURRENT_TIME, Game.Player.Character, "gt_wmtg_vampire_attack_03_clip", "gt_wmtg_berseker_animations");

            Screen.ShowSubtitle(string.Format("anim time: {0:F2}", animTime), 1500);

            // Same slow-motion change as step 1, set whenever the check for this clip passes.
            Game.TimeScale = 0.1f;
            }


            }
        }

        if (Game.IsControlJustPressed(GTA.Control.Cover))
        {

                
                // Player half of the grab; the Grabbing region further down reacts to this same
                // Cover press by attaching the target.
                Function.Call(GTA.Native.Hash.TASK_PLAY_ANIM, Game.Player.Character, "clip@draculagrab", "draculagrab", 2.0f, -1.0f, -1, 0, false, false);
            
        }
                
        if (Game.IsControlJustPressed(GTA.Control.MpTextChatTeam))
        {

                
                // Player throw animation on this key; the Hellfire branch below also reacts to the
                // same press.
                Function.Call(GTA.Native.Hash.TASK_PLAY_ANIM, Game.Player.Character, "clip@draculathrow", "throwfireball", 5.0f, -1.5f, -1, 0, false, false);
            
        }

        // Polls the physical W key every tick while it is held, not just on the frame it is
        // pressed, so the boost and steering build up frame by frame.
        if (Game.IsKeyPressed(Keys.W))
        {

                // if player is walking put him in running mode 

                // force him to race forward when forward key is being pressed, also take into account the rotation in the camera to force the ped foward according to his POV

                Game.Player.Character.CanRagdoll = false;

                OutputArgument groundzhit = new OutputArgument();

                Function.Call<bool>(GTA.Native.Hash.GET_GROUND_Z_FOR_3D_COORD, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, groundzhit, 1.5f, false);

                // The ground height under the character, found by probing from its current
                // position.
                float groundz = groundzhit.GetResult<float>();

                var currentGroundZ = Game.Player.Character.Position;
                // Copies the position and swaps in the ground Z, so the boost is aimed from the
                // ground point under the feet.
                currentGroundZ.Z = groundz;


                Vector3 camdir = GameplayCamera.Direction;
                Vector3 offsetVector = new Vector3(0.0f, 0.0f, 1.0f);
                float boostStrength = 45f;
                float focusAmount = 56f;

 

                Vector3 focusTarget = currentGroundZ + offsetVector + camdir * focusAmount;
                Vector3 directionToFocus = Vector3.Normalize(focusTarget - currentGroundZ);
                // Scaling by LastFrameTime keeps the push per second steady: at 60 fps (about
                // 0.0167 s) each frame adds about 0.75 m/s toward a point 56 m out along the
                // camera and 1 m up.
                Game.Player.Character.Velocity += directionToFocus * boostStrength * Game.LastFrameTime;


                // Full 3D speed, vertical part included, is taken before the direction is blended.
                float speed = Game.Player.Character.Velocity.Length();
                Vector3 camForward = Vector3.Normalize(new Vector3(GameplayCamera.Direction.X, GameplayCamera.Direction.Y, 0.0f));
                Vector3 currentDir = Vector3.Normalize(new Vector3(Game.Player.Character.Velocity.X, Game.Player.Character.Velocity.Y, 0.0f));
                // Lerp is not renormalised, so when the current heading and the camera point apart
                // the blended vector is shorter than 1 and the horizontal speed drops for that
                // frame.
                Vector3 blendedDir = Vector3.Lerp(currentDir, camForward, 0.15f); // 15% turn per frame
                // Applies the blended horizontal direction with the 3D speed and keeps the
                // existing vertical velocity unchanged.
                Game.Player.Character.Velocity = blendedDir * speed + new Vector3(0, 0, Game.Player.Character.Velocity.Z);

                // Turns the character to the camera's yaw so its facing matches the steering.
                Game.Player.Character.Heading = GameplayCamera.Rotation.Z;
  
                // Stop camera shake

                Function.Call(GTA.Native.Hash.STOP_GAMEPLAY_CAM_SHAKING, true);
                
            
        }
        if (Game.IsControlJustReleased(GTA.Control.Sprint))
        {
                // Releasing sprint stops the character dead on that frame by zeroing all three
                // velocity axes.
                Function.Call(GTA.Native.Hash.SET_ENTITY_VELOCITY, Game.Player.Character, 0f, 0f, 0f);
            
        }

        if (Game.IsControlJustPressed(GTA.Control.Jump))
        {
                OutputArgument groundzhit = new OutputArgument();

                Function.Call<bool>(GTA.Native.Hash.GET_GROUND_Z_FOR_3D_COORD, Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z, groundzhit, 2.5f, false);

                // The absolute ground height under the character, used below as an upward offset.
                float groundz = groundzhit.GetResult<float>();

                Vector3 playerPos = Game.Player.Character.Position;

                // Holds the ground height as an upward offset, so the launch angle depends on
                // terrain height.
                Vector3 verticalDirection = new Vector3(0, 0, groundz);

                Vector3 direction = GameplayCamera.Direction;
                // Flattening Z without renormalising leaves a vector shorter than 1 when the
                // camera is tilted up or down.
                direction.Z = 0;
                // Lerping a vector toward itself returns it unchanged.
                Vector3 blendedDirection = Vector3.Lerp(direction, direction, 0.2f);

 

                float horizontalBoostStrength = 8f;

                float verticalBoostStrength = 15f;



                Vector3 focusTarget = playerPos + verticalDirection + blendedDirection * horizontalBoostStrength;

                // Worked case: with ground Z 30 and a level camera along +X, the offset is (8, 0,
                // 30), which normalises to about (0.26, 0, 0.97).
                Vector3 directionToFocus = Vector3.Normalize(focusTarget - playerPos);



                // Replaces the velocity with 15 m/s along that direction; in the case above that
                // is about (3.9, 0, 14.5), and at ground Z 0 the jump is almost flat.
                Game.Player.Character.Velocity = directionToFocus * verticalBoostStrength;

                

                Function.Call(GTA.Native.Hash.TASK_PLAY_ANIM, Game.Player.Character, "move_jump", "jump_launch_l", 6.0f, -6.0f, -1, 1, false, false);

                Game.Player.Character.CanRagdoll = false;

                Function.Call<bool>(GTA.Native.Hash.IS_PED_GETTING_UP, Game.Player.Character);


        }


        // running / sprint force

        if (Game.IsControlJustPressed(GTA.Control.MoveUpOnly))
        {
            // if player is running do the running anim
            if (Function.Call<bool>(GTA.Native.Hash.IS_ANIM_DICT_LOADED, "move_action@p_m_zero@unarmed@core"))
            {

            // Starts the run clip only if the dictionary has loaded; otherwise the press passes
            // with no animation.
            Function.Call(GTA.Native.Hash.TASK_PLAY_ANIM, Game.Player.Character, "move_action@p_m_zero@unarmed@core", "run", 8f, -8f, -1, 1, false, true, false);
            

            // Head IK is turned off while the run clip plays and turned back on when the key is
            // released.
            Function.Call(GTA.Native.Hash.SET_PED_CAN_HEAD_IK, Game.Player.Character, false);
            
                
            }

        }
        else if (Game.IsControlJustReleased(GTA.Control.MoveUpOnly))
        {
                // Blends the run clip out over 3.5 when MoveUpOnly is released.
                Function.Call(GTA.Native.Hash.STOP_ANIM_TASK, Game.Player.Character, "move_action@p_m_zero@unarmed@core", "run", 3.5f);

                Function.Call(GTA.Native.Hash.SET_PED_CAN_HEAD_IK, Game.Player.Character, true);
        }


// Dash strike

        if (Game.IsControlJustPressed(GTA.Control.Attack))

        {

            // The ray starts at the player's position itself, not 0.6 m above it like the other
            // rays.
            Vector3 rayStart = Game.Player.Character.Position;

            // Casts up to 2500 m along the camera aim; a hit on something that is not a ped falls
            // through to the vehicle ray below.
            RaycastResult hit = World.Raycast(rayStart, GameplayCamera.Direction, 2500, (GTA.IntersectFlags)12, Game.Player.Character);

            if (hit.DidHit)
            {

                Ped ped = hit.HitEntity as Ped;

                if (ped != null)
                {

                    Vector3 flyToPed = ped.Position - Game.Player.Character.Position;
                    Vector3 dashDirection = flyToPed.Normalized;
                    // Sends the player toward the ped at 40 m/s; during the 150 ms wait below that
                    // is about 6 m of travel.
                    Game.Player.Character.Velocity = dashDirection * 40f;

                 
                    // Create sound player with .wav file path

                    string soundFilePath = @"scripts\DraculaSounds\Strike.wav";

                    // Create sound player with .wav file path

                    SoundPlayer player = new SoundPlayer(soundFilePath);

                    // Play sound

                    player.Play(); 
                    // Wait suspends this script, so the player keeps flying for this time while no
                    // other input in OnTick is read.
                    Wait(150);
                    Game.Player.Character.Velocity = Vector3.Zero;
                    ped.ApplyDamage(150);
                    // Knocks the ped along the camera's aim, not along the dash line, at 40 m/s.
                    ped.Velocity = GameplayCamera.Direction * 40f;

                    // Ragdolls the ped after the push so the throw carries it.
                    Function.Call(GTA.Native.Hash.SET_PED_TO_RAGDOLL, ped, 0, 200, 200, 0, false, true, false);


                }
                else
                {
                    // Reached only when the first ray hit something other than a ped; if the first
                    // ray missed entirely, no vehicle ray is cast.
                    RaycastResult hit2 = World.Raycast(rayStart, GameplayCamera.Direction, 5000, IntersectFlags.Vehicles, Game.Player.Character);
                    if (hit2.DidHit)
                    {

                    Vehicle vehicle = hit2.HitEntity as Vehicle;

                        if (vehicle != null)
                    {

                        // Create sound player with .wav file path

                    string soundFilePath = @"scripts\DraculaSounds\Strike.wav";

                    // Create sound player with .wav file path

                    SoundPlayer player = new SoundPlayer(soundFilePath);

                    // Play sound

                    player.Play(); 

                        Vector3 flyToCar = vehicle.Position - Game.Player.Character.Position;
                        Vector3 dashDirection = flyToCar.Normalized;
                        // 30 m/s for the 250 ms wait below is about 7.5 m of travel toward the
                        // vehicle.
                        Game.Player.Character.Velocity = dashDirection * 30f;
                        Wait(250);
                        Game.Player.Character.Velocity = Vector3.Zero;
                        // The vehicle is sent along the player's dash line at 40 m/s, carrying the
                        // strike through.
                        vehicle.Velocity = dashDirection * 40f;
                    }
                    }
                }

            }
        }
        

#region Grabbing

        if (Game.IsControlJustPressed(GTA.Control.Cover))
        {

            Vector3 rayStart = Game.Player.Character.Position + new Vector3(0f, 0f, 0.6f);

            RaycastResult raycast = World.Raycast(rayStart, GameplayCamera.Direction, 1000f, (GTA.IntersectFlags)12, Game.Player.Character);

            if (raycast.DidHit)
            {

                GTA.Ped targetPed = raycast.HitEntity as GTA.Ped;

                if (targetPed != null)
                {

                        // Clearing the target's tasks first lets the grab animation take over
                        // whatever it was doing.
                        targetPed.Task.ClearAll();

                        // Turns off collision between player and target so the attached ped
                        // doesn't push against the player.
                        Function.Call(GTA.Native.Hash.SET_ENTITY_NO_COLLISION_ENTITY, Game.Player.Character, targetPed, false);

                        // Play grabbing victim animation

                        Function.Call(GTA.Native.Hash.TASK_PLAY_ANIM, targetPed, "clip@victimgrab1", "victimgrab", 2.0f, -1.0f, -1, 0, false, false);

                        // Attach victim to player

                        Vector3 attachOffset = new Vector3(0.0f, -0.2f, 0.0f);
                        Vector3 attachRotation = Vector3.Zero;
                        // Sits the ped 0.2 m behind the player's origin along its local Y, with no
                        // rotation.
                        targetPed.AttachTo(Game.Player.Character, attachOffset, attachRotation);


                        // Detach victim from player

                        Wait(2000);
                        // Wait(2000) above freezes this script for two seconds while the ped stays
                        // attached, then it is released here.
                        targetPed.Detach();

                        // Collision is restored only after the detach, so the two don't collide
                        // while attached.
                        Function.Call(GTA.Native.Hash.SET_ENTITY_NO_COLLISION_ENTITY, Game.Player.Character, targetPed, true);

                        }
            }
        }







#endregion

        // Darkinferno


        if (Game.IsControlJustPressed(GTA.Control.MultiplayerInfo)) 
        {

            // Model.Request only starts loading the model. If the model isn't loaded on the first
            // press, CreateProp may return nothing, and the checks below are the only guard.
            Darkinfernonew.Request();

            // Crear el prop

            
            Vector3 Darkinfernonewpos = Game.Player.Character.Position + new Vector3(0f, 0f, 0.3f);

            // The prop spawns 0.3 m above the character; the attach and detach below then move it
            // to the launch point.
            Prop Darkinfernoprop = World.CreateProp(Darkinfernonew, Darkinfernonewpos, false, false);

            if (Darkinfernoprop != null && Darkinfernoprop.Exists())
            {

                // Gravity is off so the velocity given at launch carries the prop in a straight
                // line.
                Function.Call(GTA.Native.Hash.SET_ENTITY_HAS_GRAVITY, Darkinfernoprop, false);

                Function.Call(GTA.Native.Hash.USE_PARTICLE_FX_ASSET, "core");




                // Looped fire that follows the prop; it must be removed by hand, done after the
                // flight below.
                Firewave2 = Function.Call<int>(GTA.Native.Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "fire_petroltank_truck", Darkinfernoprop, 0.0f, 0.0f, 0.4f, 0f, 0f, 0f, -3.0, 0, 0, 0);

                // 2 m along +Y and 1 m up, relative to the player.
                Vector3 attachOffset = Vector3.WorldUp * 1f + Vector3.WorldNorth * 2f;

                // Crear el prop y asociarlo con el player de manera que no interfiera con los controles

                Darkinfernoprop.AttachTo(Game.Player.Character, attachOffset, new Vector3());


                // Reproducir la animación

                Function.Call(GTA.Native.Hash.REQUEST_ANIM_DICT, "clip@newdarkinferno");

                // Verificar si la animación ya se está reproduciendo y no reiniciarla

                if (!Function.Call<bool>(GTA.Native.Hash.IS_ENTITY_PLAYING_ANIM, Darkinfernoprop, "clip@newdarkinferno", "darkinfernoanim", 3))
                {
            
                    // Started only if the prop isn't already playing this clip.
                    Function.Call(GTA.Native.Hash.PLAY_ENTITY_ANIM, Darkinfernoprop, "darkinfernoanim", "clip@newdarkinferno", 1000f, true, false, false, 1f, 1);
                }

                Wait(0);

                // Attach, one frame, then detach leaves the prop at the offset point as a free
                // entity that can take its own velocity.
                Darkinfernoprop.Detach();

                Wait(0);

                string soundFilePath = @"scripts\DraculaSounds\Hellfiresound.wav";

                // Create sound player with .wav file path

                SoundPlayer player = new SoundPlayer(soundFilePath);

                // Play sound

                player.Play();



                Function.Call(GTA.Native.Hash.TASK_PLAY_ANIM, Game.Player.Character, "clip@draculathrow", "throwfireball", 5.0f, -1.5f, -1, 0, false, false);

                // At 50 m/s over the 400 ms wait below the prop covers about 20 m before it
                // explodes.
                Darkinfernoprop.Velocity = GameplayCamera.Direction * 50f;

                Function.Call(GTA.Native.Hash.SET_ENTITY_RECORDS_COLLISIONS, Darkinfernoprop, false);

                Function.Call(GTA.Native.Hash.SET_ENTITY_RECORDS_COLLISIONS, Darkinfernoprop, true);

                // The prop flies for this time while the script is suspended.
                Wait(400);

                // Position is saved once so the explosion, fire and vehicle push all use the same
                // point.
                Vector3 darkinpos = Darkinfernoprop.Position;

                World.AddExplosion(Darkinfernoprop.Position, ExplosionType.Bike, 1f, 0.5f);



                if (Firewave2 != 0)
                {

                Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, Firewave2, false);
                Firewave2 = 0;


                }

                // Sets fire to every ped within 5 m of the burst except the player.
                Ped[] nearbyPeds = World.GetNearbyPeds(darkinpos, 5f);


                foreach (Ped ped in nearbyPeds)

                {
                    if (ped != Game.Player.Character)

                    Function.Call(GTA.Native.Hash.START_ENTITY_FIRE, ped);

                }

                Vehicle[] nearbyVehicles = World.GetNearbyVehicles(darkinpos, 6f);

                foreach (Vehicle vehicle in nearbyVehicles)

                {
                    if (vehicle != Game.Player.Character)
                    
                    {
                        // Subtracting 40 × WorldSouth adds 40 along world +Y to the vehicle's unit
                        // forward; a vehicle facing +X gets (1, 40, 0).
                        Vector3 velocity = vehicle.ForwardVector - Vector3.WorldSouth * 40f;
                        vehicle.Velocity = velocity;
                    }
                }

            




                if (Firevfx != 0)
                {

                    Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, Firevfx, false);
                    Firevfx = 0;

                    
                }
            
                // Hidden and handed back to the game rather than deleted, so the engine frees it
                // later.
                Darkinfernoprop.IsVisible = false;

                Darkinfernoprop.MarkAsNoLongerNeeded();

               
               
            
            }


            }
            if (Game.IsControlJustPressed(GTA.Control.MpTextChatTeam)) 

            {

            // Same sequence as the Darkinferno branch; the differences are the model, the
            // animation, a 60 m/s launch and a Molotov-type explosion.
            HellfireNew.Request();

            // Crear el prop

            
            Vector3 HellfireNewpos = Game.Player.Character.Position + new Vector3(0f, 0f, 0.3f);

            Prop Hellfireprop = World.CreateProp(HellfireNew, HellfireNewpos, false, false);

            if (Hellfireprop != null && Hellfireprop.Exists())
            {

                Function.Call(GTA.Native.Hash.SET_ENTITY_HAS_GRAVITY, Hellfireprop, false);

                Function.Call(GTA.Native.Hash.USE_PARTICLE_FX_ASSET, "core");




                // Reuses the shared Firewave2 field; the Darkinferno branch above has already
                // cleared it in this tick.
                Firewave2 = Function.Call<int>(GTA.Native.Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "fire_petroltank_truck", Hellfireprop, 0.0f, 0.0f, 0.0f, 0f, 0f, 0f, -1, 0, 0, 0);

                Vector3 attachOffset = Vector3.WorldUp * 1f + Vector3.WorldNorth * 2f;

                // Crear el prop y asociarlo con el player de manera que no interfiera con los controles

                Hellfireprop.AttachTo(Game.Player.Character, attachOffset, new Vector3());



                // Reproducir la animación

                Function.Call(GTA.Native.Hash.REQUEST_ANIM_DICT, "clip@hellfiremagicanim");

                // Verificar si la animación ya se está reproduciendo y no reiniciarla

                if (!Function.Call<bool>(GTA.Native.Hash.IS_ENTITY_PLAYING_ANIM, Hellfireprop, "clip@hellfiremagicanim", "hellfirenewanim", 3))
                {
            
                    Function.Call(GTA.Native.Hash.PLAY_ENTITY_ANIM, Hellfireprop, "hellfirenewanim", "clip@hellfiremagicanim", 1000f, true, false, false, 1f, 1);

                }



                Wait(0);

                Hellfireprop.Detach();

                Wait(0);

                string soundFilePath = @"scripts\DraculaSounds\Hellfiresound.wav";

                // Create sound player with .wav file path

                SoundPlayer player = new SoundPlayer(soundFilePath);

                // Play sound

                player.Play();

            

                
                // 60 m/s over the 400 ms wait is about 24 m before the burst.
                Hellfireprop.Velocity = GameplayCamera.Direction * 60f;

                Function.Call(GTA.Native.Hash.SET_ENTITY_RECORDS_COLLISIONS, Hellfireprop, false);

                Function.Call(GTA.Native.Hash.SET_ENTITY_RECORDS_COLLISIONS, Hellfireprop, true);

                Wait(400);

                Vector3 hellfirepos = Hellfireprop.Position;

                // Explodes at the prop's current position; the saved hellfirepos is used for the
                // fire and push below.
                World.AddExplosion(Hellfireprop.Position, ExplosionType.Molotov1, 1f, 0.5f);



                if (Firewave2 != 0)
                {

                Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, Firewave2, false);
                Firewave2 = 0;


                }

                Ped[] nearbyPeds = World.GetNearbyPeds(hellfirepos, 5f);


                foreach (Ped ped in nearbyPeds)

                {
                    if (ped != Game.Player.Character)

                    Function.Call(GTA.Native.Hash.START_ENTITY_FIRE, ped);

                }

                Vehicle[] nearbyVehicles = World.GetNearbyVehicles(hellfirepos, 6f);

                foreach (Vehicle vehicle in nearbyVehicles)

                {
                    if (vehicle != Game.Player.Character)
                    
                    {
                        Vector3 velocity = vehicle.ForwardVector - Vector3.WorldSouth * 40f;
                        vehicle.Velocity = velocity;
                    }
                }

            




                if (Firevfx != 0)
                {

                    Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, Firevfx, false);
                    Firevfx = 0;

                    
                }
            
                Hellfireprop.IsVisible = false;

                Hellfireprop.MarkAsNoLongerNeeded();

               
               
            
            }


            }


            // Shoot blood projectiles

            if (Game.IsControlJustPressed(GTA.Control.Enter))
            {

               // Loaded only on demand; a ball that fails to spawn skips the whole attack.
               Ballmodel.Request();

               // Spawns 0.7 m along world −X from the character; the attach below moves it to the
               // launch point.
               var Bloodballpos = Game.Player.Character.Position + new Vector3(-0.7f, 0f, 0.3f);
               

               Prop Ballprop = World.CreateProp(Ballmodel, Bloodballpos, false, false);

                if (Ballprop != null && Ballprop.Exists())
                {

                Function.Call(GTA.Native.Hash.SET_ENTITY_HAS_GRAVITY, Ballprop, false);

                Function.Call(GTA.Native.Hash.USE_PARTICLE_FX_ASSET, "core");




                BloodProjectile = Function.Call<int>(GTA.Native.Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "exp_grd_flare", Ballprop, 0.0f, 0.0f, 0.0f, 0f, 0f, 0f, -3.5, 0, 0, 0);

                // Puts the ball 3 m out along the player's local Y and 1.3 m up before launch.
                Vector3 attachOffset = Vector3.WorldUp * 1.3f + Vector3.WorldNorth * 3f;

                // The pool ball itself is hidden, so only the flare effect on it is seen.
                Ballprop.IsVisible = false;

                Ballprop.AttachTo(Game.Player.Character, attachOffset, new Vector3());

                Wait(0);

                Ballprop.Detach();

                Wait(0);

                string soundFilePath = @"scripts\DraculaSounds\Blood Magic sound effect.wav";

                // Create sound player with .wav file path

                SoundPlayer player = new SoundPlayer(soundFilePath);

                // Play sound

                player.Play();



                Function.Call(GTA.Native.Hash.TASK_PLAY_ANIM, Game.Player.Character, "clip@magicm1", "magicm1",5.0f, -1.5f, -1, 0, false, false);

                // 40 m/s over the 400 ms wait is about 16 m of flight.
                Ballprop.Velocity = GameplayCamera.Direction * 40f;

                Function.Call(GTA.Native.Hash.SET_ENTITY_RECORDS_COLLISIONS, Ballprop, false);

                Function.Call(GTA.Native.Hash.SET_ENTITY_RECORDS_COLLISIONS, Ballprop, true);

                Wait(400);

                if (BloodProjectile != 0)
                {

                    Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, BloodProjectile, false);
                    BloodProjectile = 0;


                  }
                
                // Hit test is a 5 m sphere around wherever the ball is after the wait, not a real
                // collision check.
                Ped[] nearbyPeds = World.GetNearbyPeds(Ballprop.Position, 5f);

                foreach (Ped ped in nearbyPeds)

                {
                    if (ped != Game.Player.Character)

                    {

                    string soundFilePath2 = @"scripts\DraculaSounds\evilblood_hit_02.wav";

                    // Create sound player with .wav file path

                    SoundPlayer player2 = new SoundPlayer(soundFilePath2);

                    // Play sound

                    player2.Play();

                    // Taken from each ped's own facing, so victims are thrown forward relative to
                    // themselves at 50 m/s, not away from the blast.
                    Vector3 velocity = ped.ForwardVector * 50f;

                    Function.Call(GTA.Native.Hash.USE_PARTICLE_FX_ASSET, "core");

                    BloodGround = Function.Call<int>(GTA.Native.Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, "blood_mist", ped, 0.0f, 0.0f, 0.4f, 0f, 0f, 0f, -3f, 0, 0, 0);

                    

                    // Ragdoll is set before the velocity is applied so the ped flies as a limp
                    // body.
                    Function.Call(GTA.Native.Hash.SET_PED_TO_RAGDOLL, ped, 0, 200, 200, 0, false, true, false);

                    ped.ApplyDamage(200);

                    ped.Velocity = velocity;
                    
                    }
        
                } 

                // Only released to the game here; unlike the magic props the ball isn't hidden
                // again, but it was hidden at launch.
                Ballprop.MarkAsNoLongerNeeded();

                
               }

               
               
            }
#region Maggidox3


            if (Game.IsControlJustPressed(GTA.Control.ReplayScreenshot))
            {


            MeggidoSphere.Request();

            // Crear el prop



            Vector3 MeggidoSpherepos = Game.Player.Character.Position + new Vector3(0, 12, 15);

            // First spawn point is 12 m along world +Y and 15 m up; the attach below replaces it.
            Prop Meggidosphere = World.CreateProp(MeggidoSphere, MeggidoSpherepos, false, false);

            if (Meggidosphere != null && Meggidosphere.Exists())
            {
                Function.Call(GTA.Native.Hash.SET_ENTITY_HAS_GRAVITY, Meggidosphere, false);

                Function.Call(GTA.Native.Hash.USE_PARTICLE_FX_ASSET, "core");




                Firewave2 = Function.Call<int>(GTA.Native.Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "exp_grd_flare", Meggidosphere, 0.0f, 0.0f, 0.0f, 0f, 0f, 0f, -20, 0, 0, 0);

                Function.Call(GTA.Native.Hash.USE_PARTICLE_FX_ASSET, "cut_finale1");

                demonicmaggidoexplosion = Function.Call<int>(GTA.Native.Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "ent_dst_concrete_large", Meggidosphere, 0.0f, 0.0f, 0.0f, 0f, 0f, 0f, -65, 0, 0, 0);



                // Tints the looped flare; the three values are red, green and blue from 0 to 1.
                Function.Call(GTA.Native.Hash.SET_PARTICLE_FX_LOOPED_COLOUR, Firewave2, 0.6f, 0f, 1f);


                // Places the sphere 40 m out along the player's local Y and 15 m up before launch.
                Vector3 attachOffset = Vector3.WorldUp * 15f + Vector3.WorldNorth * 40f;

                // Crear el prop y asociarlo con el player de manera que no interfiera con los controles

                Meggidosphere.AttachTo(Game.Player.Character, attachOffset, new Vector3());

                // Reproducir la animación

                Function.Call(GTA.Native.Hash.REQUEST_ANIM_DICT, "clip@meteormaggido");

                // Verificar si la animación ya se está reproduciendo y no reiniciarla

                if (!Function.Call<bool>(GTA.Native.Hash.IS_ENTITY_PLAYING_ANIM, Meggidosphere, "clip@meteormaggido", "maggidoball", 3))
                {
            
                    Function.Call(GTA.Native.Hash.PLAY_ENTITY_ANIM, Meggidosphere, "maggidoball", "clip@meteormaggido", 1000f, true, false, false, 1f, 1);
                }

                Wait(0);

                Meggidosphere.Detach();

                Wait(0);


                string soundFilePath = @"scripts\DraculaSounds\Beamcharge.wav";

                // Create sound player with .wav file path

                SoundPlayer player = new SoundPlayer(soundFilePath);

                // Play sound

                player.Play();


                // Play audio

                string soundFilePath2 = @"scripts\DraculaSounds\DraculaLinetwoDemonicmaggido.wav";

                // Create sound player with .wav file path

                SoundPlayer player2 = new SoundPlayer(soundFilePath2);
                

                // Play sound

                player2.Play();



                Function.Call(GTA.Native.Hash.TASK_PLAY_ANIM, Game.Player.Character, "clip@magicultimate", "ultimateattack",2.0f, -1.5f, -1, 0, false, false);

                // A level camera along +X gives (50, 0, −35); with gravity off, over the 1300 ms
                // wait that is about 65 m forward and 45 m down.
                Meggidosphere.Velocity = GameplayCamera.Direction * 50f  + Vector3.WorldDown * 35f;

                Function.Call(GTA.Native.Hash.SET_ENTITY_RECORDS_COLLISIONS, Meggidosphere, false);

                Function.Call(GTA.Native.Hash.SET_ENTITY_RECORDS_COLLISIONS, Meggidosphere, true);

                Wait(1300);

                Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, Firewave2, false);

                // Both handles are removed here but the fields keep their values until the next
                // stage overwrites them.
                Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, demonicmaggidoexplosion, false);

                Meggidosphere.IsVisible = false;

                Meggidosphere.MarkAsNoLongerNeeded();

            
            }

            // Gap between the sphere vanishing and the impact, about 2.5 s after the press in all.
            Wait(1200);

            MeggidoSphere.Request();

            Vector3 MeteorImpactpos = Game.Player.Character.Position + new Vector3(0, 12f, 15f);

            Prop Meteorimpactprop = World.CreateProp(MeteorImpact, MeteorImpactpos, false, false);

            if (Meteorimpactprop != null && Meteorimpactprop.Exists())
            {
                Function.Call(GTA.Native.Hash.SET_ENTITY_HAS_GRAVITY, Meggidosphere, false);

                Function.Call(GTA.Native.Hash.USE_PARTICLE_FX_ASSET, "core");




                Firewave2 = Function.Call<int>(GTA.Native.Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "exp_grd_flare", Meggidosphere, 0.0f, 0.0f, 0.0f, 0f, 0f, 0f, -20, 0, 0, 0);


                Function.Call(GTA.Native.Hash.USE_PARTICLE_FX_ASSET, "cut_finale1");

                demonicmaggidoexplosion = Function.Call<int>(GTA.Native.Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, "ent_dst_concrete_large", Meggidosphere, 0.0f, 0.0f, 0.0f, 0f, 0f, 0f, -35, 0, 0, 0);


                string soundFilePath = @"scripts\DraculaSounds\Beamclash.wav";

                // Create sound player with .wav file path

                SoundPlayer player = new SoundPlayer(soundFilePath);

                // Play sound

                player.Play();


                // The impact prop is set 30 m out along the player's local Y at ground level of
                // the player's origin.
                Vector3 attachOffset = Vector3.WorldNorth * 30f;




                // Crear el prop y asociarlo con el player de manera que no interfiera con los controles

                Meteorimpactprop.AttachTo(Game.Player.Character, attachOffset, new Vector3());

                // Reproducir la animación

                Function.Call(GTA.Native.Hash.REQUEST_ANIM_DICT, "clip@moonimpact");

                // Verificar si la animación ya se está reproduciendo y no reiniciarla

                if (!Function.Call<bool>(GTA.Native.Hash.IS_ENTITY_PLAYING_ANIM, Meteorimpactprop, "clip@moonimpact", "moonfallanim", 3))
                {
            
                    Function.Call(GTA.Native.Hash.PLAY_ENTITY_ANIM, Meteorimpactprop, "moonfallanim", "clip@moonimpact", 1000f, true, false, false, 1f, 1);
                }

                Wait(0);

                Meteorimpactprop.Detach();

                Wait(0);

                Vector3 meggiddopos = Meteorimpactprop.Position;

                // Passes 1100 as the radius argument and 1.2 as camera shake, far larger than the
                // other abilities' 1 and 0.5.
                World.AddExplosion(Meteorimpactprop.Position, ExplosionType.Plane, 1100f, 1.2f);



                if (Firewave2 != 0)
                {

                Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, Firewave2, false);
                Firewave2 = 0;


                }

                if (demonicmaggidoexplosion != 0)
                {

                Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, demonicmaggidoexplosion, false);
                demonicmaggidoexplosion = 0;


                }

                Ped[] nearbyPeds = World.GetNearbyPeds(meggiddopos, 5f);


                foreach (Ped ped in nearbyPeds)

                {
                    if (ped != Game.Player.Character)

                    Function.Call(GTA.Native.Hash.START_ENTITY_FIRE, ped);

                }

                // Vehicles are pushed from a 15 m radius, wider than the 6 m used by the other two
                // spells.
                Vehicle[] nearbyVehicles = World.GetNearbyVehicles(meggiddopos, 15f);

                foreach (Vehicle vehicle in nearbyVehicles)

                {
                    if (vehicle != Game.Player.Character)
                    
                    {
                        Vector3 velocity = vehicle.ForwardVector - Vector3.WorldSouth * 40f;
                        vehicle.Velocity = velocity;
                    }
                }

            




                if (Firevfx != 0)
                {

                    Function.Call(GTA.Native.Hash.REMOVE_PARTICLE_FX, Firevfx, false);
                    Firevfx = 0;

                    
                }


                // Keeps the impact prop visible for two more seconds, with the script suspended,
                // before it is hidden and released.
                Wait(2000);
            
                Meteorimpactprop.IsVisible = false;

                Meteorimpactprop.MarkAsNoLongerNeeded();

               
               
            
            }


            }

#endregion
        
    }


    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Space)
        {
            if (e.KeyCode == Keys.Space)
            {

            }
        }
    }

    private void OnKeyUp(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.H)
        {
            
        }
    }
}

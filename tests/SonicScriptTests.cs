using System.Linq;
using System.Windows.Forms;
using GameHost;
using GTA;
using GTA.Math;
using Xunit;
using Control = GTA.Control;

// The stand-in's world is one per process, so every test lives in this one class and none run at once.
public class SonicScriptTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets a cleared world and freshly
    /// created scripts, and the script's start-up calls are the first lines in the log.
    /// </summary>
    public SonicScriptTests()
    {
        Host.NewWorld();
        Host.LoadScripts(typeof(SonicScript).Assembly);
    }

    [Fact]
    public void StartRequestsAssetsAndEachFrameHoldsThePlayer()
    {
        Assert.Contains("REQUEST_ANIM_DICT \"gt_wmtg_berseker_animations\"", Host.Log);
        Assert.Contains("REQUEST_PTFX_ASSET \"core\"", Host.Log);
        // Health is lowered before the frame so the 50000 below can only come from the script
        // setting it during the tick.
        Host.Player.Health = 10;

        Host.RunFrame();

        Assert.Equal(50000, Host.Player.Health);
        Assert.Contains("DisableControlThisFrame Attack", Host.Log);
        Assert.Contains("DisableControlThisFrame Cover", Host.Log);
        Assert.Contains("DisableControlThisFrame Detonate", Host.Log);
        Assert.Contains(Host.Log, line => line.StartsWith("SET_ENTITY_PROOFS Ped 1"));
    }

    [Fact]
    public void AttackBloodiesTheAimedPedUntilTheFirstFrameWithoutAPress()
    {
        // The camera looks north after NewWorld, so a ped 10 m up the Y axis lies on the aim.
        Host.PlacePed(new Vector3(0, 10, 0));

        Host.RunFrame(Control.Attack);

        Assert.Contains(Host.Log, line => line.StartsWith("START_PARTICLE_FX_NON_LOOPED_ON_ENTITY \"liquid_splash_blood\" Ped 2"));
        Assert.Contains(Host.Log, line => line.StartsWith("START_PARTICLE_FX_NON_LOOPED_ON_ENTITY \"td_blood_stab\" Ped 2"));
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("REMOVE_PARTICLE_FX"));

        // Still held, but no longer just pressed.
        Host.RunFrame(Control.Attack);

        // The handles are 1 and 2 because LastHandle restarts at zero and the two blood effects of
        // the first frame took them in turn; the bool prints as False through Show.
        Assert.Contains("REMOVE_PARTICLE_FX 1 False", Host.Log);
        Assert.Contains("REMOVE_PARTICLE_FX 2 False", Host.Log);
    }

    [Fact]
    public void AttackAtNobodyStillSwingsInAlternationAndHarmsNoOne()
    {
        // At 5 m east the ped is far outside the 1 m that a ped must lie within to be hit by the
        // northward aim.
        Ped aside = Host.PlacePed(new Vector3(5, 0, 0));

        Host.RunFrame(Control.Attack);
        Assert.Equal("gt_wmtg_berseker_animations/gt_wmtg_vampire_attack_03_clip", Host.Player.Animation);
        // An empty frame releases Attack, so the next frame's Attack counts as just pressed again
        // and the swing alternates 03, 19, 03.
        Host.RunFrame();
        Host.RunFrame(Control.Attack);
        Assert.Equal("gt_wmtg_berseker_animations/gt_wmtg_vampire_attack_19_clip", Host.Player.Animation);
        Host.RunFrame();
        Host.RunFrame(Control.Attack);
        Assert.Equal("gt_wmtg_berseker_animations/gt_wmtg_vampire_attack_03_clip", Host.Player.Animation);

        Assert.DoesNotContain(Host.Log, line => line.StartsWith("START_PARTICLE_FX"));
        Assert.Equal(200, aside.Health);
        Assert.False(aside.IsRagdoll);
        AssertNear(Vector3.Zero, Host.Player.Position);
    }

    [Fact]
    public void AttackDashesToTheAimedPedAndKnocksItAlongTheCamera()
    {
        Ped target = Host.PlacePed(new Vector3(0, 10, 0));

        Host.RunFrame(Control.Attack);

        // The dash ends 4 m short of the ped at y 10, and the player is left standing with zero
        // velocity; the ped loses 150 of its 200 health.
        AssertNear(new Vector3(0, 6, 0), Host.Player.Position);
        AssertNear(Vector3.Zero, Host.Player.Velocity);
        Assert.Equal(50, target.Health);
        Assert.True(target.IsRagdoll);
        AssertNear(new Vector3(0, 40, 0), target.Velocity);
    }

    [Fact]
    public void AttackWhoseRayMeetsTheGroundDashesAtTheAimedCarAndPushesIt()
    {
        Host.Player.Position = new Vector3(0, 0, 1);
        // From a height of 1 m the aim drops 0.5 m over 10 m, so it passes exactly through the car
        // at (0, 10, 0.5) before reaching the ground about 20 m out.
        Host.Aim(new Vector3(0, 1, -0.05f));
        Vehicle car = Host.PlaceVehicle(new Vector3(0, 10, 0.5f));

        Host.RunFrame(Control.Attack);

        Vector3 towardCar = Vector3.Normalize(new Vector3(0, 10, -0.5f));
        AssertNear(towardCar * 40, car.Velocity);
        // The player to car distance is about 10.01 m, so a 7.5 m dash stops roughly 2.5 m short
        // of the car.
        AssertNear(new Vector3(0, 0, 1) + towardCar * 7.5f, Host.Player.Position);
    }

    [Fact]
    public void ReplayToolsDodgesAlongThePlayersFacing()
    {
        // At heading 90 the forward vector turns from north to (-1, 0, 0), so the dodge of 130 m/s
        // points along -X.
        Host.Player.Heading = 90;

        Host.RunFrame(Control.ReplayTools);

        AssertNear(new Vector3(-130, 0, 0), Host.Player.Velocity);
    }

    [Fact]
    public void CoverHoldsTheAimedPedBehindThePlayerForTwoSeconds()
    {
        Ped victim = Host.PlacePed(new Vector3(0, 10, 0));
        // At 1 m/s one frame moves the player under 0.02 m, so X above 2 shows that the script's
        // waits within the frame ran about two seconds of clock.
        Host.Player.Velocity = new Vector3(1, 0, 0);

        Host.RunFrame(Control.Cover);

        Assert.Contains("Task.ClearAll Ped 2", Host.Log);
        Assert.Equal("clip@draculagrab/draculagrab", Host.Player.Animation);
        Assert.Equal("clip@victimgrab1/victimgrab", victim.Animation);
        AssertNear(Host.Player.Position + new Vector3(0, -0.2f, 0), victim.Position);
        Assert.True(Host.Player.Position.X > 2);
        Assert.False(victim.IsAttached);
        // Once released the victim is no longer carried by the player, so a further frame leaves
        // it where it was let go.
        Vector3 letGo = victim.Position;
        Host.RunFrame();
        AssertNear(letGo, victim.Position);
    }

    [Fact]
    public void HoldingWRunsAlongTheCameraUntilSprintIsReleased()
    {
        // Aiming along -X gives a camera heading of atan2(1, 0) = 90 degrees, which the player is
        // expected to take on.
        Host.Aim(new Vector3(-1, 0, 0));

        Host.RunFrame(Control.MoveUpOnly, Keys.W);

        Assert.Equal("move_action@p_m_zero@unarmed@core/run", Host.Player.Animation);
        Assert.Equal(90, Host.Player.Heading, 3);
        Assert.InRange(Host.Player.Velocity.X, -0.76f, -0.74f);
        Assert.InRange(Host.Player.Velocity.Y, -0.01f, 0.01f);
        // Holding Sprint doubles the run speed from about 0.75 to 1.5 m/s and clears the run
        // animation.
        Host.RunFrame(Control.Sprint, Keys.W);
        Assert.Null(Host.Player.Animation);
        Assert.InRange(Host.Player.Velocity.X, -1.51f, -1.49f);
        Host.RunFrame();
        AssertNear(Vector3.Zero, Host.Player.Velocity);
    }

    [Fact]
    public void JumpReplacesTheVelocityTowardTheGroundHeightAndTheCamera()
    {
        Host.GroundZ = 6;
        // The sideways 5 m/s must vanish, showing the jump replaces the velocity rather than
        // adding to it.
        Host.Player.Velocity = new Vector3(5, 0, 0);

        Host.RunFrame(Control.Jump);

        AssertNear(new Vector3(0, 12, 9), Host.Player.Velocity);
        Assert.Equal("move_jump/jump_launch_l", Host.Player.Animation);
    }

    [Fact]
    public void MultiplayerInfoThrowsADarkInfernoThatBurnsAndPushesWhatIsNearWhereItExplodes()
    {
        // The near ped is about 1.4 m from the blast at (0, 22, 1) and the far one 18 m, so only
        // the near one should burn.
        Ped near = Host.PlacePed(new Vector3(0, 23, 0));
        Ped far = Host.PlacePed(new Vector3(0, 40, 0));
        Vehicle car = Host.PlaceVehicle(new Vector3(0, 25, 0));

        Host.RunFrame(Control.MultiplayerInfo);

        var explosion = Assert.Single(Host.Explosions);
        Assert.Equal(ExplosionType.Bike, explosion.Type);
        AssertNear(new Vector3(0, 22, 1), explosion.Position);
        Assert.True(near.IsOnFire);
        Assert.False(far.IsOnFire);
        Assert.False(Host.Player.IsOnFire);
        AssertNear(new Vector3(0, 41, 0), car.Velocity);
        // An empty ActiveEffects shows every looped effect the throw started was removed again
        // before the frame ended.
        Assert.Empty(Host.ActiveEffects);
        Assert.False(Host.AllEntities.Single(entity => entity is Prop).IsVisible);
    }

    [Fact]
    public void MpTextChatTeamThrowsHellfire()
    {
        Ped near = Host.PlacePed(new Vector3(0, 27, 0));

        Host.RunFrame(Control.MpTextChatTeam);

        Assert.Equal("clip@draculathrow/throwfireball", Host.Player.Animation);
        var explosion = Assert.Single(Host.Explosions);
        Assert.Equal(ExplosionType.Molotov1, explosion.Type);
        AssertNear(new Vector3(0, 26, 1), explosion.Position);
        Assert.True(near.IsOnFire);
        Assert.Empty(Host.ActiveEffects);
    }

    [Fact]
    public void EnterShootsABloodProjectileThatHitsThePedsNearWhereItIs()
    {
        Ped near = Host.PlacePed(new Vector3(0, 20, 0));
        // Heading 90 makes this ped's forward vector (-1, 0, 0), and the expected push of (-50, 0,
        // 0) is 50 times it rather than along the projectile's northward path.
        near.Heading = 90;
        Ped far = Host.PlacePed(new Vector3(0, 40, 0));

        Host.RunFrame(Control.Enter);

        Assert.Contains(Host.Log, line => line.StartsWith("START_PARTICLE_FX_NON_LOOPED_ON_ENTITY \"blood_mist\" Ped 2"));
        Assert.Equal(0, near.Health);
        Assert.True(near.IsRagdoll);
        AssertNear(new Vector3(-50, 0, 0), near.Velocity);
        Assert.Equal(200, far.Health);
        Assert.False(far.IsRagdoll);
        Assert.Equal(50000, Host.Player.Health);
        Assert.Empty(Host.ActiveEffects);
        Assert.False(Host.AllEntities.Single(entity => entity is Prop).IsVisible);
    }

    [Fact]
    public void ReplayScreenshotDropsAMeteorThatStrikesThirtyMetresAhead()
    {
        // The near ped stands 2 m and the far one 10 m from the strike point at (0, 30, 0).
        Ped near = Host.PlacePed(new Vector3(0, 32, 0));
        Ped far = Host.PlacePed(new Vector3(0, 40, 0));
        Vehicle car = Host.PlaceVehicle(new Vector3(0, 42, 0));

        Host.RunFrame(Control.ReplayScreenshot);

        Prop sphere = (Prop)Host.AllEntities.First(entity => entity is Prop);
        Assert.Equal(-35, sphere.Velocity.Z, 3);
        var explosion = Assert.Single(Host.Explosions);
        Assert.Equal((ExplosionType.Plane, 1100f, 1.2f), (explosion.Type, explosion.Radius, explosion.CameraShake));
        AssertNear(new Vector3(0, 30, 0), explosion.Position);
        Assert.True(near.IsOnFire);
        Assert.False(far.IsOnFire);
        AssertNear(new Vector3(0, 41, 0), car.Velocity);
        Assert.Empty(Host.ActiveEffects);
        Assert.False(Host.AllEntities.Last().IsVisible);
        // RunFrame adds one frame to the clock and each script Wait adds its milliseconds, so the
        // extra 4.5 s are the waits taken during this one frame.
        Assert.Equal(Host.FrameTime + 4.5, Host.Seconds, 3);
    }

    /// <summary>
    /// Tolerance is 0.01 m in total distance, not per axis.
    /// </summary>
    private static void AssertNear(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).Length() < 0.01f, "expected " + expected + ", got " + actual);
}

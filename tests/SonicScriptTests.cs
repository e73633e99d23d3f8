using System.Linq;
using GameHost;
using GTA;
using GTA.Math;
using Xunit;

// The stand-in's world is one per process, so every test lives in this one class and none run at once.
public class SonicScriptTests
{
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
        Host.Player.Health = 10;

        Host.RunFrame();

        Assert.Equal(50000, Host.Player.Health);
        Assert.Contains("DisableControlThisFrame Attack", Host.Log);
        Assert.Contains("DisableControlThisFrame Cover", Host.Log);
        Assert.Contains("DisableControlThisFrame Detonate", Host.Log);
        Assert.Contains(Host.Log, line => line.StartsWith("SET_ENTITY_PROOFS Ped 1"));
    }
}

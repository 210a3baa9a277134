using System;
using System.IO;
using System.Linq;
using BoneLib;
using BoneLib.BoneMenu;
using Xunit;

// One class, since the player's rig, the menu's root and the current folder are shared.
public class ModTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test. The fresh
    /// temporary folder means the preferences file is absent unless the test writes it.
    /// </summary>
    public ModTests()
    {
        Game.Mods.Clear();
        Page.Root.Pages.Clear();
        Player.RigManager = null;
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
    }

    private static void Load(string mod) => Game.Load(Path.Combine(AppContext.BaseDirectory, mod + ".dll"));

    /// <summary>
    /// Only the last command's reply is returned and earlier replies are dropped, so each assertion
    /// sees the state after all of its commands.
    /// </summary>
    private static string Play(params string[] commands) => commands.Aggregate("", (_, command) => Game.Run(command));

    [Fact]
    public void TheStartLoadsBothModsAndPressesTheirElements()
    {
        Load("HpBooster");
        Load("HpBooster.Vitality");
        Assert.Equal(new[] { "Enabled", "Multiplier", "Preset: 1x", "Preset: 5x", "Preset: 20x", "Preset: 50x", "Preset: 100x" },
            Page.Root.Pages[0].Elements.Select(element => element.ElementName));
        Assert.Equal("Preset: 20x\nno rig", Play("press HpBooster/Preset: 20x"));
        Assert.Equal("Health Multiplier 2.5\nno rig", Play("press HP Booster/Health Multiplier +"));
    }

    [Fact]
    public void DisablingResetsHealthAndStopsReapplyingAndEnablingApplies()
    {
        Load("HpBooster");
        // After wait 1 the rig is at 500/500, and damage 50 leaves it at 450. Disabling then puts
        // health back to 100/100 instead of keeping the damage.
        Assert.Equal("Enabled False\nhealth 100/100, vitality 1", Play("spawn", "wait 1", "damage 50", "press HpBooster/Enabled"));
        Assert.Equal("health 100/100, vitality 1", Play("wait 2"));
        Assert.Equal("Enabled True\nhealth 500/500, vitality 1", Play("press HpBooster/Enabled"));
    }

    [Fact]
    public void TheMultiplierSliderAppliesWhileEnabledAndOnlyStoresWhileDisabled()
    {
        Load("HpBooster");
        Assert.Equal("Multiplier 5.5\nhealth 550/550, vitality 1", Play("spawn", "damage 50", "press HpBooster/Multiplier +"));
        Assert.Equal("Multiplier 5\nhealth 100/100, vitality 1", Play("press HpBooster/Enabled", "press HpBooster/Multiplier -"));
        Assert.Equal("Enabled True\nhealth 500/500, vitality 1", Play("press HpBooster/Enabled"));
    }

    [Fact]
    public void APresetSetsTheMultiplierAndMovesTheSlider()
    {
        Load("HpBooster");
        Assert.Equal("Preset: 50x\nhealth 5000/5000, vitality 1", Play("spawn", "press HpBooster/Preset: 50x"));
        Assert.Equal("Multiplier 50.5\nhealth 5050/5050, vitality 1", Play("press HpBooster/Multiplier +"));
    }

    [Fact]
    public void ARigIsBoostedOnceASecondDamageIsLeftAloneAndNoRigIsHarmless()
    {
        Load("HpBooster");
        // Half a second after the spawn (32 frames of 1/64) the rig is still unboosted at 100/100.
        // The next half second brings it to 500, and the two seconds of waiting after damage 100
        // leave 400/500.
        Assert.Equal("health 100/100, vitality 1", Play("wait 1", "spawn", "wait 0.5"));
        Assert.Equal("health 400/500, vitality 1", Play("wait 0.5", "damage 100", "wait 2"));
        Assert.Equal("no rig", Play("despawn", "press HpBooster/Preset: 100x", "wait 1"));
    }

    [Fact]
    public void TheSavedMultiplierIsLoadedAndASliderStepSavesIt()
    {
        Directory.CreateDirectory("UserData");
        File.WriteAllText("UserData/MelonPreferences.cfg", "[HPBooster]\nHealthMultiplier = 4.0\n");
        Load("HpBooster.Vitality");
        // wait 0.1 is 6.4 frames of 1/64, rounded to 6. The saved 4.0 replaces the default, which
        // gives vitality 4 and 400 health.
        Assert.Equal("health 400/400, vitality 4", Play("spawn", "wait 0.1"));
        Assert.Equal("Health Multiplier 4.5\nhealth 450/450, vitality 4.5", Play("press HP Booster/Health Multiplier +"));
        Assert.Contains("HealthMultiplier = 4.5", File.ReadAllText("UserData/MelonPreferences.cfg"));
    }

    [Fact]
    public void SliderStepsScaleTheAvatarsOwnVitalityWithoutCompounding()
    {
        Load("HpBooster.Vitality");
        Play("spawn 1.5", "wait 0.1", "damage 100");
        // From the spawned vitality of 1.5, a step to 2.5 gives 1.5 × 2.5 = 3.75, not the already
        // boosted 3 × 2.5. The earlier 100 damage is healed to the new 375 maximum.
        Assert.Equal("Health Multiplier 2.5\nhealth 375/375, vitality 3.75", Play("press HP Booster/Health Multiplier +"));
        Assert.Equal("health 450/450, vitality 4.5", Play("press HP Booster/Health Multiplier +", "wait 1"));
    }

    [Fact]
    public void ANewAvatarIsPickedUpOnTheNextFrameAndNoRigIsHarmless()
    {
        Load("HpBooster.Vitality");
        Play("spawn 1.5", "wait 0.1");
        // wait 0.015625 is exactly one frame, so the new rig with vitality 2 must be multiplied on
        // its first update.
        Assert.Equal("health 400/400, vitality 4", Play("spawn 2", "wait 0.015625"));
        Assert.Equal("health 600/600, vitality 6", Play("despawn", "wait 0.1", "spawn 3", "wait 0.015625"));
    }
}

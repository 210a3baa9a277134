using System;
using System.IO;
using System.Linq;
using BoneLib;
using BoneLib.BoneMenu;
using Xunit;

// One class, since the player's rig, the menu's root and the current folder are shared.
public class ModTests
{
    public ModTests()
    {
        Game.Mods.Clear();
        Page.Root.Pages.Clear();
        Player.RigManager = null;
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
    }

    private static void Load(string mod) => Game.Load(Path.Combine(AppContext.BaseDirectory, mod + ".dll"));

    private static string Play(params string[] commands) => commands.Select(Game.Run).Last();

    [Fact]
    public void TheStartLoadsBothModsAndPressesTheirElements()
    {
        Load("HpBooster");
        Load("HpBooster.Vitality");
        Assert.Equal("Preset: 20x\nno rig", Play("press HpBooster/Preset: 20x"));
        Assert.Equal("Health Multiplier 2.5\nno rig", Play("press HP Booster/Health Multiplier +"));
    }
}

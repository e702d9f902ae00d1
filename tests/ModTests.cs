/*
 * Drives the mod flow through sessions on one data folder: a mod written into Mods/Local with its
 * manifest and a setting DLL is listed off, switched on and the game restarted; a second session,
 * with the mod loaded, changes its setting and quits, and the setting is then read back.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class ModTests
    {
        [Fact]
        public void AModIsListedSwitchedOnAndKeepsAChangedSetting()
        {
            PlayerSession game = new PlayerSession();
            string mod = Path.Combine(game.dataPath, "Mods", "Local", "testmod");
            Directory.CreateDirectory(mod);
            File.WriteAllText(Path.Combine(mod, "mod.json"),
                "{\"modID\":\"testmod\",\"displayName\":\"Test Mod\",\"description\":\"A mod for the test\",\"version\":\"1.0\",\"author\":\"Tester\"}");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "SettingMod.dll"), Path.Combine(mod, "SettingMod.dll"));

            game.Run("wait 2", "click Mod", "wait 2", "show", "click ModActiveToggle", "show", "click RestartButton");

            string[] screens = game.output.Split("\n\n");
            // The slot's name joins the manifest's displayName and version.
            Assert.Contains("ModPanel/content/ModSlot(Clone)/nameText | Text | Test Mod 1.0", screens[0]);
            Assert.Contains("ModSlot(Clone)/ModActiveToggle | Toggle | [off]", screens[0]);
            Assert.Contains("ModPanel/RestartButton | Button", screens[0]);
            Assert.Contains("ModSlot(Clone)/ModActiveToggle | Toggle | [on]", screens[1]);

            // The mod loads on the next start; its setting, changed and confirmed, goes to its config.json.
            new PlayerSession(game.dataPath).Run("wait 2", "click Mod", "click ModSetting", "click Toggle", "click Confirm", "quit");
            // The confirmed change is written to config.json in the mod's own folder.
            Assert.Contains("\"hardMode\": true", File.ReadAllText(Path.Combine(mod, "config.json")));

            game.Run("wait 2", "click Mod", "click ModSetting", "show");
            Assert.Contains("ModSettingToggle(Clone)/Toggle | Toggle | [on]", game.output);
            Assert.DoesNotContain("ModSettingToggle(Clone)/toggleExtension", game.output);
        }
    }
}

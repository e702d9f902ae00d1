using System.IO;
using Xunit;

namespace Tests
{
    public class ModTests
    {
        [Fact]
        public void AModFolderIsListedInTheModPanel()
        {
            PlayerSession game = new PlayerSession();
            string mod = Path.Combine(game.dataPath, "Mods", "Local", "testmod");
            Directory.CreateDirectory(mod);
            File.WriteAllText(Path.Combine(mod, "mod.json"),
                "{\"modID\":\"testmod\",\"displayName\":\"Test Mod\",\"description\":\"A mod for the test\",\"version\":\"1.0\",\"author\":\"Tester\"}");

            game.Run("wait 2", "click Mod", "wait 2", "show", "click ModActiveToggle", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("ModPanel/content/ModSlot(Clone)/nameText | Text | Test Mod 1.0", screens[0]);
            Assert.Contains("ModSlot(Clone)/ModActiveToggle | Toggle | [off]", screens[0]);
            Assert.Contains("ModPanel/RestartButton | Button", screens[0]);
            Assert.Contains("ModSlot(Clone)/ModActiveToggle | Toggle | [on]", screens[1]);
        }
    }
}

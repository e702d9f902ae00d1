using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The encyclopedia behind the main menu's Dic button, which shows once the save's tutorials are
    /// over: the units and treasures page and the statistics and achievements page; and the tutorial
    /// book, which a keyword note's prompt opens at its page.
    /// </summary>
    public class DicTests
    {
        /// <summary>
        /// A save made through the game, then marked as a player's who did the tutorials and picked
        /// up treasure 1001 in a run.
        /// </summary>
        private static string SaveAfterTheTutorials()
        {
            return PlayerSession.WithNewSave().ChangeSave(save =>
            {
                PlayerSession.FinishTutorials(save);
                save["treasuresAdded"] = new JsonArray(1001);
            }).dataPath;
        }

        [Fact]
        public void TheEncyclopediaListsUnlockedUnitsAndTreasuresAndClosesBackToTheMenu()
        {
            PlayerSession game = new PlayerSession(SaveAfterTheTutorials()).Run(
                "wait 3", "click Dic", "wait 1", "click UnitAndTreasure", "wait 1", "show",
                "click Treasure", "show", "click CloseButton", "wait 1", "show",
                "click CloseButton", "wait 1", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("DicPanel/unitContent/ItemCell(Clone)/ImageButton | Button", screens[0]);
            Assert.DoesNotContain("treasureContent/", screens[0]);
            Assert.Contains("DicPanel/treasureContent/ItemTreasureCell(Clone)/ImageButton | Button", screens[1]);
            Assert.Contains("DicPanel/unlockText | Text | Unlocked 1/10", screens[1]);
            Assert.Contains("DicBasePanel/UnitAndTreasure | Button", screens[2]);
            Assert.DoesNotContain("DicPanel/", screens[2]);
            Assert.Contains("LauncherPanel/ButtonLayOut/Dic | Button", screens[3]);
            Assert.DoesNotContain("DicBasePanel", screens[3]);
            Assert.DoesNotContain("Exception", game.errors + game.output);
        }

        [Fact]
        public void TheStatisticsPageSumsTheSaveAndItsShips()
        {
            PlayerSession game = new PlayerSession(SaveAfterTheTutorials()).Run(
                "wait 3", "click Dic", "wait 1", "click AchievementAndStatisctics", "wait 1", "show",
                "click CloseButton", "wait 1", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("statisticDicPanel/baseContent/RareTitleForPilot(Clone) | Text | Total", screens[0]);
            Assert.Contains("StatisticsDicSlot(Clone)/text#5 | Text | Treasures 1/10", screens[0]);
            Assert.Contains("/StatisticsDicSlot(Clone)/text#2 | Text | Wins 0", screens[0]);
            Assert.Contains("DicBasePanel/AchievementAndStatisctics | Button", screens[1]);
            Assert.DoesNotContain("Exception", game.errors + game.output);
        }

        [Fact]
        public void TheAchievementsPageListsTheCreditsAchievementAndItsTipShowsTheCountReached()
        {
            PlayerSession game = new PlayerSession(PlayerSession.WithNewSave().ChangeSave(PlayerSession.FinishTutorials).dataPath).Run(
                "wait 3", "click NameList", "wait 2", "click CloseButton", "wait 2",
                "click Dic", "wait 1", "click AchievementAndStatisctics", "wait 1",
                "hover Long Battle", "hover Roll Credits", "show");

            Assert.Contains("achievementDicPanel/baseContent/AchievementSlot(Clone) | Button | Roll Credits", game.output);
            Assert.Contains("ItemTipsAchievement(Clone)/nameText | Text | Roll Credits", game.output);
            Assert.Contains("ItemTipsAchievement(Clone)/baseTran/ProcessSlider(Clone)/Text | Text | 1/1", game.output);
            Assert.DoesNotContain("Exception", game.errors + game.output);
        }

        /// <summary>
        /// A new player rests the pointer on the Shield Plate: after five seconds its tip offers the
        /// Shield tutorial, and the prompt's key opens the tutorial book at that page.
        /// </summary>
        [Fact]
        public void AKeywordNoteShownFiveSecondsOffersItsTutorialPage()
        {
            PlayerSession game = EncounterEventTests.StartRunPastTheTutorials(
                "hover 12001/Name/Button", "show", "wait 5", "show", "key f1", "wait 1", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("ShipTipsPanel/ItemTips(Clone)/keyWordTransformFather/KeyWords(Clone)/KeyWord(Clone)/title | Text | Shield", screens[0]);
            Assert.DoesNotContain("KeyWordHoverIntoTutorial", screens[0]);
            Assert.Contains("ItemTips(Clone)/KeyWordHoverIntoTutorial(Clone) | Button | Learn more about Shield in the tutorials", screens[1]);
            Assert.Contains("KeyWordHoverIntoTutorial(Clone)/keySignerIcon/iconKeyBoardText | Text | F1", screens[1]);
            Assert.Contains("TutorialDicPanel/pageContent/3(Clone)/Title | Text | Shield", screens[2]);
            Assert.DoesNotContain("Exception", game.errors + game.output);
        }
    }
}

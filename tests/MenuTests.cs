/*
 * Exercises the main menu scene through the Play helpers. Each test calls Load to start scene 0
 * with empty saved data and server state, optionally seeding PlayerPrefs first. It then drives the
 * scene with console-style lines through Run and reads back object states, texts, printed output
 * and engine errors. Saved totals flow from PlayerPrefs into the menu labels, the endless screen
 * and the leaderboards, and cheats typed in the terminal carry into the game scene. The asserted
 * values are tied to the simulated time each "wait" line advances.
 */
using System.Linq;
using Host;
using LootLocker.Requests;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>Scene 0, the main menu: jobs M1 to M11.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Seeds the saved data before the scene starts. The assertions read stored times as
        /// hundredths of a second: 12345 is 123.45 s, shown as 02:03:45 (minutes, seconds,
        /// hundredths), and 6150 is shown as 01:01:50. The player name is seeded so M2 can check
        /// that deleting data keeps it.
        /// </summary>
        static void Totals()
        {
            PlayerPrefs.SetInt("totalbulletsfired", 321);
            PlayerPrefs.SetInt("totaltimeplayed", 12345);
            PlayerPrefs.SetInt("totalgamesplayed", 4);
            PlayerPrefs.SetInt("hiscorePLANE", 1500);
            PlayerPrefs.SetInt("besttimePLANE", 6150);
            PlayerPrefs.SetString("playername", "ACE");
        }

        [Fact]
        public void M1_MainMenuShowsSavedTotalsWelcomeAndCover()
        {
            Load(0, Totals);
            // The cover starts opaque and fades out over about one second: alpha is near 1 at
            // load, between 0.4 and 0.6 after 0.5 s, and at or below 0 after 1.1 s.
            Assert.Equal(1f, Get<MenuManager>().cover.color.a, 1);
            Run("wait 0.5");
            Assert.InRange(Get<MenuManager>().cover.color.a, 0.4f, 0.6f);
            Run("wait 0.6");
            Assert.True(Get<MenuManager>().cover.color.a <= 0);
            Assert.Equal("321", Text("TotalBulletsFired"));
            Assert.Equal("02:03:45", Text("TotalTimePlayed"));
            Assert.Equal("4", Text("TotalGamesPlayed"));
            // No enemies-killed key is seeded, so the label falls back to 0.
            Assert.Equal("0", Text("TotalEnemiesKilled"));
            Assert.NotEqual("", Text("WelcomeText"));

            // showStats toggles the MoreStats panel, so the second call hides it again.
            Run("call MenuManager showStats");
            Assert.True(Find("MoreStats").activeSelf);
            Run("call MenuManager showStats");
            Assert.False(Find("MoreStats").activeSelf);
            // QuitGame is observed through Engine.QuitRequested, which Load clears before every
            // test.
            Run("call MenuManager QuitGame");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void M2_DeleteSavedDataRemovesOnlyItsKeys()
        {
            Load(0, Totals);
            // Deleting removes the stats and high-score keys but keeps playername, and the labels
            // refresh at once to zero values.
            Run("call MenuManager DeletePlayerPrefs");
            Assert.False(PlayerPrefs.HasKey("totalbulletsfired"));
            Assert.False(PlayerPrefs.HasKey("hiscorePLANE"));
            Assert.Equal("ACE", PlayerPrefs.GetString("playername"));
            Assert.Equal("0", Text("TotalBulletsFired"));
            Assert.Equal("0", Text("HiScore"));
            Assert.Equal("00:00:00", Text("BestTime"));
        }

        [Fact]
        public void M3_TooltipFollowsTheMouseAndCornerNoticeExpires()
        {
            Load(0);
            // With the mouse at x 1500, the tooltip sits 20 units above the pointer with its pivot
            // on the right edge, so it opens to the left of the mouse. At x 300 the pivot moves to
            // the left edge.
            Run("mouse 1500 300", "call MenuOverlay EnterMouseText \"fire at will\"");
            var tip = (RectTransform)Find("Tooltip").transform;
            Assert.Equal("fire at will", Text("TooltipText"));
            Assert.Equal(new Vector3(1500, 320, 0), tip.position);
            Assert.Equal(new Vector2(1, 0), tip.pivot);
            Run("mouse 300 300");
            Assert.Equal(new Vector2(0, 0), tip.pivot);
            // Emptying the text also turns the tooltip background clear.
            Run("call MenuOverlay emptyMouseText");
            Assert.Equal("", Text("TooltipText"));
            Assert.Equal(Color.clear, tip.GetComponent<Image>().color);

            // setCornerText takes the text, a colour and a duration in seconds, so the one-second
            // notice is gone after 1.1 s.
            Run("call MenuOverlay setCornerText notice red 1");
            Assert.Equal("notice", Text("CornerText"));
            Assert.Equal(Color.red, Find("CornerPanel").GetComponent<Image>().color);
            Run("wait 1.1");
            Assert.Equal("", Text("CornerText"));

            // Hovering the play button turns its label black, and leaving turns it white again.
            Run("call PlayButton pointEnter");
            Assert.Equal(Color.black, Find("PlayButtonLabel").GetComponent<TMP_Text>().color);
            Run("call PlayButton pointExit");
            Assert.Equal(Color.white, Find("PlayButtonLabel").GetComponent<TMP_Text>().color);
        }

        [Fact]
        public void M4_EndlessScreenLoadsLeaderboardsHelpAndTheGame()
        {
            Load(0, Totals);
            // The call goes straight through Commands.Call, so the corner text and the disabled
            // leaderboards button can be read right after enterEndless, before any wait lets the
            // leaderboard load finish.
            Commands.Call("MenuManager", "enterEndless", new System.Collections.Generic.List<string>());
            Assert.Equal("Loading leaderboards...", Text("CornerText"));
            Assert.False(Find("LeaderboardsButton").GetComponent<Button>().interactable);
            Run("wait 0.1");
            // Within 0.1 s the seeded bests appear (1500, and 6150 as 01:01:50), the corner
            // reports success and the leaderboards button is enabled again.
            Assert.Equal("1500", Text("DemoHiscore"));
            Assert.Equal("01:01:50", Text("DemoBesttime"));
            Assert.Equal("Leaderboards sucessfully loaded!", Text("CornerText"));
            Assert.True(Find("LeaderboardsButton").GetComponent<Button>().interactable);

            // ShowHelp true swaps the endless panel for both help images, and false swaps them
            // back.
            Run("call EndlessScreenScript ShowHelp true");
            Assert.False(Find("EndlessPanel").activeSelf);
            Assert.True(Find("HelpImage1").activeSelf && Find("HelpImage2").activeSelf);
            Run("call EndlessScreenScript ShowHelp false");
            Assert.True(Find("EndlessPanel").activeSelf);
            Assert.False(Find("HelpImage1").activeSelf);

            // loadGame shows a loading screen with a tip from MenuScene.Tips. The bar fills past
            // 0.3 within 0.02 s, and scene 1 with its Player is active 0.12 s after the call.
            Run("call EndlessScreenScript loadGame");
            Assert.True(Find("LoadingScreen").activeSelf);
            Assert.Contains(Text("TipText"), Host.MenuScene.Tips);
            Run("wait 0.02");
            Assert.InRange(Find("LoadingBar").GetComponent<Image>().fillAmount, 0.3f, 1f);
            Run("wait 0.1");
            Assert.Equal(1, Engine.ActiveScene);
            Assert.NotNull(Find("Player"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void M5_LevelsUnlockOnThePreviousNormalHiScore()
        {
            // Only hiscorePLANE is seeded, at 1000. Plane and t-shape open while the later levels
            // stay locked, so each level unlocks from the normal high score of the level before
            // it.
            Load(0, () => PlayerPrefs.SetInt("hiscorePLANE", 1000));
            Run("call MenuManager enterEndless");
            bool Open(string level) => Find(level).GetComponent<Button>().interactable;
            Assert.True(Open("plane") && Open("t-shape"));
            Assert.False(Open("bagel") || Open("diagonals") || Open("mega"));
            // getLevelThreshold writes a tooltip for a locked level; mega needs a score of 4000.
            Run("call EndlessLevelsScript getLevelThreshold mega");
            Assert.Equal("Score 4000 on the normal mode of the previous level to unlock.", Text("TooltipText"));
            // The tooltip is emptied first, so the empty text afterwards shows that an open level
            // writes nothing.
            Run("call MenuOverlay emptyMouseText", "call EndlessLevelsScript getLevelThreshold t-shape");
            Assert.Equal("", Text("TooltipText"));
        }

        [Fact]
        public void M6_TerminalRunsCheatsAndCommands()
        {
            Load(0);
            // Pressing T on the endless screen opens the terminal and hides the screen.
            Run("call MenuManager enterEndless", "key T");
            Assert.True(Find("Terminal").activeSelf);
            Assert.False(Find("EndlessScreen").activeSelf);
            // Types a command into the input, submits it with Return and returns the terminal's
            // reply.
            string Enter(string command) { Run("set TerminalInput " + command, "key Return"); return Text("TerminalOutput"); }

            // Each cheat phrase must match exactly, including lower case and punctuation; the
            // fourth phrase answers "???".
            Assert.Equal("Infinite health cheat activated.", Enter("no, no god. the only man in the sky is me."));
            Assert.Equal("Infinite orbs cheat activated.", Enter("you're not the real heroes. i'm the real hero."));
            Assert.Equal("No overheat cheat activated.", Enter("i'm the homelander, and i can do whatever the fuck i want."));
            Assert.Equal("???", Enter("is your idiot brain getting fucked by stupid?"));
            Assert.Equal("Octo-shot cheat activated.", Enter("eat fucking timothy."));
            Assert.Equal("Extreme mode cheat activated.", Enter("i prefer to be loved, but if you take that away from me, then being feared is fine by me."));
            // show all cheats lists the active cheats under a header line, in a fixed order rather
            // than the order they were typed.
            Assert.Equal("You have activated:\nINFINITE HEALTH \nINFINITE ORBS \nNO OVERHEAT \nOCTO-SHOT\n???\nEXTREME MODE", Enter("show all cheats"));
            Assert.Equal(7, Enter("show all commands").Split('\n').Length);
            Assert.Equal("All cheats cleared.", Enter("clear all cheats"));
            // C_XMODE is read with a default of 1, so 0 proves that clearing wrote the key as 0
            // rather than deleting it.
            Assert.Equal(0, PlayerPrefs.GetInt("C_XMODE", 1));
            Assert.Equal("You have activated:", Enter("show all cheats"));
            // With an empty input, Down Arrow reports "No entry."
            Run("set TerminalInput");
            Run("key DownArrow");
            Assert.Equal("No entry.", Text("TerminalOutput"));
            // An unknown command is quoted back in the error.
            Assert.Equal("'fly' is not recognized as a command.", Enter("fly"));

            // A cheat entered before leaving the terminal carries into the game scene: the player
            // gets infinite health, and the cheat indicator names it.
            Enter("no, no god. the only man in the sky is me.");
            Run("key Escape");
            Assert.False(Find("Terminal").activeSelf);
            Assert.True(Find("EndlessScreen").activeSelf);
            Run("call EndlessScreenScript loadGame", "wait 0.2");
            Assert.True(Get<heroPlayer>().infiniteHealth);
            Assert.Equal("Cheats Used:\nInfinite Health", Find("CheatIndicator").GetComponent<Text>().text);
        }

        [Fact]
        public void M7_LeaderboardsAskForANameThenListTheBests()
        {
            Load(0, () => { PlayerPrefs.SetInt("hiscorePLANE", 900); PlayerPrefs.SetInt("besttimePLANE", 12345); });
            // With no saved name, opening the leaderboards shows the name window, which cannot be
            // closed until a name is given.
            Run("call MenuManager enterEndless", "wait 0.1", "call Leaderboards SetActive true");
            Assert.True(Find("NameWindow").activeSelf);
            Assert.False(Find("CloseNameWindow").GetComponent<Button>().interactable);
            // Names containing characters such as '-' or '!' are refused, and a 21-letter name is
            // too long. ACE_PILOT shows that underscores are allowed.
            Run("set NameInput bad-name!", "call InputWindowController Enter");
            Assert.Equal("Name contains illegal characters.", Text("Warning"));
            Run("set NameInput abcdefghijklmnopqrstu", "call InputWindowController Enter");
            Assert.Equal("Name too long.", Text("Warning"));

            Run("set NameInput ACE_PILOT", "call InputWindowController Enter", "wait 0.2");
            Assert.False(Find("NameWindow").activeSelf);
            Assert.Equal("ACE_PILOT", PlayerPrefs.GetString("playername"));
            Assert.Equal("HOW GOOD ARE YOU, ACE_PILOT?", Text("NameGreeting"));
            // Each leaderboard text holds the top list, a blank line, then the player's own rank
            // marked [ME]. With one entry, both read rank 1.
            Assert.Equal("1. ACE_PILOT\n\n1. [ME]", Text("LeaderboardNames"));
            Assert.Equal("900\n\n900", Text("LeaderboardScores"));
            // ToggleScore switches both lists from scores to best times, here 12345 shown as
            // 02:03:45.
            Run("call LeaderboardsScreenScript ToggleScore", "wait 0.1");
            Assert.Equal("02:03:45\n\n02:03:45", Text("LeaderboardScores"));

            // The next start of the program, after a better game: the server's state comes back from its file.
            LootLockerServer.Load();
            // After raising the saved score to 950 and reloading, the name is already known, and
            // the same entry is updated instead of a second one being added.
            PlayerPrefs.SetInt("hiscorePLANE", 950);
            Engine.LoadScene(0);
            Run("call MenuManager enterEndless", "wait 0.1", "call Leaderboards SetActive true", "wait 0.2");
            Assert.Equal("1. ACE_PILOT\n\n1. [ME]", Text("LeaderboardNames"));
            Assert.Equal("950\n\n950", Text("LeaderboardScores"));
        }

        [Fact]
        public void M7_ARefusedCallShowsTheRedError()
        {
            // No name has been given, so the refresh call is refused and the error shows on a
            // translucent dark-red panel, compared here as a Color32 converted to Color.
            Load(0);
            Run("call Leaderboards SetActive true", "wait 0.1");
            Assert.StartsWith("There was an error in\nrefreshing the leaderboard.", Text("CornerText"));
            Assert.Equal((Color)new Color32(161, 0, 0, 94), Find("CornerPanel").GetComponent<Image>().color);
        }

        [Fact]
        public void M8_MusicPlayerPlaysShufflesAndOpensTheTrackPage()
        {
            Load(0);
            MusicPlayer player = Get<MusicPlayer>();
            // The title shows the name of the clip at nowPlaying.
            Track track = player.availableMusic[player.nowPlaying];
            Assert.Equal(track.audio.name, Text("MusicTitle"));
            Assert.True(player.AS.isPlaying);
            Run("wait 10");
            // Progress is elapsed time over clip length, so after 10 s the fill is 10 divided by
            // the length, within 0.02.
            Assert.Equal(10f / track.audio.length, player.progressImg.fillAmount, 0.02);
            // This wait takes total time to one second past the clip's end, and play has restarted
            // with the time under 1.5 s.
            Run($"wait {track.audio.length - 9}");
            Assert.InRange(player.AS.time, 0f, 1.5f);
            Assert.True(player.AS.isPlaying);
            // Shuffle prints a now-playing line, which Printed captures from the console.
            Assert.Contains("Now playing: ", Printed("call MusicPlayer Shuffle"));
            // visitSite prints a page built from the current track's URL field; with
            // doNotPlayMusic set, it prints one fixed page instead.
            Assert.Equal("OpenURL: https://whitebataudio.com/" + player.availableMusic[player.nowPlaying].URL + "/\n", Printed("call MusicPlayer visitSite"));
            player.doNotPlayMusic = true;
            Assert.Equal("OpenURL: https://whitebataudio.com/the-void-is-calling/\n", Printed("call MusicPlayer visitSite"));
        }

        [Fact]
        public void M9_CreditsScrollAndPanelsMoveWithTheWheel()
        {
            Load(0);
            // Auto-scrolling moves the bar 0.03 per second, so it reads 0.06 after 2 s. The
            // credits text rises by the bar value times 1500, 90 units here.
            Run("call CreditsScreen SetActive true", "wait 2");
            var bar = Find("CreditsScrollbar").GetComponent<Scrollbar>();
            var credits = (RectTransform)Find("CreditsText").transform;
            Assert.Equal(0.06f, bar.value, 2);
            Assert.Equal(bar.value * 1500, credits.anchoredPosition.y, 2.0);
            float before = bar.value;
            // One wheel step takes 0.02 off the bar and turns auto-scrolling off, so the following
            // second adds nothing and 0.06 becomes 0.04.
            Run("scroll 1", "wait 1");
            Assert.Equal(before - 0.02f, bar.value, 3);
            Assert.False(Get<CreditScrolling>().autoScroll);
            // Credit links open whatever URL they are given, printed as OpenURL.
            Assert.Equal("OpenURL: https://example.org\n", Printed("call CreditLinks visitSite https://example.org"));

            Run("call CreditsScreen SetActive false", "call HowToPlayScreen SetActive true", "call howtoplayscreen helpToggle true");
            var panel = (RectTransform)Find("HowToPlayInfo").transform;
            // In the how-to-play info, one step down moves the panel up 50 units, and two steps up
            // stop at 0 rather than going to -50.
            Run("scroll -1");
            Assert.Equal(50, panel.anchoredPosition.y);
            Run("scroll 1", "scroll 1");
            Assert.Equal(0, panel.anchoredPosition.y);
        }

        [Fact]
        public void M10_ArmouryDescribesLevelGoalsAndLoadsTheGame()
        {
            Load(0);
            // enterCampaign opens the armoury.
            Run("call MenuManager enterCampaign");
            Assert.True(Find("Armoury").activeSelf);
            // Hovering a level writes its goal, Level3 shows "?", and exiting clears the text.
            Run("call Level1 CursorInButton");
            Assert.Equal("get a score of 500 and survive a time of 01:00:00", Text("LevelInstructions"));
            Run("call Level1 exit", "call Level2 CursorInButton");
            Assert.Equal("neutralize 20 enemies within 02:00:00", Text("LevelInstructions"));
            Run("call Level2 exit", "call Level3 CursorInButton");
            Assert.Equal("?", Text("LevelInstructions"));
            Run("call Level3 exit");
            Assert.Equal("", Text("LevelInstructions"));
            // Loading the PLANE level from the armoury reaches scene 1 within 0.2 s.
            Run("call ArmouryScript endlessLevelLoader PLANE", "wait 0.2");
            Assert.Equal(1, Engine.ActiveScene);
        }

        [Fact]
        public void M11_IntroAndMenuLooks()
        {
            Load(0);
            Run("mouse 0 0");
            // With the mouse at the corner, the background is offset to (40, 40).
            Assert.Equal(new Vector2(40, 40), ((RectTransform)Find("Background").transform).anchoredPosition);
            // Reading .material gives the renderer its own material copy, so the grid's instance
            // is white while the shared material keeps a clear colour.
            Material grid = Find("Grid").GetComponent<MeshRenderer>().material;
            Assert.Equal(Color.white, grid.GetColor("_Color1"));
            Assert.Equal(Color.clear, Find("Grid").GetComponent<MeshRenderer>().sharedMaterial.GetColor("_Color1"));
            var plane = Get<menuPlaneControl>();
            Assert.Equal(70f, plane.initRotation, 2);
            // caberration is private, so reflection is used to check that it holds the chromatic
            // aberration override from the plane's post-process profile.
            var aberration = typeof(menuPlaneControl).GetField("caberration", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            plane.postprocess.profile.TryGet(out UnityEngine.Rendering.Universal.ChromaticAberration expected);
            Assert.Same(expected, aberration.GetValue(plane));
            Run("call HowToPlayScreen SetActive true");
            // The how-to-play screen opens on its menu with the info panel hidden.
            Assert.True(Find("HowToPlayMenu").activeSelf);
            Assert.False(Find("HowToPlayInfo").activeSelf);

            // The intro text is still empty at 1.5 s and has started by 2.5 s. The spinner turns
            // -90 degrees per second, -225 over those 2.5 s.
            float turned = Find("Spinner").transform.eulerAngles.z;
            Run("wait 1.5");
            Assert.Equal("", Text("IntroText"));
            Run("wait 1");
            Assert.StartsWith("a small", Text("IntroText"));
            Assert.Equal(-90 * 2.5f, Find("Spinner").transform.eulerAngles.z - turned, 1.0);
            Run("wait 2.5");
            // By 5 s the starting logos object has been destroyed.
            Assert.Null(Find("StartingLogos"));

            var blink = Get<blinkingScript>();
            // With the sprite half filled, the blinker stays off and white.
            blink.sprite.fillAmount = 0.5f;
            Run("wait 0.1");
            Assert.False(blink.isBlinking);
            Assert.Equal(Color.white, blink.sprite.color);
            // Jumping the music to 95% of its clip starts blinking, and sampling 30 frames 0.02 s
            // apart catches the clear phase.
            Get<MusicPlayer>().AS.time = Get<MusicPlayer>().AS.clip.length * 0.95f;
            var seen = new System.Collections.Generic.HashSet<Color>();
            for (int i = 0; i < 30; i++) { Run("wait 0.02"); seen.Add(blink.sprite.color); }
            Assert.True(blink.isBlinking);
            Assert.Contains(Color.clear, seen);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void MenuRunsAMinuteWithoutErrors()
        {
            Load(0);
            // A minute on the endless screen must log no engine errors.
            Run("call MenuManager enterEndless", "wait 60");
            Assert.Empty(Engine.Errors);
        }
    }
}

/*
 * Builds the main menu scene entirely in code: a camera, one canvas holding every screen, the
 * leaderboard, loading, music, credits and help parts, and the post-processing look. Each script
 * is handed the objects it needs through its fields. Build creates objects in the order their
 * references are needed: the loading screen exists before the armoury and endless screens that
 * point at it, and the leaderboard controller and its button exist before the endless screen takes
 * them. The loading screen is scripted last so it can list every screen to hide.
 * BuildLoadingScreen is public because StoryScene reuses it with the same Tips. The Engine holds
 * all Awake, OnEnable and Start calls until the scene's builder returns, so fields assigned after
 * a component's Add, as on the leaderboard controller and the menu's cover, are in place before
 * those scripts first run.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>Scene 0, the main menu, as a designer wires it in the editor.</summary>
    public static class MenuScene
    {
        /// <summary>
        /// Loading-screen tips shared with StoryScene. Each string becomes one entry of
        /// loadingScreenController.tips, so a line added here shows up in both scenes' loading
        /// screens.
        /// </summary>
        public static readonly string[] Tips =
        {
            "Shoot a beacon until it is full to clear the enemies around it.",
            "Heat builds with every shot. Let it cool before it locks your guns.",
            "Orbs buy upgrades at the stations.",
        };

        public static void Build()
        {
            GameObject cam = Obj("Main Camera");
            // The camera's AudioSource. The same camera object is later given to the leaderboard
            // controller as cam.
            cam.Add<AudioSource>();
            Transform canvas = UI("Canvas", null).transform;

            GameObject background = UI("Background", canvas);
            ((RectTransform)background.transform).anchoredPosition = new Vector2(0, 0);
            background.Add<cursorUIScroll>();

            // Overlay: tooltip at the mouse and the corner notices.
            GameObject overlay = UI("Overlay", canvas);
            Image tooltip = Image("Tooltip", overlay.transform, Color.clear);
            TextMeshProUGUI tooltipText = Tmp("TooltipText", tooltip.transform);
            Image cornerPanel = Image("CornerPanel", overlay.transform, Color.clear);
            TextMeshProUGUI cornerText = Tmp("CornerText", cornerPanel.transform);
            // MenuOverlay gets the tooltip image and its text plus the corner panel and its text.
            // This same instance is later given to the endless screen and the leaderboard
            // controller as MO.
            MenuOverlay mo = overlay.Add<MenuOverlay>(o =>
            {
                o.text = tooltip;
                o.mousetext = tooltipText;
                o.tooltipColor = Rgb(20, 20, 20, 230);
                o.cornertext = cornerText;
                o.cornerColor = cornerPanel;
                o.menuMusic = Clip("menu theme", 120);
            });

            // Main menu screen.
            GameObject main = UI("MainMenu", canvas);
            MenuButton("PlayButton", main.transform, "PLAY");
            MenuButton("StatsButton", main.transform, "STATS");
            MenuButton("CreditsButton", main.transform, "CREDITS");
            MenuButton("HowToPlayButton", main.transform, "HOW TO PLAY");
            MenuButton("QuitButton", main.transform, "QUIT");
            TextMeshProUGUI welcome = Tmp("WelcomeText", main.transform);
            TextMeshProUGUI hiscore = Tmp("HiScore", main.transform);
            TextMeshProUGUI besttime = Tmp("BestTime", main.transform);
            // Parent of the five lifetime totals below. MenuManager receives both this container,
            // as moreStats, and each of the five Texts.
            GameObject moreStats = UI("MoreStats", main.transform, false);
            Text bullets = Text("TotalBulletsFired", moreStats.transform);
            Text kills = Text("TotalEnemiesKilled", moreStats.transform);
            Text timePlayed = Text("TotalTimePlayed", moreStats.transform);
            Text scoreGained = Text("TotalScoreGained", moreStats.transform);
            Text games = Text("TotalGamesPlayed", moreStats.transform);

            // Mode select, campaign armoury, endless screen and the terminal beside it.
            GameObject modeSelect = UI("ModeSelect", canvas, false);
            MenuButton("CampaignButton", modeSelect.transform, "CAMPAIGN");
            MenuButton("EndlessButton", modeSelect.transform, "ENDLESS");

            // Created before the armoury, the endless screen and the loading controller, because
            // each of them is given this same object. Its own bar, tip and controller are added
            // only at the end, by BuildLoadingScreen.
            GameObject loading = UI("LoadingScreen", canvas, false);
            GameObject armoury = BuildArmoury(canvas, loading);
            GameObject endless = UI("EndlessScreen", canvas, false);
            GameObject terminal = UI("Terminal", canvas, false);
            GameObject leaderboards = UI("Leaderboards", canvas, false);

            // Sits outside the canvas. The endless screen receives it right away, but its UI
            // fields are filled in BuildLeaderboards once the leaderboard screen exists.
            GameObject leaderboardObj = Obj("LeaderboardController");
            LeaderboardController lc = leaderboardObj.Add<LeaderboardController>();

            GameObject endlessPanel = UI("EndlessPanel", endless.transform);
            TextMeshProUGUI demoHiscore = Tmp("DemoHiscore", endlessPanel.transform);
            TextMeshProUGUI demoBesttime = Tmp("DemoBesttime", endlessPanel.transform);
            // This button lives on the endless panel but is also wired into the leaderboard
            // controller in BuildLeaderboards.
            Button leaderboardsButton = Button("LeaderboardsButton", endlessPanel.transform, "LEADERBOARDS");
            Button("PlayEndless", endlessPanel.transform, "PLAY");
            Button("HelpButton", endlessPanel.transform, "HELP");
            GameObject levels = UI("Levels", endlessPanel.transform);
            // One button per level name, with the name as the object name and in capitals as the
            // label; for example, "t-shape" gets the label T-SHAPE.
            foreach (string level in new[] { "plane", "t-shape", "bagel", "diagonals", "mega" }) Button(level, levels.transform, level.ToUpper());
            // e2Threshold to e5Threshold rise by 1000 each, from 1000 to 4000. That gives four
            // thresholds beside the five level buttons made above.
            levels.Add<EndlessLevelsScript>(e => { e.e2Threshold = 1000; e.e3Threshold = 2000; e.e4Threshold = 3000; e.e5Threshold = 4000; });
            GameObject help1 = UI("HelpImage1", endless.transform, false);
            Text("HelpText1", help1.transform, "Move with W A S D and aim with the mouse. Left click fires, right click fires a missile.");
            GameObject help2 = UI("HelpImage2", endless.transform, false);
            Text("HelpText2", help2.transform, "Space starts bullet time and uses stations and teleporters. Escape pauses.");
            // The endless screen gets the loading screen, the terminal and both help images. Its
            // worldType PLANE matches the suffix of the hiscorePLANE and besttimePLANE keys given
            // to MenuManager below.
            endless.Add<EndlessScreenScript>(e =>
            {
                e.demohiscore = demoHiscore;
                e.demobesttime = demoBesttime;
                e.worldType = "PLANE";
                e.LC = lc;
                e.leaderboardsButton = leaderboardsButton;
                e.MO = mo;
                e.terminal = terminal;
                e.thingsToHide = new[] { endlessPanel };
                e.helpImages = new[] { help1, help2 };
                e.loadings = loading;
            });

            TMP_InputField terminalInput = UI("TerminalInput", terminal.transform).Add<TMP_InputField>();
            TextMeshProUGUI terminalOutput = Tmp("TerminalOutput", terminal.transform);
            terminal.Add<terminalScript>(t =>
            {
                t.armoury = endless;
                t.terminal = terminal;
                t.terminalInput = terminalInput;
                t.terminalOutput = terminalOutput;
            });

            // Must come after the endless panel is built, because it wires leaderboardsButton,
            // created there, into the controller.
            BuildLeaderboards(leaderboards, lc, mo, leaderboardsButton, cam);

            MenuManager menu = Obj("MenuManager").Add<MenuManager>(m =>
            {
                m.versionNumber = "1.0";
                m.hiscoretext = hiscore;
                m.besttimetext = besttime;
                m.totalbulletsfired = bullets;
                m.totalenemieskilled = kills;
                m.totaltimeplayed = timePlayed;
                m.totalscoregained = scoreGained;
                m.totalgamesplayed = games;
                m.moreStats = moreStats;
                m.mainmenuScreen = main;
                m.modeselectScreen = modeSelect;
                m.armouryScreen = armoury;
                m.endlessScreen = endless;
                m.welcomeText = welcome;
                // The first five keys match the five stat Texts above by name. The last two carry
                // the same PLANE suffix that the endless screen uses as its worldType.
                m.keysToDelete = new[] { "totalbulletsfired", "totalenemieskilled", "totaltimeplayed", "totalscoregained", "totalgamesplayed", "hiscorePLANE", "besttimePLANE" };
            });
            // Set after Add rather than inside the lambda. It still reaches MenuManager before its
            // first lifecycle call, because none runs until the builder returns.
            menu.cover = Image("Cover", canvas, Color.black);

            // Every screen the loading screen should hide goes in as toHide: main, mode select,
            // armoury and endless, in that order. That is why this call comes after all four
            // exist.
            BuildLoadingScreen(loading, Tips, main, modeSelect, armoury, endless);
            BuildMusicPlayer(canvas);
            BuildCreditsAndHelp(canvas);

            GameObject intro = UI("StartingLogos", canvas);
            TextMeshProUGUI introText = Tmp("IntroText", intro.transform);
            intro.Add<StartingLogosScript>(s => { s.text = "a small top-down arena shooter"; s.TMPText = introText; s.typeDelay = 0.05f; });

            // The menu's looks.
            GameObject post = Obj("PostProcess");
            // The profile is made in code rather than loaded, with chromatic aberration at 0.3 and
            // bloom at 5. The Volume that carries it is handed to menuPlaneControl as postprocess.
            var profile = new VolumeProfile { name = "menu profile" };
            profile.Add<ChromaticAberration>().intensity.value = 0.3f;
            profile.Add<Bloom>().intensity.value = 5f;
            post.Add<Volume>(v => v.profile = profile);
            GameObject planeMesh = Obj("MenuPlaneMesh");
            // Tilted 70 degrees about the x axis. menuPlaneControl gets this object as menuplane_
            // and a separate new material as menuplane.
            planeMesh.transform.rotation = Quaternion.Euler(70, 0, 0);
            Obj("MenuPlane").Add<menuPlaneControl>(p =>
            {
                p.priCol = Rgb(255, 0, 152);
                p.secCol = Rgb(0, 255, 253);
                p.menuplane_ = planeMesh;
                p.menuplane = new Material("menuplane");
                p.postprocess = post.GetComponent<Volume>();
            });
            GameObject grid = Obj("Grid");
            grid.Add<MeshRenderer>(r => r.sharedMaterial = new Material("grid"));
            grid.Add<GridColor>(g =>
            {
                g.red = Color.red; g.orange = Rgb(255, 165, 0); g.green = Color.green; g.blue = Color.blue;
                g.purple = Rgb(128, 0, 255); g.cyan = Color.cyan; g.pink = Rgb(255, 0, 152); g.white = Color.white;
            });
            UI("Spinner", canvas).Add<spinner>(s => { s.rotation = new Vector3(0, 0, 1); s.rotationSpeed = -90; });
        }

        /// <summary>
        /// A plain Button with autoBlackedButtonText added, using black as the highlighted text
        /// colour. Only the main-menu and mode-select buttons are built this way.
        /// </summary>
        static Button MenuButton(string name, Transform parent, string label)
        {
            Button b = Button(name, parent, label);
            b.gameObject.Add<autoBlackedButtonText>(a => a.highlightedTextColor = Color.black);
            return b;
        }

        static GameObject BuildArmoury(Transform canvas, GameObject loading)
        {
            // The LevelList is a scene object outside the canvas. The length of its
            // levelListArray, three here, sets how many LEVEL buttons the loop below makes.
            var list = Obj("LevelList", null, 0, 0, "levellist").Add<LevelList>(l =>
            {
                l.chapterNames = new[] { "INITIALIZATION" };
                l.levelListArray = new[]
                {
                    new LevelData { goal1 = "score", value1 = 500, goal2 = "time", value2 = 6000 },
                    new LevelData { goal1 = "enemy", value1 = 20, goal2 = "timeattack", value2 = 12000 },
                    new LevelData { goal1 = "beacon", value1 = 2, goal2 = "score", value2 = 1500 },
                };
            });
            GameObject armoury = UI("Armoury", canvas, false);
            armoury.Add<ArmouryScript>(a => a.LoadingScreen = loading);
            Text instructions = Text("LevelInstructions", armoury.transform);
            Text objectives = Text("Objectives", armoury.transform);
            for (int i = 0; i < list.levelListArray.Length; i++)
            {
                // Copied so each lambda captures its own value. A for loop's i is one variable
                // shared by all iterations, so a lambda that ran after the loop would see its
                // final value, 3.
                int index = i;
                // With three levels this yields Level1 to Level3, labelled LEVEL 1 to LEVEL 3. The
                // check i < 2 makes only the first two interactable.
                Button b = Button("Level" + (i + 1), armoury.transform, "LEVEL " + (i + 1), interactable: i < 2);
                b.gameObject.Add<LevelButtonScript>(l => { l.i = index; l.levelInstructions = instructions; l.objectives = objectives; });
            }
            Button("EndlessLevelButton", armoury.transform, "ENDLESS");
            return armoury;
        }

        static void BuildLeaderboards(GameObject screen, LeaderboardController lc, MenuOverlay mo, Button leaderboardsButton, GameObject cam)
        {
            Text greeting = Text("NameGreeting", screen.transform);
            GameObject list = UI("LeaderboardList", screen.transform);
            Text names = Text("LeaderboardNames", list.transform);
            Text scores = Text("LeaderboardScores", list.transform);
            // Refresh and the score/time toggle are the two buttons later handed to the controller
            // as buttonsToEnable.
            Button refresh = Button("RefreshButton", screen.transform, "REFRESH", false);
            Button toggle = Button("ToggleScoreButton", screen.transform, "SCORE / TIME", false);
            Button changeName = Button("ChangeNameButton", screen.transform, "CHANGE NAME");
            Button close = Button("CloseLeaderboards", screen.transform, "BACK");

            // The name-entry window. Its controller lists the toggle, change-name and back buttons
            // in buttonsToCloseWhileOpen and the leaderboard list in objectsToCloseWhileOpen.
            GameObject window = UI("NameWindow", screen.transform, false);
            TextMeshProUGUI title = Tmp("NameTitle", window.transform);
            TextMeshProUGUI subtitle = Tmp("NameSubtitle", window.transform);
            TMP_InputField input = UI("NameInput", window.transform).Add<TMP_InputField>();
            TextMeshProUGUI placeholder = Tmp("NamePlaceholder", window.transform);
            TextMeshProUGUI warning = Tmp("Warning", window.transform);
            Button closeWindow = Button("CloseNameWindow", window.transform, "X");
            Button("EnterNameButton", window.transform, "ENTER");
            window.Add<InputWindowController>(w =>
            {
                w.LC = lc;
                w.Title = title;
                w.Subtitle = subtitle;
                w.InputField = input;
                w.InputPlaceholder = placeholder;
                w.Warning = warning;
                w.closeButton = closeWindow;
                w.buttonsToCloseWhileOpen = new[] { toggle, changeName, close };
                w.objectsToCloseWhileOpen = new[] { list };
            });
            // Leaderboard on this script is the names Text, the same object the controller
            // receives as LeaderboardNames.
            LeaderboardsScreenScript lbss = screen.Add<LeaderboardsScreenScript>(s =>
            {
                s.nameGreeting = greeting;
                s.nameInputWindow = window;
                s.LC = lc;
                s.Leaderboard = names;
            });

            // The controller was added in Build with no setup. All its fields are assigned here
            // because its screen, buttons and camera are only now all at hand.
            lc.leaderboardsButton = leaderboardsButton;
            lc.LeaderboardNames = names;
            lc.LeaderboardScores = scores;
            lc.LBSS = lbss;
            lc.MO = mo;
            lc.buttonsToEnable = new[] { refresh, toggle };
            lc.scoreboardID = 1;
            lc.timeboardID = 2;
            lc.cam = cam;
            lc.clicksounds = new[] { Clip("click 1", 0.1f), Clip("click 2", 0.1f) };
        }

        /// <summary>
        /// Shared by both scenes. It puts a bar starting empty, a tip line and a fixed LOADING
        /// title under the given object, then adds the controller with the tips and the objects to
        /// hide. Because of params, StoryScene can pass one object and the menu four.
        /// </summary>
        public static void BuildLoadingScreen(GameObject loading, string[] tips, params GameObject[] toHide)
        {
            Image bar = Image("LoadingBar", loading.transform);
            bar.fillAmount = 0;
            TextMeshProUGUI tip = Tmp("TipText", loading.transform);
            Text("LoadingTitle", loading.transform, "LOADING");
            loading.Add<loadingScreenController>(l => { l.tips = tips; l.loadingBar = bar; l.tiptext = tip; l.objectsToHide = toHide; });
        }

        static void BuildMusicPlayer(Transform canvas)
        {
            GameObject player = UI("MusicPlayer", canvas);
            TextMeshProUGUI title = Tmp("MusicTitle", player.transform);
            Image progress = Image("MusicProgress", player.transform);
            // blinkingScript gets the same progress Image as its sprite, switching between white
            // and clear with a threshold of 0.8.
            progress.gameObject.Add<blinkingScript>(b => { b.sprite = progress; b.norm = Color.white; b.trans = Color.clear; b.blinkingThreshold = 0.8f; });
            AudioSource source = player.Add<AudioSource>();
            // The AudioSource added on the same object is handed over as AS. It comes with three
            // tracks, each a slug and a clip, and a separate defaultSong.
            player.Add<MusicPlayer>(m =>
            {
                m.AS = source;
                m.allMusic = new[]
                {
                    new Track { URL = "neon-skyline", audio = Clip("Neon Skyline", 30) },
                    new Track { URL = "night-drive", audio = Clip("Night Drive", 40) },
                    new Track { URL = "grid-runner", audio = Clip("Grid Runner", 50) },
                };
                m.musicTitle = title;
                m.progressImg = progress;
                m.defaultSong = Clip("The Void Is Calling", 60);
            });
        }

        static void BuildCreditsAndHelp(Transform canvas)
        {
            GameObject credits = UI("CreditsScreen", canvas, false);
            Text creditsText = Text("CreditsText", credits.transform, "CREDITS\nGame: the arena shooter team\nMusic: White Bat Audio");
            Scrollbar scrollbar = UI("CreditsScrollbar", credits.transform).Add<Scrollbar>();
            credits.Add<CreditScrolling>(c => { c.autoScroll = true; c.bottomYPos = 1500; c.credits = creditsText.gameObject; c.scrollbar = scrollbar; });
            UI("CreditLinks", credits.transform).Add<CreditLinks>();

            GameObject howTo = UI("HowToPlayScreen", canvas, false);
            GameObject howToMenu = UI("HowToPlayMenu", howTo.transform);
            Text("HowToPlayTitle", howToMenu.transform, "HOW TO PLAY");
            GameObject info = UI("HowToPlayInfo", howTo.transform, false);
            Text("HowToPlayText", info.transform, "Survive the waves. Shoot enemies for score and orbs, spend orbs at the stations.");
            info.Add<mouseScrollable>(m => { m.lowerLimit = 300; m.scrollDistance = 50; });
            // howtoplayscreen gets the menu as its object to close and the info panel as helpInfo.
            // The info panel carries its own mouseScrollable, with lowerLimit 300 and
            // scrollDistance 50.
            howTo.Add<howtoplayscreen>(h => { h.objectsToClose = new[] { howToMenu }; h.helpInfo = info; });
        }
    }
}

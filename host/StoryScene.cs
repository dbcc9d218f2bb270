/*
 * Builds the story scene: one text display on a canvas, a loading screen that hides that display,
 * and a TypingTextEffect given two chapters of dialogue, each line with its own colour and
 * alignment.
 */
using TMPro;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>Scene 2, the story: the chapter's lines typed out, then the loading screen.</summary>
    public static class StoryScene
    {
        public static void Build()
        {
            Transform canvas = UI("Canvas", null).transform;
            TextMeshProUGUI display = Tmp("StoryText", canvas);
            GameObject loading = UI("LoadingScreen", canvas, false);
            // Must run before the Add below. The effect fetches the loadingScreenController that
            // this call adds to loading, and GetComponent would find nothing earlier.
            MenuScene.BuildLoadingScreen(loading, MenuScene.Tips, display.gameObject);
            Obj("Story").Add<TypingTextEffect>(t =>
            {
                t.textdisplay = display;
                t.LSC = loading.GetComponent<loadingScreenController>();
                t.Chapter = new[]
                {
                    new Script
                    {
                        chapterName = "INITIALIZATION",
                        dialogue = new[]
                        {
                            new Dialogue { text = "Wake up, pilot.", color = Color.white, alignment = TextAlignmentOptions.Center },
                            new Dialogue { text = "The grid is under attack: hold it, as long as you can.", color = Color.cyan, alignment = TextAlignmentOptions.Left },
                            new Dialogue { text = "Good luck!", color = Rgb(255, 0, 152), alignment = TextAlignmentOptions.Right },
                        },
                    },
                    new Script
                    {
                        chapterName = "ESCALATION",
                        dialogue = new[] { new Dialogue { text = "They are coming back, stronger.", color = Color.white, alignment = TextAlignmentOptions.Center } },
                    },
                };
            });
        }
    }
}

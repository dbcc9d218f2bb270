/*
 * Tests the story scene's typed text. Lines appear a few characters per frame, each StartTyping
 * call advances to the next line, and after the last line a loading screen opens the menu, or the
 * game scene when GLOBALSCRIPT.levelsAvailable is higher.
 */
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>Scene 2, the story: job S1.</summary>
    public class StoryTests
    {
        [Fact]
        public void S1_LinesAreTypedThenTheMenuLoads()
        {
            // levelsAvailable is static and Load does not reset it, so each test sets it first.
            GLOBALSCRIPT.levelsAvailable = 0;
            Load(2);
            TMP_Text story = Find("StoryText").GetComponent<TMP_Text>();
            // Waits up to 60 frames for the text to appear, then counts the frames it stays
            // unchanged, capped at 60.
            int FramesShowing(string text)
            {
                for (int i = 0; i < 60 && story.text != text; i++) Host.Commands.Frames(1);
                int frames = 0;
                for (; frames < 60 && story.text == text; frames++) Host.Commands.Frames(1);
                return frames;
            }
            Assert.Equal(1, FramesShowing("Wake"));
            // "Wake" lasts one frame, while "Wake up," holds for six frames after the comma.
            Assert.Equal(6, FramesShowing("Wake up,"));
            Run("wait 1");
            Assert.Equal("Wake up, pilot.", story.text);
            Assert.Equal(TextAlignmentOptions.Center, story.alignment);

            // The second line is cyan and left-aligned, unlike the centred first one.
            Run("call TypingTextEffect StartTyping true", "wait 2");
            Assert.Equal("The grid is under attack: hold it, as long as you can.", story.text);
            Assert.Equal(Color.cyan, story.color);
            Assert.Equal(TextAlignmentOptions.Left, story.alignment);
            // Two more calls finish the lines and show the loading screen, which reaches the menu
            // within 0.2 s.
            Run("call TypingTextEffect StartTyping true", "call TypingTextEffect StartTyping true");
            Assert.True(Find("LoadingScreen").activeSelf);
            Run("wait 0.2");
            Assert.Equal(0, Engine.ActiveScene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void S1_ALaterChapterLoadsTheGame()
        {
            GLOBALSCRIPT.levelsAvailable = 6;
            Load(2);
            Run("wait 1", "call TypingTextEffect StartTyping true", "wait 0.2");
            // Set back to 0 so later tests start from the menu branch.
            GLOBALSCRIPT.levelsAvailable = 0;
            Assert.Equal(1, Engine.ActiveScene);
        }

        [Fact]
        public void StoryRunsAMinuteWithoutErrors()
        {
            Load(2);
            Run("wait 60");
            Assert.Empty(Engine.Errors);
        }
    }
}

/*
 * Drives the level instructions through the host and checks which steps show, what advances them
 * and which instruction events are logged, both on desktop and on a touch platform.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InstructionTests
{
    /// <summary>
    /// Names of the active Step objects, used to check that exactly one step shows at a time.
    /// </summary>
    private static string[] ShownSteps()
    {
        return EngineHost.Objects.Where(o => o.name.StartsWith("Step") && o.activeInHierarchy).Select(o => o.name).ToArray();
    }

    /// <summary>
    /// Expected events for one pass through n steps: a show event carrying its step number and a
    /// dismiss event for each step, then the repeat prompt and its answer; Pass(4, "yes") gives ten
    /// entries.
    /// </summary>
    private static IEnumerable<string> Pass(int steps, string answer)
    {
        return Enumerable.Range(1, steps).SelectMany(i => new[] { "show_instruction focus_group " + i, "dismiss_instruction focus_group" })
            .Append("show_repeat_instructions focus_group").Append("repeat_instructions_" + answer + " focus_group");
    }

    [Fact]
    public void StepsAdvanceByTapOrTheAwaitedKeyAndYesRepeatsThem()
    {
        using var game = new TestGame();
        game.PlayToFirstLevel();
        TestGame.WaitFor(() => TestGame.Shown("Step1"));
        Assert.Equal("DesktopInstructions", TestGame.Find("Step1").transform.parent.name);
        foreach (string answer in new[] { "RepeatYes", "RepeatNo" })
        {
            for (int step = 1; step <= 3; step++)
            {
                Assert.Equal(new[] { "Step" + step }, ShownSteps());
                EngineHost.Tap();
            }
            // On desktop the fourth step ignores both the tap and Return, and animates the
            // SpaceKey image between its two sprites until Space is pressed.
            Assert.Equal(new[] { "Step4" }, ShownSteps());
            EngineHost.Tap();
            EngineHost.PressKey(KeyCode.Return);
            var sprites = new HashSet<string>();
            for (int frame = 0; frame < 50; frame++)
            {
                EngineHost.Step();
                sprites.Add(TestGame.Find("SpaceKey").GetComponent<Image>().sprite.name);
            }
            Assert.Equal(new[] { "Step4" }, ShownSteps());
            Assert.Equal(new[] { "KeyDown", "KeyUp" }, sprites.Order());
            EngineHost.PressKey(KeyCode.Space);
            TestGame.WaitFor(() => EngineHost.FindButton(answer) != null);
            Assert.Empty(ShownSteps());
            // RepeatYes replays all four steps, so the loop's second pass sees Step1 again;
            // RepeatNo lets the level start.
            TestGame.Click(answer);
        }
        TestGame.AnswerAll("Happy");
        Assert.Equal(Pass(4, "yes").Concat(Pass(4, "no")), LevelTests.Events(game).Where(e => e.Contains("instruction")));
    }

    [Fact]
    public void OtherPlatformsTapThroughTheirOwnStepsAndNoGoesOn()
    {
        using var game = new TestGame(platform: RuntimePlatform.Android);
        game.PlayToFirstLevel();
        TestGame.WaitFor(() => TestGame.Shown("Step1"));
        // Android uses the Instructions set, which has three steps instead of four.
        Assert.Equal("Instructions", TestGame.Find("Step1").transform.parent.name);
        TestGame.SkipInstructions();
        TestGame.AnswerAll("Happy");
        Assert.Equal(Pass(3, "no"), LevelTests.Events(game).Where(e => e.Contains("instruction")));
    }
}

/*
 * Builds small scenes directly in the host to test two components. A KeyboardKey mirrors a real
 * key, or a timed demo, by swapping its sprite and moving its label. The ticket-level animations
 * show and hide the symbols, the errors and the correct or incorrect marks for the top and bottom
 * positions. Coroutines run either on the host's clock or are drained at once by Run.
 */
using System.Collections;
using GameCommon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KeyboardAndTicketTests
{
    [Fact]
    public void KeyboardKeyFollowsTheRealKeyAndItsDemo()
    {
        var normal = new Sprite();
        var pressed = new Sprite();
        KeyboardKey key = null;
        Transform label = null;
        EngineHost.RegisterScene("KeyTest", () =>
        {
            var keyObject = new GameObject("Key", typeof(Image));
            key = keyObject.AddComponent<KeyboardKey>();
            key.key = KeyCode.Space;
            key.normalSprite = normal;
            key.pressedSprite = pressed;
            label = new GameObject("Label", typeof(Text)).transform;
            label.SetParent(keyObject.transform);
            label.localPosition = new Vector3(3, 50, 0);
        });
        EngineHost.LoadScene("KeyTest");
        Image image = key.GetComponent<Image>();

        // Pressing the key swaps in the pressed sprite and drops the child label from y 50 to 30;
        // releasing undoes both.
        EngineHost.KeyDown(KeyCode.Space);
        Assert.Same(pressed, image.sprite);
        Assert.Equal(30f, label.localPosition.y);
        EngineHost.KeyUp(KeyCode.Space);
        Assert.Same(normal, image.sprite);
        Assert.Equal(50f, label.localPosition.y);

        // While the key is disabled, a press changes nothing.
        key.Disabled = true;
        EngineHost.KeyDown(KeyCode.Space);
        Assert.Same(normal, image.sprite);
        key.Disabled = false;
        EngineHost.KeyUp(KeyCode.Space);

        // With 0.5 the key stays normal at first, shows pressed at 0.5 s and is normal again at 1
        // s.
        key.StartCoroutine(key.StartDemo(0.5f));
        Assert.Same(normal, image.sprite);
        EngineHost.Wait(0.5f);
        Assert.Same(pressed, image.sprite);
        Assert.Equal(30f, label.localPosition.y);
        EngineHost.Wait(0.5f);
        Assert.Same(normal, image.sprite);
        EngineHost.Wait(0.5f);
        // StopDemo restores the normal sprite and the label position, and nothing changes
        // afterwards, so the demo no longer runs.
        key.StopDemo();
        Assert.Same(normal, image.sprite);
        Assert.Equal(50f, label.localPosition.y);
        EngineHost.Wait(1f);
        Assert.Same(normal, image.sprite);

        // With 0 the key reads pressed at the 1 s mark, and StopDemo resets it from that pressed
        // state.
        key.StartCoroutine(key.StartDemo(0f));
        EngineHost.Wait(1f);
        Assert.Same(pressed, image.sprite);
        key.StopDemo();
        Assert.Same(normal, image.sprite);
    }

    [Fact]
    public void TicketFeedbackShowsAndHidesEachPositionsObjects()
    {
        SCTicketMasterLevelAnimations animations = null;
        EngineHost.RegisterScene("TicketTest", () =>
        {
            animations = new GameObject("Ticket").AddComponent<SCTicketMasterLevelAnimations>();
            // Each object starts inactive at its slot: y 100 for the top objects, -100 for the
            // bottom ones and 0 for the shared correct and incorrect marks.
            animations.topSymbol = Hidden("TopSymbol", 0, 100);
            animations.bottomSymbol = Hidden("BottomSymbol", 0, -100);
            animations.topError = Hidden("TopError", 0, 100);
            animations.bottomError = Hidden("BottomError", 0, -100);
            animations.correct = Hidden("Correct", 0, 0);
            animations.incorrect = Hidden("Incorrect", 0, 0);
            foreach (GameObject error in new[] { animations.topError, animations.bottomError })
            {
                var text = new GameObject("Text", typeof(Text), typeof(TextWrapper));
                text.transform.SetParent(error.transform);
            }
        });
        EngineHost.LoadScene("TicketTest");
        const TicketMasterTrial.Position TOP = TicketMasterTrial.Position.TOP;
        const TicketMasterTrial.Position BOTTOM = TicketMasterTrial.Position.BOTTOM;

        Run(animations.ShowSymbol(TOP));
        Run(animations.ShowSymbol(BOTTOM));
        Assert.True(animations.topSymbol.activeSelf && animations.bottomSymbol.activeSelf);

        // An error replaces only the symbol at its own position and writes the message into that
        // error's TextWrapper; the other error's text stays empty.
        Run(animations.ShowError("Wrong date", BOTTOM));
        Assert.False(animations.bottomSymbol.activeSelf);
        Assert.True(animations.bottomError.activeSelf);
        Assert.Equal("Wrong date", animations.bottomError.GetComponentInChildren<TextWrapper>().text);
        Assert.Equal("", animations.topError.GetComponentInChildren<TextWrapper>().text);
        Assert.True(animations.topSymbol.activeSelf);

        // The shared correct and incorrect marks move to the y of the given position.
        Run(animations.ShowCorrect(TOP));
        Assert.True(animations.correct.activeSelf);
        Assert.Equal(100f, animations.correct.transform.position.y);
        Run(animations.ShowIncorrect(BOTTOM));
        Assert.True(animations.incorrect.activeSelf);
        Assert.Equal(-100f, animations.incorrect.transform.position.y);

        // Hiding the bottom symbol also clears its error and both marks, but the top symbol stays
        // visible.
        Run(animations.HideSymbol(BOTTOM));
        Assert.False(animations.bottomError.activeSelf);
        Assert.False(animations.correct.activeSelf || animations.incorrect.activeSelf);
        Assert.True(animations.topSymbol.activeSelf);
        Run(animations.HideSymbol(TOP));
        Assert.False(animations.topSymbol.activeSelf);
    }

    private static GameObject Hidden(string name, float x, float y)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// Drains a coroutine at once and ignores whatever it yields, so any waits inside it are
    /// skipped.
    /// </summary>
    private static void Run(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
        }
    }
}

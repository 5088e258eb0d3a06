using UnityEngine;

/// <summary>
/// Formats each instruction with the company name and emphasis colour. A step that holds a
/// KeyboardKey demonstrates the key and waits for it instead of a tap.
/// </summary>
public class SCInstructionActions : InstructionActions
{
    private KeyboardKey demoKey;

    public override void Setup()
    {
    }

    public override void DoInstruction(int x, InstructionBox instructionBox)
    {
        StopKeyDemo();
        InstructionController controller = GetComponent<InstructionController>();
        controller.AllowScreenTap = true;
        if (instructionBox == null)
        {
            return;
        }

        instructionBox.FormatText(companyName, companyNameShort, emphasisColour);
        demoKey = instructionBox.GetComponentInChildren<KeyboardKey>();
        if (demoKey != null)
        {
            controller.AllowScreenTap = false;
            StartCoroutine(demoKey.StartDemo());
            StartCoroutine(WaitForKeyboardKey(demoKey.key));
        }
    }

    public override void CleanUp()
    {
        StopKeyDemo();
    }

    private void StopKeyDemo()
    {
        if (demoKey != null)
        {
            demoKey.StopDemo();
            demoKey = null;
        }
    }
}

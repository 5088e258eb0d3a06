using System.Collections;
using UnityEngine;

/// <summary>
/// Base for per-level instruction behaviour; InstructionController calls Setup, then DoInstruction
/// per step, then CleanUp.
/// </summary>
public abstract class InstructionActions : MonoBehaviour {

	protected string companyName;
	protected string companyNameShort;
	protected string emphasisColour;

	public abstract void Setup();
	// x should be 1 for the first instruction, and go up from there
	public abstract void DoInstruction(int x, InstructionBox instructionBox);
	public abstract void CleanUp();

	public void Awake()
	{
		companyName = "DorbeNor";
		companyNameShort = "DorbeNor";
		emphasisColour = GameCommon.ColourUtils.ColourToHex(GlobalConsts.TEXT_EMPHASIS_COLOUR);
	}

	// a coroutine which can be yielded to wait for a certain keyboard key to be pressed
	protected IEnumerator WaitForKeyboardKey(KeyCode key)
	{
		// Polled each frame, as the key-down flag lasts one frame; needs an InstructionController on
		// the same object to release the wait.
		while (!Input.GetKeyDown(key))
		{
			yield return null;
		}

		GetComponent<InstructionController> ().ContinueInstructions = true;
	}
}

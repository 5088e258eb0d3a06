/*
 * Shows the child objects of this object one at a time as instruction pages, each logged when
 * shown and when dismissed. A page ends when continueInstructions turns true, either from a mouse
 * tap caught in Update or from an InstructionActions component on the same object. After CleanUp,
 * it can offer a repeat dialog and, on yes, run itself again.
 */
using System.Collections;
using UnityEngine;
using GameCommon;
using GameCommon.Dialogs;

public class InstructionController : MonoBehaviour
{
	public YesNoDialog repeatDialog;

	private InstructionActions instructionActions;

	private bool allowScreenTap = false;
	private bool continueInstructions = false;
	private bool? repeatInstructions = null;
	private GameMetricsApi.IAPI api;

	private int? _maxNum = null;
	public int? MaxNum
	{
		get
		{
			return _maxNum;
		}
		set
		{
			// Only a non-null value no larger than the child count is accepted; anything else,
			// null included, throws IndexOutOfRangeException.
			if (value != null && value <= transform.childCount)
			{
				_maxNum = value;
			}
			else
			{
				throw new System.IndexOutOfRangeException();
			}
		}
	}

	public bool ContinueInstructions
	{
		get
		{
			return continueInstructions;
		}
		set
		{
			continueInstructions = value;
		}
	}

	public bool AllowScreenTap
	{
		get
		{
			return allowScreenTap;
		}
		set
		{
			allowScreenTap = value;
		}
	}

	public void Awake()
	{
		api = LevelUtils.GetCurrentLevelType () == LevelType.PERSONALITY ? SCAPI.personalityInstance : SCAPI.aptitudeInstance;
		instructionActions = GetComponent<InstructionActions>();
	}

	public void Update()
	{
		if (!allowScreenTap)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{
			continueInstructions = true;
		}
	}

	public IEnumerator ShowInstructions(string levelId, int startNum = 0, int? maxnum = null, bool offerRepeat = true)
	{
		_maxNum = maxnum;

		allowScreenTap = true;
		continueInstructions = false;

		// perform any setup that the instruction actions want performed when instructions display first begins
		if (instructionActions != null)
		{
			instructionActions.Setup();
		}

		// Without a limit every child is shown; startNum skips the earlier pages, and pages are
		// numbered from 1 in the logs and in DoInstruction.
		int numToShow = MaxNum ?? transform.childCount;
		for (int i = startNum; i < numToShow; i++)
		{
			api.Log("show_instruction", levelId, i + 1);

			InstructionBox instructionBox = transform.GetChild(i).GetComponent<InstructionBox>();
			if (instructionBox != null)
			{
				instructionBox.gameObject.SetActive(true);
			}

			if (instructionActions != null)
			{
				instructionActions.DoInstruction(i + 1, instructionBox);
			}

			// this will be set to true by InstructionActions when the user does whatever it is that the instruction requires
			continueInstructions = false;
			while (!continueInstructions)
			{
				yield return new WaitForFixedUpdate();
			}
			continueInstructions = false;

			if (instructionBox != null)
			{
				instructionBox.gameObject.SetActive(false);
			}

			api.Log("dismiss_instruction", levelId);
		}

		// perform any end of instruction sequence actions
		if (instructionActions != null)
		{
			instructionActions.CleanUp();
		}

		// Prompt the user to repeat the instructions
		if (offerRepeat)
		{
			// Taps are turned off before the dialog so that clicking its buttons does not also
			// count as an instruction tap.
			allowScreenTap = false;
			yield return new WaitForFixedUpdate();

			api.Log("show_repeat_instructions", levelId);

			yield return StartCoroutine(
						    repeatDialog.DisplayChoice(
						        (bool choice) => {
						            repeatInstructions = choice;
						        },
						        I18n._("msg", "Would you like to read the instructions again?")
						    )
						    );

			if (repeatInstructions == false)
			{
				api.Log("repeat_instructions_no", levelId);
			}

			if (repeatInstructions == true)
			{
				api.Log("repeat_instructions_yes", levelId);

				repeatInstructions = null;
				// The rerun offers the repeat again, so the player can loop until they answer no;
				// repeatInstructions is cleared first so that an earlier answer does not carry
				// over.
				yield return StartCoroutine(ShowInstructions(levelId, startNum, maxnum));
			}
		}
	}
}

/*
 * Holds an instruction's text and fills its placeholders in place through I18n.FormatString; on
 * FormatException the text keeps its previous value, and the bool overload passes the RTL flag
 * through.
 */
using UnityEngine;
using GameCommon;
using System;

public class InstructionBox : MonoBehaviour
{
	private const string WARNING_FORMAT = "{0} formatting instruction \"{0}\" with {0}";

	public TextWrapper text;

	public void FormatText(params string[] arguments)
	{
		try
		{
			text.text = I18n.FormatString(text.text, false, arguments);
		}
		catch (FormatException)
		{
		}
	}

	public void FormatText(bool ignoreRTL = false, params string[] arguments)
	{
		try
		{
			text.text = I18n.FormatString(text.text, ignoreRTL, arguments);
		}
		catch (FormatException)
		{
		}
	}
}

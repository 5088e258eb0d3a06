/*
 * Mirrors a keyboard key on a UI image, showing the pressed sprite while the key is held and
 * lowering the first child's text by 20 units. StartDemo alternates the two looks until StopDemo.
 * Disabled stops only the key mirroring in Update, not a running demo.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class KeyboardKey : MonoBehaviour
{
	public KeyCode key;

	public Sprite normalSprite;
	public Sprite pressedSprite;

	private GameObject textObject;
	private Vector3 textPressedPosition;
	private Vector3 textNormalPosition;

	private bool hasText;
	private bool _disabled = false;
	private bool showingDemo = false;

	public bool Disabled
	{
		get
		{
			return _disabled;
		}
		set
		{
			_disabled = value;
		}
	}

	public void Start()
	{
		hasText = transform.childCount > 0;
		if (hasText)
		{
			textObject = transform.GetChild(0).gameObject;
			textNormalPosition = textObject.transform.localPosition;
			// The pressed text position is 20 units below the normal one, on the y axis only.
			textPressedPosition = new Vector3(textNormalPosition.x, textNormalPosition.y - 20, textNormalPosition.z);
		}
	}

	public void Update()
	{
		if (_disabled)
		{
			return;
		}

		if (Input.GetKeyDown(key))
		{
			GetComponent<UnityEngine.UI.Image>().sprite = pressedSprite;
			if (hasText)
			{
				textObject.transform.localPosition = textPressedPosition;
			}
		}

		if (Input.GetKeyUp(key))
		{
			GetComponent<UnityEngine.UI.Image>().sprite = normalSprite;
			if (hasText)
			{
				textObject.transform.localPosition = textNormalPosition;
			}
		}
	}

	// visual demo of the key being pressed
	public IEnumerator StartDemo(float pressTime = 0.4f)
	{
		showingDemo = true;

		// A zero pressTime just shows the pressed sprite and ends; otherwise the loop starts with
		// the normal look and toggles every pressTime seconds.
		if (pressTime == 0)
		{
			GetComponent<UnityEngine.UI.Image>().sprite = pressedSprite;
		}
		else {
			bool pressed = false;
			while (showingDemo)
			{
				GetComponent<UnityEngine.UI.Image>().sprite = pressed ? pressedSprite : normalSprite;

				if (hasText)
				{
					if (pressed)
					{
						textObject.transform.localPosition = textPressedPosition;
					}
					else {
						textObject.transform.localPosition = textNormalPosition;
					}
				}

				pressed = !pressed;

				yield return new WaitForSeconds(pressTime);
			}
		}
	}

	/// <summary>
	/// Ends the loop after its current wait and resets the sprite and text to their normal state.
	/// </summary>
	public void StopDemo()
	{
		showingDemo = false;

		GetComponent<UnityEngine.UI.Image>().sprite = normalSprite;
		if (hasText)
		{
			textObject.transform.localPosition = textNormalPosition;
		}
	}
}

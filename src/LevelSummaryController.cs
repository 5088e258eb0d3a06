/*
 * Plays the summary between levels. It animates the current level's score items one at a time,
 * waits for Continue (button or Return), then fades out and loads the next scene. Sessions are
 * created empty when neither API has a game running, so the screen can also run on its own. The
 * order of calls is fixed: setup, fade in, AfterFadeInAnimation, fill in the scores, wait,
 * BeforeFadeOutAnimation, fade out, then load the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameCommon;

[RequireComponent(typeof(ILevelSummaryAnimations))]
class LevelSummaryController : MonoBehaviour
{
	[Header("Object References")]
	public TextWrapper totalScoreLabelText;
	public TextWrapper totalScoreText;
	public TextWrapper breakdownScoreLabelText;
	public TextWrapper breakdownScoreQuantityText;
	public TextWrapper breakdownScoreText;
	public TextWrapper levelProgressionText;
	public GameObject fallbackText;

	public ScreenFade screenFade;
	public GameObject loadingIndicator;
	public UnityEngine.UI.Button continueButton;

	[Header("Configuration")]
	public float audioFadeInSecs = 1f;
	public float audioFadeOutSecs = 1f;

	[Header("Text formatting")]
	public string breakdownLabelFormat = "• {0}\n";
	public string breakdownQuantityFormat = "× {0}\n";
	public string breakdownQuantityDecimalFormat = "× {0:0.00}\n";
	public string breakdownScoreFormat = "{0}\n";
	public string totalScoreLabelFormat = "Total Level Score:";
	public string totalScoreFormat = "{0}";

	[Header("Sounds")]
	[Range(0f, 1f)]
	public float backgroundVolume;
	public AudioClip backgroundSound;
	public SimpleAudioManager audioManager;
	public AudioClip BGMAudio;

	private bool continuePressed = false;
	private ILevelSummaryAnimations levelAnimator;

	public void Start()
	{
		levelAnimator = GetComponent<ILevelSummaryAnimations>();

		StartCoroutine(Sequence());
	}

	public void Update()
	{
		// Return only counts while the Continue button is shown and enabled.
		if (continueButton.gameObject.activeSelf && continueButton.enabled)
		{
			if (Input.GetKeyDown(KeyCode.Return))
			{
				ContinuePressed();
			}
		}
	}

	public void ContinuePressed()
	{
		SCAPI.LogBoth("continue_pressed");
		continuePressed = true;
	}

	IEnumerator Sequence()
	{
		var apiPrs = SCAPI.personalityInstance;
		var apiApt = SCAPI.aptitudeInstance;
		// Without a running game, the empty sessions and empty score list let the rest of the
		// sequence run with no session data.
		if (!apiPrs.gameStarted && !apiApt.gameStarted)
		{
			// no game in progress, so create empty sessions
			apiPrs.CreateSession(string.Empty, string.Empty, string.Empty);
			apiApt.CreateSession(string.Empty, string.Empty, string.Empty);
			SessionInfo.instance.currentLevelScoreItems = new List<SessionInfo.LevelScoreItem>();
		}

		levelAnimator.LevelSummarySetup();

		continueButton.gameObject.SetActive(false);
		if (BGMAudio != null)
		{
			audioManager.Play(BGMAudio);
		}

		int totalScore = 0;
		string breakdownLabel = string.Empty;
		string breakdownQuantity = string.Empty;
		string breakdownScore = string.Empty;

		// set empty so we can format later
		breakdownScoreLabelText.text = breakdownLabel;
		breakdownScoreQuantityText.text = breakdownQuantity;
		breakdownScoreText.text = breakdownScore;
		totalScoreLabelText.text = string.Empty;
		// Formats the total with an empty argument so the field starts blank in the layout the
		// format gives.
		totalScoreText.text = string.Format(totalScoreFormat, string.Empty);
		fallbackText.SetActive(false);

		// update the level progression info
		if (SessionInfo.instance.levels != null && levelProgressionText != null)
		{
			int numCompleted = SessionInfo.instance.numCompletedLevels;
			int totalLevels = SessionInfo.instance.levels.Count;
			// For example, 3 completed of 8 levels shows "3/8".
			levelProgressionText.text = numCompleted + "/" + totalLevels;
		}

		audioManager.PlayFancy(backgroundSound, loop: true, volume: backgroundVolume);

		StartCoroutine(AudioUtils.FadeAudioIn(audioFadeInSecs));

		// fade screen from black
		yield return StartCoroutine(screenFade.FadeIn());

		yield return StartCoroutine(levelAnimator.AfterFadeInAnimation());

		// Populate score labels
		if (SessionInfo.instance.currentLevelScoreItems.Count > 0)
		{
			foreach (SessionInfo.LevelScoreItem item in SessionInfo.instance.currentLevelScoreItems)
			{
				if (item.quantityHundredths != null)
				{
					// Quantities are stored in hundredths: 250 leaves remainder 50 and shows "×
					// 2.50", while 300 leaves none and shows "× 3" by integer division.
					if (item.quantityHundredths % 100 > 0)
						// if has a remainder when divided by 100
						breakdownQuantity += string.Format(I18n.cultureInfo, breakdownQuantityDecimalFormat, item.quantityHundredths / 100f);
					else
						breakdownQuantity += string.Format(I18n.cultureInfo, breakdownQuantityFormat, item.quantityHundredths / 100);
				}
				else
				{
					// A null quantity adds an empty line so the three columns stay aligned row by
					// row.
					breakdownQuantity += "\n";
				}

				breakdownLabel += string.Format(breakdownLabelFormat, item.name);
				breakdownScore += string.Format(breakdownScoreFormat, item.score);

				totalScore += item.score;

				breakdownScoreLabelText.text = breakdownLabel;
				breakdownScoreQuantityText.text = breakdownQuantity;
				breakdownScoreText.text = breakdownScore;

				// Each item shows after a 0.8 second pause, so the breakdown builds up on screen
				// before the total appears.
				yield return new WaitForSeconds(0.8f);
			}

			totalScoreLabelText.text = string.Format(totalScoreLabelFormat);
			totalScoreText.text = string.Format(I18n.cultureInfo, totalScoreFormat, totalScore);

			// format the labels now that everything's in place
			breakdownScoreLabelText.text = breakdownLabel;
			breakdownScoreQuantityText.text = breakdownQuantity;
			breakdownScoreText.text = breakdownScore;
		}
		else
		{
			// With no score items, only the fallback text is shown, and no total is set.
			fallbackText.SetActive(true);
		}

		continueButton.gameObject.SetActive(true);

		continuePressed = false;
		// continuePressed is cleared first so a press before the button appeared does not skip the
		// wait.
		while (!continuePressed)
		{
			yield return new WaitForFixedUpdate();
		}

		continueButton.gameObject.SetActive(false);

		yield return StartCoroutine(levelAnimator.BeforeFadeOutAnimation());

		StartCoroutine(AudioUtils.FadeAudioOut(audioFadeOutSecs));

		// black out, dismiss
		yield return StartCoroutine(screenFade.FadeOut());

		loadingIndicator.SetActive(true);

		// Load new scene based on whether the game ended
		{
			// determine the scene after this one
			string nextScene;
			// The break screen takes priority over the game summary; otherwise the next level's id
			// is looked up in the personality table when its type is PERSONALITY, and in the
			// aptitude table in every other case.
			if (SessionInfo.instance.ShouldShowBreakScreen())
			{
				nextScene = "BreakScreen";
			}
			else if (SessionInfo.instance.allLevelsCompleted)
			{
				nextScene = "GameSummary";
			}
			else
			{
				string nextLevelId = SessionInfo.instance.GetNextLevelId();
				LevelType? type = SessionInfo.instance.GetLevelTypeById(nextLevelId);
				nextScene = type == LevelType.PERSONALITY ? GlobalConsts.PERSONALITY_LEVEL_ID_TO_SCENE[nextLevelId] : GlobalConsts.APTITUDE_LEVEL_ID_TO_SCENE[nextLevelId];
			}
			yield return SceneManager.LoadSceneAsync(nextScene);
		}
	}
}

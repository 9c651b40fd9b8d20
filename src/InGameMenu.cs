/*
 * Runs the in-game menu and the end-of-game sequence through a static instance. OnGameEnded clears
 * the saved level data, records completion, stops the timer and blocks input. It then fades to
 * black, puts the camera and table back, plays the celebration and fades in again. The popup and
 * the restart prompt slide with AnimateUI and share isTransitioning, so a transition started while
 * another runs is dropped. Restart and GotoMainMenu reset the static flags and the time scale
 * before loading, because those values outlast a scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class InGameMenu : MonoBehaviour {
	public static InGameMenu Instance;
	void Awake() {
		Instance = this;
	}

	public GameObject restartPrompt, menuButton;
	public GameObject[] buttons;
	public Image boxReference;
	public Camera endCam;
	public Image fadeImage;
	public GameObject popupContainer, popup, closePopupButton;
	public Text timeText;

	private Vector3 camStartPos, tableStartPos;

	IEnumerator Start () {
		// Wait for stuff to initialize
		yield return 0;
		yield return 0;
		yield return 0;
		// These starting positions are the ones FadeInOutCo restores after the game ends.
		camStartPos = Camera.main.transform.position;
		tableStartPos = GameObject.FindGameObjectWithTag("TableContainer").transform.position;
	}

	public void OnGameStart() {
		this.menuButton.SetActive(true);
	}
	public void OnGameEnded() {
		UserData.DeleteCurrentLevelData();
		UserData.SaveCurrentLevelCompletion();
		GameTimer.Instance.Stop();
		GlobalVars.InteractionEnabled = false;
		GlobalVars.GameEnded = true;
		StartCoroutine(FadeInOutCo());
	}
	private IEnumerator FadeInOutCo() {
		fadeImage.gameObject.SetActive(true);
		Color c = fadeImage.color;
		c.a = 0;
		// Alpha rises by deltaTime each frame, so each fade lasts about one second of scaled time.
		while (fadeImage.color.a < 1) {
			c.a += Time.deltaTime;
			fadeImage.color = c;
			yield return 0;
		}
		GameObject.FindGameObjectWithTag("TableContainer").transform.position = tableStartPos;
		Camera.main.transform.position = camStartPos;
		Camera.main.orthographicSize = 1.49f;

		AudioManager.Instance.PlayFinalCompletionCelebration();

		while (fadeImage.color.a > 0) {
			c.a -= Time.deltaTime;
			fadeImage.color = c;
			yield return 0;
		}
		fadeImage.gameObject.SetActive(false);
	}

	private bool isTransitioning = false;

	IEnumerator AnimatePopupIn() {
		// A call made while another transition runs ends at once and changes nothing.
		if (isTransitioning) yield break;
		isTransitioning = true;
		
		this.closePopupButton.SetActive(true);
		this.popupContainer.SetActive(true);
		boxReference.sprite = Resources.Load<Sprite>(SceneManager.GetActiveScene().name);
		PuzzleTime t = GameTimer.Instance.CurrentTime();
		this.timeText.text = t.hours + ":" + t.minutes + ":" + t.seconds;

		float time = 0;
		foreach (GameObject button in buttons) {
			AnimateUI au = button.GetComponent<AnimateUI>();
			// The buttons are staggered: the first moves over 0.1 seconds, the second over 0.2,
			// and so on.
			au.MoveBy(new Vector2(0, 160), 0.1f + time, iTween.EaseType.easeOutBounce);
			time += 0.1f;
		}
		boxReference.GetComponent<AnimateUI>().MoveBy(new Vector2(0, -545), 0.2f, iTween.EaseType.easeOutBounce);
		yield return new WaitForSeconds(0.3f);

		isTransitioning = false;
		// The time scale goes to zero only after the wait, because WaitForSeconds uses scaled time
		// and would never finish at a scale of zero.
		Time.timeScale = 0f;
	}

	IEnumerator AnimatePopupOut() {
		if (isTransitioning) yield break;
		isTransitioning = true;

		// The scale is restored first so that the scaled-time wait below can finish.
		Time.timeScale = 1f;
		float time = 0;
		foreach (GameObject button in buttons) {
			AnimateUI au = button.GetComponent<AnimateUI>();
			au.MoveBy(new Vector2(0, -160), 0.1f + time, iTween.EaseType.easeOutBounce);
			time += 0.1f;
		}
		boxReference.GetComponent<AnimateUI>().MoveBy(new Vector2(0, 545), 0.2f, iTween.EaseType.easeOutBounce);
		yield return new WaitForSeconds(0.3f);

		isTransitioning = false;
		this.popupContainer.SetActive(false);
	}

	public void OpenPopup() {
		GlobalVars.Paused = true;
		GlobalVars.InteractionEnabled = false;
		StartCoroutine(AnimatePopupIn());
	}
	public void ClosePopup() {
		// The flag is checked here as well, because this method changes global state and the
		// prompt before it starts the coroutine.
		if (isTransitioning) return;
		print("Closepopup");
		GlobalVars.Paused = false;
		GlobalVars.InteractionEnabled = true;
		// An open restart prompt is put back where it slides in from.
		if (restartPrompt.activeSelf) restartPrompt.transform.position += new Vector3(0, 550, 0);
		restartPrompt.SetActive(false);
		print(isTransitioning);
		StartCoroutine(AnimatePopupOut());
	}
	public void Restart() {
		GlobalVars.Paused = false;
		GlobalVars.InteractionEnabled = true;
		GlobalVars.GameEnded = false;
		Time.timeScale = 1f;
		UserData.DeleteCurrentLevelData();
		// The saved data is deleted before the scene reloads, so the level starts fresh and does
		// not resume.
		Application.LoadLevel(Application.loadedLevelName);
	}
	public void RestartPrompt() {
		if (isTransitioning) return;
		StartCoroutine(RestartPromptTransition());
	}
	public void CancelRestart() {
		if (isTransitioning) return;
		StartCoroutine(CancelRestartTransition());
	}
	private IEnumerator CancelRestartTransition() {
		isTransitioning = true;
		this.restartPrompt.GetComponent<AnimateUI>().MoveBy(new Vector2(0, 550), 0.2f, iTween.EaseType.easeOutBounce);
		// Real-time waiting is used because these prompts show while the popup has set the time
		// scale to zero.
		yield return StartCoroutine(CoroutineUtils.WaitForRealSeconds(0.2f));
		isTransitioning = false;
		this.restartPrompt.SetActive(false);
	}
	private IEnumerator RestartPromptTransition() {
		isTransitioning = true;
		this.restartPrompt.SetActive(true);
		this.restartPrompt.GetComponent<AnimateUI>().MoveBy(new Vector2(0, -550), 0.2f, iTween.EaseType.easeOutBounce);
		yield return StartCoroutine(CoroutineUtils.WaitForRealSeconds(0.2f));
		isTransitioning = false;
	}

	public void GotoMainMenu() {
		GlobalVars.Paused = false;
		GlobalVars.InteractionEnabled = true;
		GlobalVars.GameEnded = false;
		Time.timeScale = 1f;
		Application.LoadLevel("mainmenu");
	}
}

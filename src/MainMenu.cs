/*
 * Runs the main menu. Choosing a scene hides the scene menu and waits briefly, then tweens the
 * camera to the difficulty position; the tween's completion callback shows the difficulty menu.
 * Closing that menu tweens the camera back, closes the opened box and shows the scene menu again.
 * Choosing a difficulty stores it in GlobalVars, fades the screen to black and the music out, then
 * loads the scene stored by SceneSelected, so SceneSelected must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {
	public AudioSource musicAudio;
	public GameObject difficultyMenu, sceneMenu;
	public Transform camMenuPos, camDiffPos;
	public GameObject fadeToBlackPanel;
	public Text adsTimeoutText;
	public GameObject adsPlaceholderScreen;

	private string sceneName;
	private Vector3 initDifficultyPos;
	private Animation selectedBox;

	void Awake() {
		Application.targetFrameRate = 30;
		// In the editor, the game keeps running when its window loses focus.
		if (Application.isEditor) Application.runInBackground = true;
	}

	void Start () {
		
	}

	public void OpenBox(Animation box) {
		this.selectedBox = box;
		this.selectedBox.Rewind();
		this.selectedBox.Play("open");
	}
	public void CloseBox() {
		// Needs an earlier OpenBox call, because until then selectedBox has no value.
		this.selectedBox.Rewind();
		this.selectedBox.Play("close");
	}
	public void SceneSelected(string sceneName) {
		this.sceneName = sceneName;
		this.sceneMenu.SetActive(false);
		AudioManager.Instance.PlayPieceClick();
		// The string form of StartCoroutine finds the method by name and passes it one argument;
		// the same form lets StopCoroutine stop it by name.
		StartCoroutine("MoveCameraToDiffMenu", camDiffPos.position);
	}
	private IEnumerator MoveCameraToDiffMenu(Vector3 toPos) {
		yield return new WaitForSeconds(0.65f);
		// iTween calls the completion method by name on this gameObject, so renaming either
		// callback means changing its string here too.
		iTween.MoveTo(
			Camera.main.gameObject,
			iTween.Hash("position", toPos, "time", 0.65f, "oncomplete", "OnCamMoveToDiffMenuComplete", "oncompletetarget", gameObject)
		);
	}
	private IEnumerator MoveCameraToSceneMenu(Vector3 toPos) {
		iTween.MoveTo(
			Camera.main.gameObject,
			iTween.Hash("position", toPos, "time", 0.65f, "oncomplete", "OnCamMoveToSceneMenuComplete", "oncompletetarget", gameObject)
		);
		yield return 0;
	}
	private void OnCamMoveToSceneMenuComplete() {
		CloseBox();
		this.sceneMenu.SetActive(true);
	}
	private void OnCamMoveToDiffMenuComplete() {
		this.difficultyMenu.SetActive(true);
	}
	public void DifficultySelected(int diff) {
		GlobalVars.SelectedDifficulty = diff;
		
		AudioManager.Instance.PlayPieceClick();
		StartCoroutine(OnDifficultySelected());
	}
	public void CloseDifficultyPopup() {
		difficultyMenu.SetActive(false);
		StartCoroutine("MoveCameraToSceneMenu", camMenuPos.position);
	}
	private IEnumerator OnDifficultySelected() {
		fadeToBlackPanel.SetActive(true);

		// The image starts at alpha 0.01 and fades to fully opaque over one second of scaled time.
		fadeToBlackPanel.GetComponent<Image>().canvasRenderer.SetAlpha(0.01f);
		fadeToBlackPanel.GetComponent<Image>().CrossFadeAlpha(1, 1, false);
		while (musicAudio.volume > 0) {
			// Volume drops by 1 per second, so music at full volume fades out in about one second,
			// in step with the black fade.
			musicAudio.volume -= Time.deltaTime;
			yield return 0;
		}

		yield return new WaitForSeconds(0.1f);

		yield return 0;
		Application.LoadLevel(sceneName);
	}

}

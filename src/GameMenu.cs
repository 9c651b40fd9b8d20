/*
 * Leaves the game by loading the scene named "mainmenu".
 */
using UnityEngine;

public class GameMenu : MonoBehaviour {

	public void ExitGame() {
		Application.LoadLevel("mainmenu");
	}
}

/*
 * Each test loads a scene through Host.Load, drives it with click, load and pinch commands through
 * Program.Run, advances time with Engine.Run or Engine.Frame, and finds objects by name with
 * Host.Get. The waits are picked to outlast the movements and animations they await, so end
 * positions and states can be checked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The example's scenes, driven with frames and the calls that the example's commands make.
public class SceneTests {
	[Fact]
	public void MainMenuMovesToTheDifficultyMenuAndBack() {
		Host.Load("mainmenu");
		Program.Run("click MainMenu OpenBox Box");
		Program.Run("click MainMenu SceneSelected level1");
		// Picking a scene hides the scene menu at once; 1.5 seconds lets the camera reach
		// CamDiffPos and the difficulty menu show.
		Assert.False(Host.Get("SceneMenu").activeSelf);
		Engine.Run(1.5f);
		Assert.True(Utilities.IsApproximateVec3(Host.Get("CamDiffPos").transform.position, Camera.main.transform.position));
		Assert.True(Host.Get("DifficultyMenu").activeSelf);

		Program.Run("click MainMenu CloseDifficultyPopup");
		Engine.Run(1);
		Assert.True(Utilities.IsApproximateVec3(Host.Get("CamMenuPos").transform.position, Camera.main.transform.position));
		Assert.True(Host.Get("SceneMenu").activeSelf);
		// Closing sends the camera back to CamMenuPos, shows the scene menu and plays the box's
		// close animation.
		Assert.Equal("close", Host.Get<Animation>("Box").playing);
	}

	[Fact]
	public void PickedDifficultyLoadsTheLevel() {
		Host.Load("mainmenu");
		Program.Run("click MainMenu SceneSelected level1");
		// The argument 2 becomes the stored difficulty once level1 has loaded.
		Program.Run("click MainMenu DifficultySelected 2");
		Engine.Run(1.5f);
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.Equal(2, GlobalVars.SelectedDifficulty);
	}

	[Fact]
	public void PausePopupShowsTheTimeAndPausesUntilClosed() {
		Host.Load("level1");
		Program.Run("click InGameMenu OnGameStart");
		Assert.True(Host.Get("MenuButton").activeSelf);
		Engine.Run(1.1f);
		Program.Run("click InGameMenu OpenPopup");
		// Clicked twice; the time scale is still 1 right after the clicks and drops to 0 only
		// after half a second.
		Program.Run("click InGameMenu OpenPopup");
		Assert.Equal(1, Time.timeScale);
		Engine.Run(0.5f);
		Assert.Equal(0, Time.timeScale);
		Assert.True(GlobalVars.Paused);
		// 1.1 seconds of play shows as whole seconds in hours:minutes:seconds without padding.
		Assert.Equal("0:0:1", Host.Get<Text>("TimeText").text);
		Assert.Equal("level1", Host.Get<Image>("BoxReference").sprite.name);
		Assert.Equal(160, Host.Get("Button1").transform.position.y, 3);

		Program.Run("click InGameMenu RestartPrompt");
		Engine.Run(0.3f);
		// The restart prompt slides to y -550; cancelling hides it again.
		Assert.Equal(-550, Host.Get("RestartPrompt").transform.position.y, 3);
		Program.Run("click InGameMenu CancelRestart");
		Engine.Run(0.3f);
		Assert.False(Host.Get("RestartPrompt").activeSelf);

		Program.Run("click InGameMenu ClosePopup");
		Engine.Run(0.5f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(GlobalVars.Paused);
		Assert.False(Host.Get("PopupContainer").activeSelf);
		// Closing restores the time scale, unpauses and returns Button1 to y 0.
		Assert.Equal(0, Host.Get("Button1").transform.position.y, 3);

		// Closed with the prompt open, then the prompt opened again: it slides in to the same place.
		foreach (string step in new[] { "OpenPopup", "RestartPrompt", "ClosePopup", "OpenPopup", "RestartPrompt" }) {
			Program.Run("click InGameMenu " + step);
			// The iTween replacement moves by each frame's share, so a slide cut short or stacked
			// would shift where the prompt ends.
			Engine.Run(0.5f);
		}
		Assert.Equal(-550, Host.Get("RestartPrompt").transform.position.y, 3);
	}

	[Fact]
	public void RestartReloadsTheLevelWithItsSaveGone() {
		Host.Load("level1");
		// 2.1 seconds lets the timer write a save for the restart to remove.
		Engine.Run(2.1f);
		Assert.True(UserData.SaveDataExists());
		InGameMenu before = InGameMenu.Instance;
		Program.Run("click InGameMenu Restart");
		Engine.Frame();
		// A new InGameMenu instance shows the level was built again.
		Assert.NotSame(before, InGameMenu.Instance);
		Assert.False(UserData.SaveDataExists());
	}

	[Fact]
	public void GotoMainMenuAndExitGameReturnToTheMainMenu() {
		Host.Load("level1");
		Program.Run("click InGameMenu GotoMainMenu");
		Engine.Frame();
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Program.Run("load level1");
		Program.Run("click GameMenu ExitGame");
		Engine.Frame();
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void GameEndedRecordsTheBestCompletionAndResetsTheView() {
		Host.Load("level1");
		Engine.Run(0.2f);
		Assert.Equal(-1, UserData.HighestDifficultyCompleted("level1"));
		Vector3 start = Camera.main.transform.position;
		// Camera and table are moved off so the game's end must put them back.
		Camera.main.transform.position = Host.Get("TableContainer").transform.position = new Vector3(4, 4, 4);
		Program.Run("click InGameMenu OnGameEnded");
		Engine.Run(2.5f);
		// Difficulty 1 from Host.Load is recorded, the camera returns to its start, the table to
		// the origin and the zoom to 1.49.
		Assert.Equal(1, UserData.HighestDifficultyCompleted("level1"));
		Assert.Equal(start, Camera.main.transform.position);
		Assert.Equal(new Vector3(0, 0, 0), Host.Get("TableContainer").transform.position);
		Assert.Equal(1.49f, Camera.main.orthographicSize);
		Assert.False(Host.Get("FadeImage").activeSelf);

		// A completion at the lower difficulty 0 must not lower the recorded best.
		GlobalVars.SelectedDifficulty = 0;
		UserData.SaveCurrentLevelCompletion();
		Assert.Equal(1, UserData.HighestDifficultyCompleted("level1"));
	}

	[Fact]
	public void PinchZoomsWithinOneToEightUnlessAPieceIsHeldOrInteractionIsOff() {
		Host.Load("level1");
		// Spreading from 100 to 200 lowers the size and pinching back raises it; wide pinches stop
		// at the clamps 1 and 8.
		Program.Run("pinch 100 200");
		Assert.InRange(Camera.main.orthographicSize, 2.4f, 2.6f);
		Program.Run("pinch 200 100");
		Assert.InRange(Camera.main.orthographicSize, 2.9f, 3.1f);
		Program.Run("pinch 100 2000");
		Assert.Equal(1, Camera.main.orthographicSize);
		Program.Run("pinch 2000 100");
		Program.Run("pinch 2000 100");
		Assert.Equal(8, Camera.main.orthographicSize);

		// Neither a held piece nor disabled interaction lets a pinch change the size.
		GlobalVars.isTouchingPiece = true;
		Program.Run("pinch 100 2000");
		GlobalVars.isTouchingPiece = false;
		GlobalVars.InteractionEnabled = false;
		Program.Run("pinch 100 2000");
		Assert.Equal(8, Camera.main.orthographicSize);
	}

	[Fact]
	public void FishSwimsAlongItsPathAndItsBubblesStopWhenItCoastsAtLeastSpeed() {
		Host.Load("level1");
		Transform fish = Host.Get("Fish").transform;
		ParticleSystem bubbles = Host.Get<ParticleSystem>("Fish");
		Vector3 start = fish.position;
		bool bubbling = false, stopped = false;
		// Over 360 frames the bubbles must start and later stop, while the fish moves but stays
		// within x -4..4.
		for (int i = 0; i < 360; i++) {
			Engine.Frame();
			stopped |= bubbling && bubbles.emissionRate == 0;
			bubbling |= bubbles.emissionRate > 0;
		}
		Assert.True(stopped);
		Assert.NotEqual(start, fish.position);
		Assert.InRange(fish.position.x, -4, 4);

		GlobalVars.Paused = true;
		start = fish.position;
		Engine.Run(1);
		Assert.Equal(start, fish.position);
	}

	[Fact]
	public void FinalCompletedKeepsItsPiecesCollidersOff() {
		Host.Load("level1");
		// Piece3's collider is switched off again after being re-enabled, while Piece1's stays on.
		Collider collider = Host.Get<Collider>("Piece3");
		Engine.Run(0.6f);
		Assert.False(collider.enabled);
		collider.enabled = true;
		Engine.Run(0.6f);
		Assert.False(collider.enabled);
		Assert.True(Host.Get<Collider>("Piece1").enabled);
	}

	[Fact]
	public void LightsFlickerAndPulse() {
		Host.Load("level1");
		Light flicker = Host.Get<Light>("FlickerLight"), pulse = Host.Get<Light>("PulseLight");
		int toggles = 0;
		float least = 1, most = 0;
		// 900 frames must give the flicker light more than ten toggles and the pulse light
		// intensities reaching 0 and 1.
		for (int i = 0; i < 900; i++) {
			bool was = flicker.enabled;
			Engine.Frame();
			toggles += was != flicker.enabled ? 1 : 0;
			least = Math.Min(least, pulse.intensity);
			most = Math.Max(most, pulse.intensity);
		}
		Assert.True(toggles > 10);
		Assert.True(least <= 0 && most >= 1);
	}

	[Fact]
	public void OldDevicePerformanceSizesThePosterTexture() {
		// Set before loading: 4096 MB gives a 1024-wide render texture, used as the poster
		// material's texture, with the image effect turned off.
		SystemInfo.systemMemorySize = 4096;
		Host.Load("level1");
		Engine.Run(0.2f);
		RenderTexture texture = Host.Get<Camera>("SourceCamera").targetTexture;
		Assert.Equal(1024, texture.width);
		Assert.Same(texture, Host.Get<OldDevicePerformance>("Poster").mat.mainTexture);
		Assert.False(Host.Get<UnityStandardAssets.ImageEffects.PostEffectsBase>("Poster").enabled);

		SystemInfo.systemMemorySize = 2048;
		Host.Load("level1");
		Engine.Run(0.2f);
		Assert.Equal(512, Host.Get<Camera>("SourceCamera").targetTexture.width);

		// The memory size stays 2048 here; with the source camera inactive the poster gets no
		// texture.
		Host.Load("level1");
		Host.Get("SourceCamera").SetActive(false);
		Engine.Run(0.2f);
		Assert.Null(Host.Get<OldDevicePerformance>("Poster").mat.mainTexture);
	}

	[Fact]
	public void WebcamPicturePlaysOnTheSelectedDifficultysPieces() {
		// At difficulty 2 both materials of Piece2_2 share one playing webcam texture from the
		// default device front, Piece1_1 gets none, and leaving the scene stops it.
		Host.Load("webcam", 2);
		Engine.Frame();
		Material[] materials = Host.Get<Renderer>("Piece2_2").materials;
		WebCamTexture picture = (WebCamTexture)materials[0].mainTexture;
		Assert.Same(picture, materials[1].mainTexture);
		Assert.Equal("front", picture.deviceName);
		Assert.True(picture.isPlaying);
		Assert.Null(Host.Get<Renderer>("Piece1_1").material.mainTexture);
		Program.Run("load mainmenu");
		Assert.False(picture.isPlaying);

		// With only a back device listed, the texture's text shows that device and that it is
		// playing.
		WebCamTexture.devices = new[] { new WebCamDevice { name = "back" } };
		Program.Run("load webcam");
		Engine.Frame();
		Assert.Equal("WebCamTexture back playing", Host.Get<Renderer>("Piece2_1").material.mainTexture.ToString());
	}

	[Fact]
	public void BuildObjectPlacesACopyAtTheSpawnPoint() {
		Host.Load("level1");
		// The copy appears at (3, 2, 0) with a Piece component, and the original stays under
		// TableContainer.
		Program.Run("click Builder BuildObject");
		GameObject copy = Host.Get("Piece1(Clone)");
		Assert.Equal(new Vector3(3, 2, 0), copy.transform.position);
		Assert.NotNull(copy.GetComponent<Piece>());
		Assert.Same(Host.Get("TableContainer").transform, Host.Get("Piece1").transform.parent);
	}
}

// The game's scenes, built in code as the scene files would set them up.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes {
	public static void Register() {
		// These keys are the names that the load command and Application.LoadLevel accept.
		Engine.scenes["mainmenu"] = MainMenuScene;
		Engine.scenes["level1"] = Level1;
		Engine.scenes["webcam"] = Webcam;
		// The device list WebCamTexture.devices reports: two cameras, named back and front.
		WebCamTexture.devices = new[] { new WebCamDevice { name = "back" }, new WebCamDevice { name = "front" } };
	}

	/// <summary>
	/// While a scene is being built, the Sync that SetActive and AddComponent run does nothing, so
	/// no Awake or OnEnable fires until the builder returns and every reference set below is in
	/// place.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, string tag = "Untagged", bool active = true) {
		GameObject made = new GameObject(name) { tag = tag };
		made.transform.parent = parent;
		made.SetActive(active);
		return made;
	}

	static T Add<T>(string name, Transform parent = null, string tag = "Untagged", bool active = true) where T : Component, new() {
		return Make(name, parent, tag, active).AddComponent<T>();
	}

	static Camera MainCamera(Vector3 position) {
		// The MainCamera tag is what Camera.main looks for.
		Camera camera = Add<Camera>("Main Camera", null, "MainCamera");
		camera.transform.position = position;
		return camera;
	}

	static void Audio() {
		// AudioManager.Awake takes the AudioSource on its own object, so both go on one object.
		AudioManager audio = Add<AudioSource>("AudioManager").gameObject.AddComponent<AudioManager>();
		audio.pieceClick = new AudioClip { name = "piece-click" };
		audio.finalCompletionCelebration = new AudioClip { name = "final-completion-celebration" };
	}

	static void MainMenuScene() {
		MainCamera(new Vector3(0, 1, -10));
		Audio();
		Animation box = Add<Animation>("Box");
		// Animation states named open and close; Animation.Play here only records the name it is
		// given.
		box.states.Add(new AnimationState { name = "open" });
		box.states.Add(new AnimationState { name = "close" });
		MainMenu menu = Add<MainMenu>("MainMenu");
		menu.camMenuPos = Make("CamMenuPos").transform;
		// The menu spot matches where the main camera starts; the difficulty spot lies 7 units
		// below it.
		menu.camMenuPos.position = new Vector3(0, 1, -10);
		menu.camDiffPos = Make("CamDiffPos").transform;
		menu.camDiffPos.position = new Vector3(0, -6, -10);
		menu.musicAudio = Add<AudioSource>("Music");
		menu.sceneMenu = Make("SceneMenu");
		// The difficulty menu and the fade panel start inactive, so they wake only once something
		// switches them on.
		menu.difficultyMenu = Make("DifficultyMenu", null, "Untagged", false);
		menu.fadeToBlackPanel = Add<Image>("FadeToBlack", null, "Untagged", false).gameObject;
	}

	static GameObject Piece(string name, Transform parent, bool colliderOn) {
		GameObject piece = Add<Piece>(name, parent).gameObject;
		piece.AddComponent<Drag>();
		// The third argument decides whether the piece's collider starts enabled.
		piece.AddComponent<Collider>().enabled = colliderOn;
		return piece;
	}

	static GameObject Slider(string name) {
		return Add<AnimateUI>(name).gameObject;
	}

	static void Level1() {
		// Camera.main finds this camera already, since it checks only the tag and whether the
		// camera is live, not whether it has woken.
		MainCamera(new Vector3(0, 0, -10)).orthographicSize = 3;
		Camera.main.gameObject.AddComponent<EasyZoom>();
		Transform table = Make("TableContainer", null, "TableContainer").transform;
		// Piece1 is also the template that the builder set up at the end copies.
		GameObject template = Piece("Piece1", table, true);
		Piece("Piece2", table, true).transform.position = new Vector3(1, 0, 0);
		// Piece3 sits not on the table but under the object tagged FinalCompleted.
		Piece("Piece3", Add<FinalCompleted>("_FinalCompleted", null, "FinalCompleted").transform, true);
		Add<PieceContainer>("PieceContainer");
		Add<GameTimer>("GameTimer");
		Audio();

		InGameMenu menu = Add<InGameMenu>("InGameMenu");
		menu.restartPrompt = Slider("RestartPrompt");
		menu.restartPrompt.SetActive(false);
		// Sliders carry AnimateUI, so these buttons and the box reference can be slid with MoveBy.
		menu.buttons = new[] { Slider("Button1"), Slider("Button2"), Slider("Button3") };
		menu.boxReference = Slider("BoxReference").AddComponent<Image>();
		menu.menuButton = Make("MenuButton", null, "Untagged", false);
		menu.fadeImage = Add<Image>("FadeImage", null, "Untagged", false);
		menu.popupContainer = Make("PopupContainer", null, "Untagged", false);
		// Popup is active itself but inactive in the hierarchy until PopupContainer is switched
		// on.
		menu.popup = Make("Popup", menu.popupContainer.transform);
		menu.closePopupButton = Make("ClosePopupButton", null, "Untagged", false);
		menu.timeText = Add<Text>("TimeText");
		menu.endCam = Add<Camera>("EndCam");
		Add<GameMenu>("GameMenu");

		FishBehavior fish = Add<FishBehavior>("Fish");
		fish.animation = fish.gameObject.AddComponent<Animation>();
		fish.animation.states.Add(new AnimationState { name = "swim" });
		fish.bubbleParticles = fish.gameObject.AddComponent<ParticleSystem>();
		// The fish's pathName and the path's pathName are set to the same string, tying this
		// four-node path to the fish.
		fish.pathName = "FishPath";
		iTweenPath path = Add<iTweenPath>("FishPath");
		path.pathName = "FishPath";
		path.nodes = new[] { new Vector3(-4, 0, 2), new Vector3(0, 1, 3), new Vector3(4, 0, 2), new Vector3(0, -1, 1) };

		Add<Light>("FlickerLight").gameObject.AddComponent<LightFlicker>();
		Add<Light>("PulseLight").gameObject.AddComponent<LightPulsating>();
		OldDevicePerformance poster = Add<OldDevicePerformance>("Poster");
		poster.mat = new Material { name = "PosterMaterial" };
		poster.gameObject.AddComponent<PostEffectsBase>();
		Add<Camera>("SourceCamera", null, "SourceCamera");

		ObjectBuilderScript builder = Add<ObjectBuilderScript>("Builder");
		builder.obj = template;
		builder.spawnPoint = new Vector3(3, 2, 0);
	}

	static void Webcam() {
		MainCamera(new Vector3(0, 0, -10));
		Webcams webcams = Add<Webcams>("Webcams");
		webcams.pieceContainers = new Transform[3];
		// One container per difficulty, Pieces0 to Pieces2 under Webcams, each holding two
		// renderers such as Piece1_2, each renderer with two materials.
		for (int difficulty = 0; difficulty < 3; difficulty++) {
			webcams.pieceContainers[difficulty] = Make("Pieces" + difficulty, webcams.transform).transform;
			for (int i = 1; i <= 2; i++) {
				Add<Renderer>("Piece" + difficulty + "_" + i, webcams.pieceContainers[difficulty]).materials = new[] { new Material(), new Material() };
			}
		}
	}
}

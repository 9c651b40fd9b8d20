using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host {
	// Loads one of the example's scenes ("empty" for none) with fresh save files and settings.
	public static void Load(string scene, int difficulty = 1) {
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		GlobalVars.SelectedDifficulty = difficulty;
		GlobalVars.Paused = GlobalVars.isTouchingPiece = GlobalVars.GameEnded = false;
		GlobalVars.InteractionEnabled = true;
		Time.timeScale = 1;
		Scenes.Register();
		Engine.scenes["empty"] = () => { };
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	public static GameObject Get(string name) => Engine.Objects.First(g => g.name == name);
	public static T Get<T>(string name) where T : class => Get(name).GetComponent<T>();

	public static Transform Piece(string name, Transform parent) {
		GameObject piece = new GameObject(name);
		piece.AddComponent<Piece>();
		piece.AddComponent<Drag>();
		piece.transform.parent = parent;
		return piece.transform;
	}
}

/*
 * Checks the save layer and helper code: timer saves, piece and completed-group state, the
 * recently-completed flag, time splitting, vector and screen helpers, shuffling and the touch
 * event. Tests that touch save files start with Host.Load, which points the persistent data path
 * at a fresh temporary folder, so no file carries over from another test. Pieces are built with
 * Host.Piece, which attaches Piece and Drag.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	[Fact]
	public void RunningTimerSavesTimeEveryTwoSecondsAndLoadTimeResumesIt() {
		Host.Load("empty");
		GameTimer timer = new GameObject("GameTimer").AddComponent<GameTimer>();
		// 2.1 seconds covers one two-second save; the path holds the scene name and the difficulty
		// 1 that Host.Load sets by default.
		Engine.Run(2.1f);
		Assert.True(File.Exists(Application.persistentDataPath + "/empty/1/time.uml"));
		// The extra second does not reach the next save, so the loaded time is about 2, not 3.1.
		Engine.Run(1);
		UserData.LoadTime();
		Assert.InRange(timer.CurrentTimeAsFloat(), 1.9f, 2.1f);
	}

	[Fact]
	public void PieceStateIsSavedAndLoadedAndAFinalPieceGoesUnderFinalCompleted() {
		Host.Load("empty");
		Transform table = new GameObject("Table").transform;
		Transform final = new GameObject("_FinalCompleted") { tag = "FinalCompleted" }.transform;
		Transform loose = Host.Piece("Loose", table), toBeFinal = Host.Piece("ToBeFinal", table);
		toBeFinal.GetComponent<Piece>().toBeFinal = true;
		loose.position = new Vector3(1, 2, 3);
		loose.rotation = Quaternion.Euler(new Vector3(10, 20, 30));
		UserData.SavePieceState(loose);
		UserData.SavePieceState(toBeFinal);
		// Moved after saving so that the load has to restore the saved values.
		loose.position = new Vector3(5, 5, 5);
		loose.rotation = Quaternion.identity;

		UserData.LoadPieceState(loose);
		UserData.LoadPieceState(toBeFinal);
		Assert.True(Utilities.IsApproximateVec3(new Vector3(1, 2, 3), loose.position));
		Assert.True(Utilities.IsApproximateVec3(new Vector3(10, 20, 30), loose.rotation.eulerAngles));
		Assert.Same(table, loose.parent);
		// The piece marked toBeFinal is expected under the object tagged FinalCompleted, with
		// dragging off.
		Assert.Same(final, toBeFinal.parent);
		Assert.False(toBeFinal.GetComponent<Drag>().enabled);
	}

	[Fact]
	public void CompletedGroupsAreSavedRestoredUnderANewContainerAndDeleted() {
		Host.Load("empty");
		new GameObject("PieceContainer").AddComponent<PieceContainer>();
		Transform table = new GameObject("Table").transform, final = new GameObject("_FinalCompleted").transform;
		GameObject group = PieceContainer.Instance.CreateCompletedContainer();
		Transform a = Host.Piece("A", group.transform), b = Host.Piece("B", group.transform);
		UserData.SaveCompletedContainer(group);
		// Both pieces leave the group after it is saved; the load is expected to put the group's
		// pieces in a new container under PieceContainer, while the piece moved under
		// _FinalCompleted stays there and keeps dragging.
		a.parent = table;
		b.parent = final;

		UserData.LoadCompletedContainers();
		Assert.NotSame(group.transform, a.parent);
		Assert.Same(PieceContainer.Instance.transform, a.parent.parent);
		Assert.False(a.GetComponent<Drag>().enabled);
		Assert.Same(final, b.parent);
		Assert.True(b.GetComponent<Drag>().enabled);

		UserData.SavePieceState(b);
		UserData.DeleteCompletedContainers();
		DirectoryInfo level = new DirectoryInfo(Application.persistentDataPath + "/empty/1");
		// After deleting the completed groups, the level folder holds no folders and only one
		// file.
		Assert.Empty(level.GetDirectories());
		Assert.Single(level.GetFiles());
		UserData.DeleteCurrentLevelData();
		Assert.False(UserData.SaveDataExists());
	}

	[Fact]
	public void RecentlyCompletedFlagClearsTheLevelOnce() {
		Host.Load("empty");
		Transform piece = Host.Piece("P", new GameObject("Table").transform);
		UserData.SavePieceState(piece);
		// Without the flag, clearing keeps the save; once set, it clears the level, and the third
		// call shows the flag is used up.
		UserData.ClearLevelIfRecentlyCompleted();
		Assert.True(UserData.SaveDataExists());
		UserData.SaveLevelRecentlyCompleted();
		UserData.ClearLevelIfRecentlyCompleted();
		Assert.False(UserData.SaveDataExists());
		UserData.SavePieceState(piece);
		UserData.ClearLevelIfRecentlyCompleted();
		Assert.True(UserData.SaveDataExists());
	}

	[Fact]
	public void PuzzleTimeSplitsSecondsIntoHoursMinutesAndSeconds() {
		PuzzleTime time = new PuzzleTime();
		// 3725 seconds is 3600 + 2 × 60 + 5, hence 1, 2 and 5.
		time.SetTime(3725);
		Assert.Equal(new[] { 1, 2, 5 }, new[] { time.hours, time.minutes, time.seconds });
	}

	[Fact]
	public void UtilitiesRotateCompareAndNormalize() {
		Vector3 rotated = Utilities.RotateVector3(new Vector3(0, 0, 1), 90, new Vector3(0, 1, 0));
		Assert.True(Utilities.IsApproximateVec3(new Vector3(1, 0, 0), rotated));
		// The float tolerance lies between 0.0009 and 0.002; the vector check rejects a 0.01 gap.
		Assert.True(Utilities.IsApproximate(1.0009f, 1));
		Assert.False(Utilities.IsApproximate(1.002f, 1));
		Assert.False(Utilities.IsApproximateVec3(new Vector3(0, 0, 0), new Vector3(0, 0, 0.01f)));
		Vector2 point = Utilities.NormalizeScreenPoint(new Vector2(Screen.width / 4f, Screen.height / 2f));
		Assert.Equal(new[] { 0.25f, 0.5f }, new[] { point.x, point.y });
	}

	[Fact]
	public void ShuffleArrayMovesEveryElement() {
		// Twenty runs because the shuffle is random: each result must be a permutation of 0..7
		// that moves every element.
		for (int run = 0; run < 20; run++) {
			int[] items = Enumerable.Range(0, 8).ToArray();
			GlobalVars.ShuffleArray(items);
			Assert.Equal(Enumerable.Range(0, 8), items.OrderBy(i => i));
			Assert.All(Enumerable.Range(0, 8), i => Assert.NotEqual(i, items[i]));
		}
	}

	[Fact]
	public void TouchEventReachesItsSubscriberAndIsSafeWithNone() {
		// Firing with no subscribers must not throw; the handler is removed afterwards because the
		// event is static and would outlive the test.
		EventManager.ON_TOUCH_EVENT(this, new RaycastHit());
		object sender = null;
		EventManager.TOUCH_EVENT_HANDLER handler = (s, hit) => sender = s;
		EventManager.TOUCH_EVENT += handler;
		EventManager.ON_TOUCH_EVENT(this, new RaycastHit());
		EventManager.TOUCH_EVENT -= handler;
		Assert.Same(this, sender);
	}
}

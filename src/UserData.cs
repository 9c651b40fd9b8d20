using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Save files live under persistentDataPath/&lt;level&gt;/&lt;difficulty&gt;, with one subdirectory
/// per joined group; best completions live under persistentDataPath/Completion.
/// </summary>
public static class UserData //IO class, saves and loads user file data
{
	// Deletes save data for completed containers if it exists
	public static void DeleteCompletedContainers()
	{
		// Only subdirectories are removed, so loose piece files and time.uml in the level
		// directory are kept.
		DirectoryInfo levelDirectory = new DirectoryInfo(SavePath());
		if(levelDirectory.Exists)
		{
			DirectoryInfo[] containers = levelDirectory.GetDirectories();
			foreach(DirectoryInfo info in containers)
			{
				FileInfo[] pieces = info.GetFiles();
				foreach(FileInfo pieceInfo in pieces)
				{
					pieceInfo.Delete();
				}
				// Files are deleted first because DirectoryInfo.Delete() with no argument throws
				// on a non-empty directory.
				info.Delete();
			}
		}
	}

	// Saves the current time
	public static void SaveTime()
	{
		SaveData time = new SaveData("time");
		
		time["Time"] = GameTimer.Instance.CurrentTimeAsFloat();
		// This builds the same path as SavePath(), so the directory exists before the save writes
		// into it.
		DirectoryInfo currentDirectory = new DirectoryInfo(
			Application.persistentDataPath + "/" + 
			Application.loadedLevelName + "/" + 
			GlobalVars.SelectedDifficulty);
		if(!currentDirectory.Exists)
		{
			currentDirectory.Create();
		}
		
		time.Save(SavePath() + "/time.uml");
	}
	
	// Loads the current time
	public static void LoadTime()
	{
		SaveData timeSave = SaveData.Load(SavePath() + "/time.uml");
		if(timeSave != null)
		{
			// The stored value is cast straight to float, so it must have been written as a float.
			GameTimer.Instance.SetCurrentTime((float)timeSave["Time"]);
		}
	}
	
	// Creates a new directory and saves piece data in that directory
	public static void SaveCompletedContainer(GameObject container)
	{
		Debug.Log("sAVE COMPLETED  CONTAINERS");
		// The instance ID differs between sessions, so each save of a live group gets a new
		// directory and older ones stay until deleted.
		DirectoryInfo newContainerDirectory = new DirectoryInfo(
			Application.persistentDataPath + "/" + 
			Application.loadedLevelName + "/" + 
			GlobalVars.SelectedDifficulty + "/" + 
			container.GetInstanceID());
		if(!newContainerDirectory.Exists)
		{
			newContainerDirectory.Create();
		}
		foreach(Transform tr in container.transform)
		{
			// Each file only marks membership: its name is the piece name and it holds no position
			// data.
			SaveData pieceData = new SaveData(container.GetInstanceID() + tr.name);
			pieceData.Save(Application.persistentDataPath + "/" + 
				Application.loadedLevelName + "/" +
				GlobalVars.SelectedDifficulty + "/" +
				 container.GetInstanceID() + "/" + tr.name + ".uml");
		}
	}
	private static void SavePiece(Transform t, string filePath)
	{
		return;
	}
	
	// Saves data about both regular and final pieces
	public static void SavePieceState(Transform piece)
	{
		SaveData pieceData = new SaveData(piece.name);
		
		Vector3 position = piece.position;
		Vector3 eulerRotation = piece.rotation.eulerAngles;
		
		pieceData["Position"] = position;
		pieceData["Rotation"] = Quaternion.Euler(eulerRotation);
		// A piece counts as final either when it already sits under the FinalCompleted parent or
		// when it is flagged to become final.
		pieceData["FinalCompleted"] = 
			piece.parent.CompareTag("FinalCompleted") ||
			piece.GetComponent<Piece>().toBeFinal;
		DirectoryInfo currentDirectory = new DirectoryInfo(
			Application.persistentDataPath + "/" + 
		    Application.loadedLevelName + "/" + 
			GlobalVars.SelectedDifficulty);
		if(!currentDirectory.Exists)
		{
			currentDirectory.Create();
		}
		
		pieceData.Save(SavePath() + "/" + piece.name + ".uml");
	}
	
	// Loads data about completed pieces if it exists
	public static void LoadCompletedContainers()
	{
		DirectoryInfo levelDirectory = new DirectoryInfo(SavePath());
		if(levelDirectory.Exists)
		{
			DirectoryInfo[] containers = levelDirectory.GetDirectories();

			foreach(DirectoryInfo info in containers)
			{
				FileInfo[] pieces = info.GetFiles();
				GameObject newCompletedContainer = PieceContainer.Instance.CreateCompletedContainer();
				foreach(FileInfo pieceInfo in pieces)
				{
					Debug.Log("NAME: " + pieceInfo.Name.Substring(0, pieceInfo.Name.Length - 4));
					// Dropping the last four characters strips ".uml", giving the piece name; this
					// needs unique piece names in the scene.
					GameObject recoveredObject = GameObject.Find(pieceInfo.Name.Substring(0, pieceInfo.Name.Length - 4));
					// Pieces already under _FinalCompleted keep that parent and are not moved into
					// a group.
					if(recoveredObject.transform.parent.name != "_FinalCompleted")
					{
						recoveredObject.transform.parent = newCompletedContainer.transform;
						recoveredObject.GetComponent<Drag>().enabled = false;
					}
				}
			}
		}
	}
	
	// Load data about piece location, rotation, and if it is a final piece
	public static void LoadPieceState(Transform target)
	{
		SaveData dataCheck = SaveData.Load(SavePath() + "/" + target.name + ".uml");
		if(dataCheck != null)
		{
			target.rotation = (Quaternion)dataCheck["Rotation"];
			// Reparenting happens before the position is set, so the saved world position is the
			// one that holds.
			if ((bool)dataCheck["FinalCompleted"])
			{
				target.parent = GameObject.FindGameObjectWithTag("FinalCompleted").transform;
				target.GetComponent<Drag>().enabled = false;
			}
			target.position = (Vector3)dataCheck["Position"];
		}
	}
	
	// Deletes directory (and therefore data) for the current level
	public static void DeleteCurrentLevelData()
	{
		DirectoryInfo levelDirectory = new DirectoryInfo(SavePath());
		if(levelDirectory.Exists)
		{
			// Loose files go first, then each group directory's files, then the empty directories,
			// since each Delete() needs an empty directory.
			FileInfo[] files = levelDirectory.GetFiles();
			
	    	foreach(FileInfo file in files)
	    	{
	       	 	file.Delete();
	        }
			DirectoryInfo[] containers = levelDirectory.GetDirectories();
			foreach(DirectoryInfo info in containers)
			{
				FileInfo[] pieces = info.GetFiles();
				foreach(FileInfo pieceInfo in pieces)
				{
					pieceInfo.Delete();
				}
				info.Delete();
			}
			levelDirectory.Delete();
		}
		
	}
	
	// Saves the current level completion state
	public static void SaveCurrentLevelCompletion()
	{
		DirectoryInfo currentDirectory = new DirectoryInfo(CompletionPath());
		if(!currentDirectory.Exists)
		{
			Debug.Log ("Creating subdirectory");
			currentDirectory.Create();
		}
		//if the current level hasn't been beaten or this is a better difficulty than before
		if(HighestDifficultyCompleted(Application.loadedLevelName) >= GlobalVars.SelectedDifficulty)
		{
			return;
		}
		SaveData levelCompleted = new SaveData(Application.loadedLevelName + ".uml");
		levelCompleted["DifficultyCompleted"] = GlobalVars.SelectedDifficulty;
		// CompletionPath() ends in '/', so no separator is added here.
		levelCompleted.Save(CompletionPath() + Application.loadedLevelName + ".uml");
		
		Debug.Log ("Done saving.");
	}
	
	// Saves the track of levels recently completed
	public static void SaveLevelRecentlyCompleted()
	{
		// Only the key's presence matters; ClearLevelIfRecentlyCompleted checks HasKey and never
		// reads the value.
		PlayerPrefs.SetInt(Application.loadedLevelName + "_" + GlobalVars.SelectedDifficulty, 1);
	}
	public static void ClearLevelIfRecentlyCompleted()
	{
		if(PlayerPrefs.HasKey(Application.loadedLevelName + "_" + GlobalVars.SelectedDifficulty))
		{
			// The saved progress is wiped once and the flag is removed, so the next entry starts
			// fresh.
			DeleteCurrentLevelData();
			PlayerPrefs.DeleteKey(Application.loadedLevelName + "_" + GlobalVars.SelectedDifficulty);
		}
	}
	
	// Returns the difficulty of the given level's best completion
	public static int HighestDifficultyCompleted(string levelName) 
	{
		SaveData prevCompletion = SaveData.Load(CompletionPath() + levelName + ".uml");
		
		if (prevCompletion != null)
		{
			// The -1 fallback is what SaveCurrentLevelCompletion compares against.
			return (int)prevCompletion["DifficultyCompleted"];
		}
		//return -1 if the level has not been beaten yet
		return -1;
	}
	
	// Checks if data exists for the currently selected level and difficulty
	public static bool SaveDataExists()
	{
		DirectoryInfo currentDirectory = new DirectoryInfo(SavePath());
		return currentDirectory.Exists;
	}
	
	private static string CompletionPath()
	{
		return Application.persistentDataPath + "/Completion/";
	}
	private static string SavePath()
	{
		return Application.persistentDataPath + "/" + 
			Application.loadedLevelName + "/" + GlobalVars.SelectedDifficulty;
	}
	
}

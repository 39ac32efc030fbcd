/*
 * Saves and restores a level's progress as XML files under SavedData in the app's persistent data
 * folder, with separate folders for minigames, gameplay objects, inventory objects and the
 * inventory list. Each loader reads every file in its folder, matches it by id to a loaded object
 * of that type, and calls Restore on the match. It then destroys every object of that type that
 * had no file. Saving calls Save on each object, except gameplay objects in the win rule of an
 * unwon minigame, which call SaveSavedState instead. A small text file records which pack and
 * level the saved data belongs to.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

using EscapeEngine.Math;


namespace EscapeEngine
{
	public class LevelSettingsHandler
	{		
		#region Public Methods
		/// <summary>
		/// Only checks that the Profile folder exists; its contents are not inspected.
		/// </summary>
		public bool ProfileDataExists()
		{
			string profilePath = Path.Combine(Application.persistentDataPath, "SavedData/Profile" );
			if(Directory.Exists(profilePath))
			{
				return true;
			}
			
			return false;
		}

        /// <summary>
        /// Returns true only when the index equals the last opened level reported by
        /// PackConfigManager.
        /// </summary>
        public bool CanHandleLevelDataForLevel(int levelIndex)
        {
            if (PackConfigManager.Instance.GetLastOpenedLevelIndex() == levelIndex)
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// Beside the save: the pack and level it was made in, as "pack,level".
		/// </summary>
		private static string LevelPath
		{
			get { return Path.Combine(Application.persistentDataPath, "SavedData/" + GameConstants.kLevelFile); }
		}

		/// <summary>
		/// Compares the whole file text; e.g. pack 1, level 4 matches only the exact text "1,4", so
		/// any extra whitespace or a trailing newline gives false.
		/// </summary>
		public bool IsDataOfLevel(int packIndex, int levelIndex)
		{
			return File.Exists(LevelPath) && File.ReadAllText(LevelPath) == packIndex + "," + levelIndex;
		}

		/// <summary>
		/// Overwrites the marker each time. File.WriteAllText creates no folders, so SavedData must
		/// already exist.
		/// </summary>
		public void RecordLevelOfData(int packIndex, int levelIndex)
		{
			File.WriteAllText(LevelPath, packIndex + "," + levelIndex);
		}

		public void LoadProfileData()
		{
			string profilePath = Path.Combine(Application.persistentDataPath, "SavedData/Profile" );
			if(!Directory.Exists(profilePath))
			{
				Debug.Log("path = " + profilePath + " do not exist!");
			}
		}

		/// <summary>
		/// When the Minigames folder is missing, nothing is restored or destroyed; only a log line
		/// is written.
		/// </summary>
		public void LoadMinigamesData()
		{
			string minigamesPath = Path.Combine(Application.persistentDataPath, "SavedData/Minigames");
			if(Directory.Exists(minigamesPath))
			{
				string[] filesInDirectory = Directory.GetFiles(minigamesPath, "*.xml", SearchOption.TopDirectoryOnly);

				// FindObjectsOfTypeAll also returns inactive objects, so hidden minigames are
				// matched, and destroyed when no file matches them.
				Minigame.Minigame[] minigames = (Minigame.Minigame[])Resources.FindObjectsOfTypeAll(typeof (Minigame.Minigame));
				List<Minigame.Minigame> minigamesList = new List<Minigame.Minigame>(minigames);
				List<Minigame.Minigame> restoredMinigames = new List<Minigame.Minigame>();

				for(int i = 0; i < filesInDirectory.Length; i++)
				{
					MinigameSerialization open = new MinigameSerialization();
					open.ReadFile(filesInDirectory[i]);

					for(int j = 0; j < minigamesList.Count; j++)
					{
						// The break lets one file restore at most one object, and a file whose id
						// matches no object is ignored.
						if(minigamesList[j].ID.ID == open.ID)
						{
							//restore his state
							minigamesList[j].Restore(open);
							restoredMinigames.Add(minigamesList[j]);
							break;
						}
					}
				}
				//remove restored objects from list
				for(int k = 0; k < restoredMinigames.Count; k++)
				{
					minigamesList.Remove(restoredMinigames[k]);
				}

				//Destroy not restored Minigames
				while(minigamesList.Count > 0)
				{
					// Destroy takes effect at the end of the frame, but the entry leaves the list
					// now, so the loop ends. E.g. 5 minigames with 3 matching files: 2 are
					// destroyed.
					UnityEngine.Object.Destroy(minigamesList[0].gameObject);
					minigamesList.RemoveAt(0);
				}
			}
			else
			{
				Debug.Log("path = " + minigamesPath + " do not exist!");
			}
		}
		
		/// <summary>
		/// Runs the same match, restore and destroy pass as LoadMinigamesData, for GameplayObject
		/// files in GameplayObjects.
		/// </summary>
		public void LoadGameplayObjectData()
		{
			string gameplayObjectsPath = Path.Combine(Application.persistentDataPath, "SavedData/GameplayObjects");
			if(Directory.Exists(gameplayObjectsPath))
			{
				string[] filesInDirectory = Directory.GetFiles(gameplayObjectsPath, "*.xml", SearchOption.TopDirectoryOnly);

				GameplayObject[] gameplayObjects = (GameplayObject[])Resources.FindObjectsOfTypeAll(typeof (GameplayObject));
				List<GameplayObject> gamePlayObjectsList = new List<GameplayObject>(gameplayObjects);
				List<GameplayObject> restoredGameplayObjects = new List<GameplayObject>();

				for(int i = 0; i < filesInDirectory.Length; i++)
				{
					GameplayObjectSerialization open = new GameplayObjectSerialization();
					open.ReadFile(filesInDirectory[i]);

					for(int j = 0; j < gamePlayObjectsList.Count; j++)
					{
						// The list is only trimmed after all files are read, so two files with the
						// same id both restore the same object, and the later file in GetFiles
						// order wins.
						if(gamePlayObjectsList[j].ID.ID == open.ID)
						{
							//restore his state
							gamePlayObjectsList[j].Restore(open);
							restoredGameplayObjects.Add(gamePlayObjectsList[j]);
							break;
						}
					}
				}
				//remove restored objects from list
				for(int k = 0; k < restoredGameplayObjects.Count; k++)
				{
					gamePlayObjectsList.Remove(restoredGameplayObjects[k]);
				}

				//Destroy not restored GameplayObjects
				while(gamePlayObjectsList.Count > 0)
				{
					UnityEngine.Object.Destroy(gamePlayObjectsList[0].gameObject);
					gamePlayObjectsList.RemoveAt(0);
				}
			}
			else
			{
				Debug.Log("path = " + gameplayObjectsPath + " do not exist!");
			}
		}

		/// <summary>
		/// Re-adds each saved id to the inventory in file order, taking the object from
		/// Inventory.Instance.InventoryObjects. It then restores per-object state whether or not
		/// the Inventory folder exists.
		/// </summary>
		public void LoadInventoryData()
		{
			string inventoryPath = Path.Combine(Application.persistentDataPath, "SavedData/Inventory");
			if(Directory.Exists(inventoryPath))
			{
				InventorySerialization inventorySerialization = new InventorySerialization();
				inventorySerialization.ReadFile(inventoryPath + Path.DirectorySeparatorChar + "InventoryList.xml");

				Inventory inventory = Inventory.Instance;
				InventoryObject[] objects = inventory.InventoryObjects;

				for(int i = 0; i < inventorySerialization.inventoryObjectsIds.Count; i++)
				{
					for(int j = 0; j < objects.Length; j++)
					{
						if(inventorySerialization.inventoryObjectsIds[i] == objects[j].ID.ID)
						{
							// Ids with no matching inventory object are skipped.
							inventory.AddObject(objects[j], null);
							break;
						}
					}
				}
			}
			else
			{
				Debug.Log("path = " + inventoryPath + " do not exist!");
			}

			// Runs after the ids are re-added, so an object added above but lacking its own state
			// file is taken out of the inventory again and destroyed.
			LoadInventoryObjectsData();
		}

		/// <summary>
		/// Unlike the other loaders, this removes unmatched objects from Inventory.Instance before
		/// destroying them.
		/// </summary>
		protected void LoadInventoryObjectsData()
		{
			List<InventoryObject> restoredInventoryObjects = new List<InventoryObject>();
			string inventoryObjectsPath = Path.Combine(Application.persistentDataPath, "SavedData/InventoryObjects");
			if(Directory.Exists(inventoryObjectsPath))
			{
				string[] filesInDirectory = Directory.GetFiles(inventoryObjectsPath, "*.xml", SearchOption.TopDirectoryOnly);
				
				InventoryObject[] inventoryObjects = (InventoryObject[])Resources.FindObjectsOfTypeAll(typeof(InventoryObject));
				List<InventoryObject> inventoryObjectList = new List<InventoryObject>(inventoryObjects);
				
				for(int i = 0; i < filesInDirectory.Length; i++)
				{
					InventoryObjectSerialization open = new InventoryObjectSerialization();
					open.ReadFile(filesInDirectory[i]);
					
					for(int j = 0; j < inventoryObjectList.Count; j++)
					{
						if(inventoryObjectList[j].ID.ID == open.ID)
						{
							//restore his state
							inventoryObjectList[j].Restore(open);
							restoredInventoryObjects.Add(inventoryObjectList[j]);
							break;
						}
					}
				}
				//remove restored InventoryObjects from list
				for(int k = 0; k < restoredInventoryObjects.Count; k++)
				{
					inventoryObjectList.Remove(restoredInventoryObjects[k]);
				}

				//Remove not restored InventoryObjects
				while(inventoryObjectList.Count > 0)
				{
					Inventory.Instance.RemoveObject(inventoryObjectList[0]);
					UnityEngine.Object.Destroy(inventoryObjectList[0].gameObject);
					inventoryObjectList.RemoveAt(0);
				}
			}
			else
			{
				Debug.Log("path = " + inventoryObjectsPath + " do not exist!");
			}
		}
		
		public void SaveProfileData()
		{
		}

		public void SaveMinigameData()
		{
			Minigame.Minigame[] minigames = (Minigame.Minigame[])Resources.FindObjectsOfTypeAll(typeof (Minigame.Minigame));
			foreach(Minigame.Minigame minigame in minigames)
			{
				minigame.Save();
			}
		}
		
		/// <summary>
		/// Gameplay objects in the win rule of any minigame not yet won call SaveSavedState and are
		/// skipped in the normal pass, while all others call Save. A null result from
		/// GetGameplayObjects counts as an empty list.
		/// </summary>
		public void SaveGameplayObjectsData()
		{
			GameplayObject[] gamePlayObjects = (GameplayObject[])Resources.FindObjectsOfTypeAll(typeof (GameplayObject));
			Debug.Log("objects count = " + gamePlayObjects.Length);
			Minigame.Minigame[] minigames = (Minigame.Minigame[])Resources.FindObjectsOfTypeAll(typeof (Minigame.Minigame));

			List<Minigame.Minigame> minigamesList = new List<Minigame.Minigame>(minigames);
			List<int> idsOfObjectsWhenGameWin = new List<int>();

			for(int i = 0; i < minigamesList.Count; i++)
			{
				if(!minigamesList[i].IsWin)
				{
					GameplayObject[] gameplayObjectsFromWinRule = minigamesList[i].WinRule.GetGameplayObjects() ?? new GameplayObject[0];
					for(int j = 0; j < gameplayObjectsFromWinRule.Length; j++)
					{
						gameplayObjectsFromWinRule[j].SaveSavedState();
						idsOfObjectsWhenGameWin.Add(gameplayObjectsFromWinRule[j].ID.ID);
					}
				}
			}

			for(int i = 0; i < gamePlayObjects.Length; i++)
			{
				// An object that sits in several unwon win rules appears in the id list more than
				// once, but one match is enough to skip it.
				if(!idsOfObjectsWhenGameWin.Contains(gamePlayObjects[i].ID.ID))
				{
					gamePlayObjects[i].Save();
				}
				else
				{
					Debug.Log("equal ids");
				}
			}
		}
		
		/// <summary>
		/// Builds the id list from the objects currently added to the inventory, writes
		/// InventoryList.xml, then saves every InventoryObject's own state.
		/// </summary>
		public void SaveInventoryData()
		{
			InventoryObject[] inventoryObjects = Inventory.Instance.AddedInventoryObjects;
			InventorySerialization inventorySerialization = new InventorySerialization();
			for(int i = 0; i < inventoryObjects.Length; i++)
			{
				inventorySerialization.inventoryObjectsIds.Add(inventoryObjects[i].ID.ID);
			}
			
			// The path uses forward slashes because WriteFile splits the folder off at the last
			// '/'.
			string inventoryPath = Path.Combine(Application.persistentDataPath, "SavedData/Inventory/InventoryList.xml");
			inventorySerialization.WriteFile(inventoryPath);
			
			SaveInventoryObjectsData();
		}
		
		protected void SaveInventoryObjectsData()
		{
			// Every InventoryObject saves its state, added or not; on the next load,
			// LoadInventoryObjectsData destroys any object that lacks a file.
			InventoryObject[] objects = (InventoryObject[])Resources.FindObjectsOfTypeAll(typeof (InventoryObject));
			foreach(var inventoryObject in objects)
			{
				inventoryObject.Save();
			}
		}

		/// <summary>
		/// E.g. "Minigames" clears SavedData/Minigames. Only top-level .xml files are deleted, and
		/// Directory.Delete throws if anything else remains inside the folder.
		/// </summary>
		public void RemoveFilesOfContainingFolder(string pathFolder)
		{
			string folderPath = Path.Combine(Application.persistentDataPath, "SavedData/" + pathFolder);
			if(Directory.Exists(folderPath))
			{
				string[] filesInDirectory = Directory.GetFiles(folderPath, "*.xml", SearchOption.TopDirectoryOnly);
				
				for(int i = 0; i < filesInDirectory.Length; i++)
				{
					File.Delete(filesInDirectory[i]);
				}

				Directory.Delete(folderPath);
			}
			else
			{
				Debug.Log("path = " + folderPath + " do not exist!");
			}
		}

		#endregion
	}
}

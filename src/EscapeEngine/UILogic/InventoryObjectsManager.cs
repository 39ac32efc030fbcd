/*
 * Keeps a row of UI cells in step with an Inventory: each held object sits in one cell, its
 * selection changes restyle that cell, and removal empties it. Awake subscribes before Start
 * builds the cells, so adds that arrive earlier find no empty cell and are skipped; Start then
 * replays AddedInventoryObjects. SortInventoryObjects closes gaps by shifting objects up one cell.
 * It runs after each add's animation when NeedSorting is set, and otherwise 0.1 seconds after a
 * removal.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class InventoryObjectsManager : MonoBehaviour
	{
		[SerializeField]
		private Inventory _inventory;

		[SerializeField]
		private InventoryCellBuilder _cellBuilder;

		/// <summary>
		/// Stays null without a cell builder, and then no object is ever placed.
		/// </summary>
		private List<UICellItemController> cellList;

		private void Awake()
		{
			_inventory.AddedObject += AddedObjectToInventory;
			_inventory.RemovedObject += RemovedObjectFromInventory;
		}

		private void Start()
		{
			if (_cellBuilder != null)
			{
				cellList = _cellBuilder.BuildCellsUIAndGetList();
			}
			for (int i = 0; i < _inventory.AddedInventoryObjects.Length; i++)
			{
				AddedObjectToInventory(_inventory.AddedInventoryObjects[i]);
			}
		}

		private void AddedObjectToInventory(InventoryObject item)
		{
			Debug.Log("add object to visual inventory");
			// An add is dropped when every cell is full or a cell already shows this object.
			if (IsEmptyCellInList() && !IsObjectInList(item))
			{
				int firstEmptyCellIndex = GetFirstEmptyCellIndex();
				float animationTime = 0f;
				// With NeedSorting the in-inventory animation time is used and
				// SortInventoryObjects is passed as the cell's callback; otherwise the
				// to-inventory time is used with no callback.
				if (_inventory.NeedSorting)
				{
					animationTime = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetAnimationInInventoryTime();
					cellList[firstEmptyCellIndex].PutObjectInCell(item, _inventory.GetSelectedObjectWithAddToInventoryAction(), animationTime, SortInventoryObjects);
				}
				else
				{
					animationTime = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetAnimationToInventoryTime();
					cellList[firstEmptyCellIndex].PutObjectInCell(item, _inventory.GetSelectedObjectWithAddToInventoryAction(), animationTime, null);
				}
				item.SelectionChanged += SelectObjectInInventory;
			}
		}

		private void RemovedObjectFromInventory(InventoryObject item)
		{
			int cellIndexWithCurrentObject = GetCellIndexWithCurrentObject(item);
			if (cellIndexWithCurrentObject >= 0)
			{
				item.SelectionChanged -= SelectObjectInInventory;
				cellList[cellIndexWithCurrentObject].GetObjectFromCell().IsVisible = false;
				cellList[cellIndexWithCurrentObject].RemoveInventoryObjectInformation();
				cellList[cellIndexWithCurrentObject].SetCellState(UICellItemController.CellVisualState.cell_empty);
			}
			// Runs by name 0.1 seconds later, whether or not the object had a cell.
			Invoke("CheckSorting", 0.1f);
		}

		private void CheckSorting()
		{
			if (!_inventory.NeedSorting)
			{
				SortInventoryObjects();
			}
		}

		/// <summary>
		/// A deselected cell goes back to full if it still holds the object; otherwise it is
		/// cleared to empty.
		/// </summary>
		private void SelectObjectInInventory(InventoryObject item, bool isSelected)
		{
			int cellIndexWithCurrentObject = GetCellIndexWithCurrentObject(item);
			if (cellIndexWithCurrentObject >= 0)
			{
				if (isSelected)
				{
					cellList[cellIndexWithCurrentObject].SetCellState(UICellItemController.CellVisualState.cell_selected);
					return;
				}
				if (cellList[cellIndexWithCurrentObject].IsCellFull())
				{
					cellList[cellIndexWithCurrentObject].SetCellState(UICellItemController.CellVisualState.cell_full);
					return;
				}
				cellList[cellIndexWithCurrentObject].RemoveInventoryObjectInformation();
				cellList[cellIndexWithCurrentObject].SetCellState(UICellItemController.CellVisualState.cell_empty);
			}
			else
			{
				Debug.Log("Incorrent cell index");
			}
		}

		private void OnDestroy()
		{
			_inventory.AddedObject -= AddedObjectToInventory;
			_inventory.RemovedObject -= RemovedObjectFromInventory;
			foreach (InventoryObject item in _inventory.AddedInventoryObjects)
				item.SelectionChanged -= SelectObjectInInventory;
			if (cellList != null)
			{
				cellList.Clear();
			}
		}

		private bool IsEmptyCellInList()
		{
			if (cellList == null || cellList.Count == 0)
			{
				return false;
			}
			for (int i = 0; i < cellList.Count; i++)
			{
				if (!cellList[i].IsCellFull())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns -1 when all cells are full; both callers check IsEmptyCellInList first.
		/// </summary>
		public int GetFirstEmptyCellIndex()
		{
			for (int i = 0; i < cellList.Count; i++)
			{
				if (!cellList[i].IsCellFull())
				{
					return i;
				}
			}
			Debug.Log("Empty cell was not founded");
			return -1;
		}

		private void Update()
		{
			if (Input.GetKeyUp(KeyCode.Space))
			{
				SortInventoryObjects();
			}
		}

		/// <summary>
		/// Example: with five cells holding objects in 0, 2 and 3, the walk starts at cell 2, whose
		/// object moves into cell 1. Cells 3 and 4 then each move only if the cell above reports
		/// not full. Only the last cell's move gets CleanEmpty as its completion callback.
		/// </summary>
		public void SortInventoryObjects()
		{
			Debug.Log("SORT");
			int cellsInInventoryCount = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetCellsInInventoryCount();
			int addedObjectsCount = _inventory.AddedInventoryObjects.Length;
			// Skipped for an empty inventory, for one holding at least the configured cell count,
			// or when no cell is free.
			if (addedObjectsCount == 0 || addedObjectsCount >= cellsInInventoryCount || !IsEmptyCellInList())
			{
				return;
			}
			int firstEmptyCellIndex = GetFirstEmptyCellIndex();
			// A free last cell has nothing below it to pull up.
			if (firstEmptyCellIndex >= cellList.Count - 1)
			{
				return;
			}
			for (int i = firstEmptyCellIndex + 1; i < cellList.Count; i++)
			{
				if (i != cellList.Count - 1)
				{
					MoveCellItemUp(i);
				}
				else
				{
					MoveCellItemUp(i, true);
				}
			}
		}

		/// <summary>
		/// Moves only from a full cell into a non-full cell above. The object's data is cleared
		/// here before the cell above takes it, and this cell's GameObject is passed where adds
		/// pass the selected scene object.
		/// </summary>
		public void MoveCellItemUp(int cellIndex, bool lastIndex = false)
		{
			if (cellIndex != 0 && !cellList[cellIndex - 1].IsCellFull() && cellList[cellIndex].IsCellFull())
			{
				InventoryObject objectFromCell = cellList[cellIndex].GetObjectFromCell();
				if (objectFromCell != null)
				{
					cellList[cellIndex].RemoveInventoryObjectInformation();
					cellList[cellIndex].SetCellState(UICellItemController.CellVisualState.cell_empty);
					float animationInInventoryTime = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings))).GetAnimationInInventoryTime();
					if (!lastIndex)
					{
						cellList[cellIndex - 1].PutObjectInCell(objectFromCell, cellList[cellIndex].gameObject, animationInInventoryTime, null);
					}
					else
					{
						cellList[cellIndex - 1].PutObjectInCell(objectFromCell, cellList[cellIndex].gameObject, animationInInventoryTime, CleanEmpty);
					}
				}
			}
		}

		/// <summary>
		/// Lets each cell unlock itself if it holds no objects.
		/// </summary>
		private void CleanEmpty()
		{
			for (int i = 0; i < cellList.Count; i++)
			{
				cellList[i].UnlockCellIfNotObjects();
			}
		}

		private bool IsObjectInList(InventoryObject item)
		{
			if (cellList == null || cellList.Count == 0)
			{
				return false;
			}
			for (int i = 0; i < cellList.Count; i++)
			{
				if (cellList[i].GetObjectFromCell() == item)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns -1 with a log line when no cell holds the object; callers skip negative indices.
		/// </summary>
		public int GetCellIndexWithCurrentObject(InventoryObject item)
		{
			for (int i = 0; i < cellList.Count; i++)
			{
				if (cellList[i].GetObjectFromCell() == item)
				{
					return i;
				}
			}
			Debug.Log("Object not found in cell list");
			return -1;
		}
	}
}

/*
 * Represents one inventory slot that holds at most one InventoryObject, sizes its three sprites
 * and collider, and shows its state through sprite names. PutObjectInCell either places the item
 * at once or animates it from the activating object, keeping the cell locked until the move helper
 * calls UnlockCell. Both paths end full or selected and then run the caller's callback.
 * IsCellFull, GetObjectFromCell and RemoveInventoryObjectInformation let the owner query and clear
 * the slot, and clicks are passed to the stored object unless the cell is empty or locked.
 */
using UnityEngine;
using System;

namespace EscapeEngine.UILogic
{
	public class UICellItemController : MonoBehaviour
	{
		/// <summary>
		/// cell_start is the first member, so it is the state field's default, and the first
		/// SetCellState call to any other state redraws the sprites. cell_lock draws like
		/// cell_empty but counts as full and blocks clicks.
		/// </summary>
		public enum CellVisualState
		{
			cell_start,
			cell_empty,
			cell_full,
			cell_selected,
			cell_lock
		}

		#region Serialize Variables
		[SerializeField]
		private UISprite leftCellSprite;
		[SerializeField]
		private UISprite cellSprite;
		[SerializeField]
		private UISprite rightCellSprite;
		#endregion

		#region Private Variables
		private CellVisualState currentCellState;
		private InventoryObject inventoryObjectInCell;
		private int objectInCellID;
		/// <summary>
		/// Kept so UnlockCell can run the caller's callback after the move animation finishes.
		/// </summary>
		private Action callbackPutObjectInInventory;
		#endregion

		#region Public Methods
		public void InitCell (int width, int height)
		{
			SetCellState (CellVisualState.cell_empty);
			Vector2 size = Vector2.zero;
			size.x = width;
			size.y = height;
			
			SetCellSize(width, height); 
			// The Vector2 converts to a Vector3 with z 0, so the collider gets zero depth.
			GetComponent<BoxCollider> ().size = size;
		}

		public void PutObjectInCell (InventoryObject item, GameObject activatingObject, float moveTime, Action callbackHandler = null)
		{
			// A cell is full only with a stored object and a full, selected or locked state. An
			// item offered here is then refused with a log, and its callback does not run.
			if (IsCellFull ()) {
				Debug.Log ("Cell is full, can't add new object");	
				return;
			}
			callbackPutObjectInInventory = callbackHandler;
			// UnlockCell and the completion callbacks read this field, so it is set before either runs.
			inventoryObjectInCell = item;
			MoveHelper itemMoveHelper = item.GetComponent<MoveHelper> ();	
			// The animated path needs all three conditions; otherwise the item jumps to the cell
			// at once.
			if ((item.NeedAnimation) && (itemMoveHelper != null) && (activatingObject != null)) {
				itemMoveHelper.StartMoveAnimation (activatingObject.transform.position, gameObject.transform.position, moveTime, UnlockCell);
				// Locked while the item moves, so clicks are ignored and no other item can be
				// placed.
				SetCellState (CellVisualState.cell_lock);
			} 
			else {
				item.transform.position = gameObject.transform.position;
				SetCellState (CellVisualState.cell_full);
				// selectWhenFinish is cleared as it is used, so the item is selected once, right
				// after it lands.
				if (item.selectWhenFinish) {
					item.selectWhenFinish = false;
					item.IsSelected = true;
					SetCellState (CellVisualState.cell_selected);
				}
				if (callbackHandler != null) {
					callbackHandler ();
				}
			}
		}

		private void UnlockCell ()
		{
			SetCellState (CellVisualState.cell_full);
			// Same select step as the instant path, run when the animation completes.
			if (inventoryObjectInCell.selectWhenFinish) {
				inventoryObjectInCell.selectWhenFinish = false;
				inventoryObjectInCell.IsSelected = true;
				SetCellState(CellVisualState.cell_selected);
			}
			if (callbackPutObjectInInventory != null) {
				callbackPutObjectInInventory ();
			}
		}

		public void UnlockCellIfNotObjects ()
		{
			// A stored item that was destroyed also compares equal to null, so the cell is reset
			// for it as well; a live item leaves the state unchanged.
			if (inventoryObjectInCell == null || inventoryObjectInCell.Equals(null)) {
				SetCellState (CellVisualState.cell_empty);
			}
		}

		public InventoryObject GetObjectFromCell ()
		{
			return inventoryObjectInCell;
		}

		public void RemoveInventoryObjectInformation ()
		{
			// Only the reference is dropped; the item's GameObject is not touched.
			inventoryObjectInCell = null;
			SetCellState (CellVisualState.cell_empty);
		}

		public void SetCellState (CellVisualState cellState)
		{
			// Repeating the current state returns early, so sprite names are not reassigned.
			if (currentCellState == cellState) {
				return;
			}
			currentCellState = cellState;
			switch (currentCellState) {
				case CellVisualState.cell_empty:
				{
					cellSprite.spriteName = "cell_empty_tile";
					leftCellSprite.spriteName = "cell_empty_side";
					rightCellSprite.spriteName = "cell_empty_side";
					break;
				}
				case CellVisualState.cell_full:
				{				
					cellSprite.spriteName = "cell_full_tile";
					leftCellSprite.spriteName = "cell_full_side";
					rightCellSprite.spriteName = "cell_full_side";
					break;
				}			
				case CellVisualState.cell_selected:
				{
					cellSprite.spriteName = "cell_selected_tile";
					leftCellSprite.spriteName = "cell_selected_side";
					rightCellSprite.spriteName = "cell_selected_side";
					break;
				}
				case CellVisualState.cell_lock:
				{
					cellSprite.spriteName = "cell_empty_tile";
					leftCellSprite.spriteName = "cell_empty_side";
					rightCellSprite.spriteName = "cell_empty_side";
					break;
				}
				default:
				{
					Debug.Log ("Incorrect cell visual state");
					break;
				}
			}

		}
		
		public void SetCellSize (int width, int height)
		{
			// Both sides are laid out using the left sprite's width. In integer arithmetic, width
			// 100 with 20-pixel sides gives a middle of 100 - (40 - 8) = 68, and sides at -39 and
			// +39 (50 - 10 - 1).
			int sideWidth = leftCellSprite.width;
			cellSprite.width = width - (sideWidth * 2 - 8);
			cellSprite.height = height;
			leftCellSprite.height = height;
			rightCellSprite.height = height;
			leftCellSprite.transform.localPosition = (Vector3.left * (width / 2 - sideWidth / 2 - 1));
			rightCellSprite.transform.localPosition = (Vector3.right * (width / 2 - sideWidth / 2 - 1));
		}

		public CellVisualState GetCellState ()
		{
			return currentCellState;
		}

		public bool IsCellFull ()
		{
			// A state alone is not enough: a cell_full state with a null object returns false.
			if (currentCellState == CellVisualState.cell_full || 
				currentCellState == CellVisualState.cell_selected ||
				currentCellState == CellVisualState.cell_lock) {
				if (inventoryObjectInCell != null) {				
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Private Methods

		private void OnClick ()
		{
			// Empty cells, and cells whose item is still moving in, ignore clicks.
			if (inventoryObjectInCell == null || currentCellState == CellVisualState.cell_lock) {
				return;
			}
			inventoryObjectInCell.OnClick();
		}

		#endregion
	}
}

/*
 * Sizes a grid panel to fit its children along the grid's start axis. Once a first child exists,
 * each cell takes the panel's full cross size and the first child's size along the axis, and the
 * panel grows to hold every child plus spacing and padding. Optional caps then clamp the cell, and
 * only after that is the GridLayoutGroup switched on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIPanelStretch : MonoBehaviour 
{
	// Optional max cell size to override panel width/height size, for looks
	public int maxCellSizeX;
	public int maxCellSizeY;
	
	/// <summary>
	/// Runs as a coroutine so it can wait, a frame at a time, for the children to be created before
	/// measuring them.
	/// </summary>
	IEnumerator Start() 
	{
		RectTransform rectTrans = GetComponent<RectTransform>();
		GridLayoutGroup grid = GetComponent<GridLayoutGroup>(); // Must have a GridLayoutGroup attached for this script to work

		if(rectTrans != null && grid != null)
		{
			// Wait until endframe to ensure the children's RectTransforms have been set
			while(transform.childCount <= 0)
				yield return new WaitForEndOfFrame();

			// Take the height of a child, times by the number of the children + spacing, + top and bottom padding and set this height
			RectTransform child = transform.GetChild(0).GetComponent<RectTransform>();

			// Only the first child is measured, so every child is treated as the same size as it.
			switch(grid.startAxis)
			{
			case GridLayoutGroup.Axis.Vertical:
				grid.cellSize = new Vector2(rectTrans.rect.width, child.rect.height);

				float newHeight = child.rect.height * transform.childCount;
				// Example: a child 50 high, 4 children, 10 spacing and padding of 5 top and 5
				// bottom give 50*4 + 3*10 + 5 + 5 = 240.
				newHeight += (transform.childCount - 1) * grid.spacing.y + grid.padding.top + grid.padding.bottom;
				
				rectTrans.sizeDelta = new Vector2(rectTrans.sizeDelta.x, newHeight);
				break;
				
			case GridLayoutGroup.Axis.Horizontal:
				grid.cellSize = new Vector2(child.rect.width, rectTrans.rect.height);

				float newWidth = child.rect.width * transform.childCount;
				newWidth += (transform.childCount - 1) * grid.spacing.x + grid.padding.left + grid.padding.right;
				
				rectTrans.sizeDelta = new Vector2(newWidth, rectTrans.sizeDelta.y);
				break;
			}

			// Optional max cell size
			if(maxCellSizeX > 0)
			{
				// The caps run after the panel size has been set, so the panel is sized from the
				// uncapped child size even when the cell ends up smaller.
				if(grid.cellSize.x > maxCellSizeX) grid.cellSize = new Vector2(maxCellSizeX, grid.cellSize.y);
			}

			if(maxCellSizeY > 0)
			{
				if(grid.cellSize.y > maxCellSizeY) grid.cellSize = new Vector2(grid.cellSize.x, maxCellSizeY);
			}		

			// Enable the GridLayoutGroup now everything is calculated
			grid.enabled = true;
		}
	}
}

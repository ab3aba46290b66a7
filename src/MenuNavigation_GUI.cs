using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuNavigation_GUI : MonoBehaviour
{
	//Sets navigation direction for this navigation script instance
	public enum NavDirection { Vertical, Horizontal, Both };
	public NavDirection direction;
	
	public bool wrapHighlight;
	public bool invert;
	/// <summary>
	/// The setter also collapses the highlight to an empty rect.
	/// </summary>
	public bool canUse
	{
		get
		{
			return m_canUse;
		}
		set
		{
			m_canUse = value;
			rHighlight = new Rect(0, 0, 0, 0);
		}
	}
	public Texture2D buttonHighlight;
	public Vector2 vHighlightOffset = new Vector2(0, 0);
	public int buttonPosition { get { return TableIndex; } }
	public int ColumnIndex { get { return mColumnIndex; } }
	public int RowIndex { get { return mRowIndex; } }
	/// <summary>
	/// Flattened position, e.g. row 1, column 2 with ColumnMax(1) = 3 gives 1 + 2 + 3*1 = 6; -1
	/// when the row is out of range.
	/// </summary>
	public int TableIndex
	{
		get
		{
			int index = 0;
			// ColumnMax here also updates mLastColMaxRow, so reading this property changes which
			// row ColumnMax falls back to.
			if (RowIndex >= 0 && RowIndex <= RowMax())
				index = RowIndex + ColumnIndex + (ColumnMax(RowIndex) * RowIndex);
			else
				index = -1;
			return index;
		}
	}
	
	public List<NavigationRow> rows = new List<NavigationRow>();
	public List<RemoveableObjects> removable = new List<RemoveableObjects>();
	
	Rect rHighlight = new Rect(0, 0, 0, 0);
	bool m_canUse = true;
	bool startedButton;
	bool bGlobalError;
	
	//Focus control/remove
	List<Vector2> mSkippedIndex = new List<Vector2>();
	List<Vector2> mHistory = new List<Vector2>();
	
	//Input shorthand vars
	float LS_X, LS_Y, DP_X, DP_Y;
	
	//Indexes
	int mRowIndex, mColumnIndex, mTotalItems, mLastColMaxRow, mLastRow, mLastCol;
	
	//Defines the enum used to configure platform items to remove in the editor
	[System.Serializable]
	public class RemoveableObjects
	{
		/// <summary>
		/// Only All and Android remove an entry; the other platform values are accepted but change
		/// nothing.
		/// </summary>
		public enum UnityPlatforms { All, Standalone_All, Standalone_Win, Standalone_OSX, Standalone_Linux, Webplayer, iOS, Android };
		public UnityPlatforms uPlatforms;
		/// <summary>
		/// x is the row index and y the column index, matching the (row, column) pairs stored in
		/// mSkippedIndex.
		/// </summary>
		public Vector2 btnToRemove = new Vector2(0, 0);
	}
	
	//GUI button action class
	[System.Serializable]
	public class GUIButton
	{
		public MonoBehaviour script;
		public string method = string.Empty;
	}
	
	//Attaches scripts and methods to row items, per row. This is indexed along with the rows and columns,
	//so you can have a standard 3 row vertical menu and just attach methods to the first and third rows to emulate
	//an extra item without needing to give it another row/column. 
	[System.Serializable]
	public class NavigationRow
	{
		public List<Rect> columns = new List<Rect>();
		public List<GUIButton> gButtons = new List<GUIButton>();
	}
	
	void Start()
	{
		// Requires buttonHighlight to be assigned, since its width and height are read before any
		// other setup.
		rHighlight = new Rect(0, 0, buttonHighlight.width, buttonHighlight.height);
		SetupRemovableObjects();
		// Runs after the removable setup, so the setter's reset of rHighlight is overwritten again
		// by SetInitialPosition.
		canUse = false;
		// Must come before SetInitialPosition so the padded cells are already skipped when the
		// first valid index is chosen.
		MakeColumnsEqual();
		SetInitialPosition();
	}
	
	//Deals with cancelling out rects that have been marked to be skipped
	void SetupRemovableObjects()
	{
		//Count total Rects
		if (rows.Count > 0)
		{
			// Only row 0 decides whether any cells are counted; if it is empty, the total is -1
			// even when later rows have columns.
			if (rows[0].columns.Count > 0)
			{
				for (int i = 0; i < rows.Count; i++)
					mTotalItems += rows[i].columns.Count;
			}
			else
				mTotalItems = -1;
		}
		else
			mTotalItems = -1;
		
		//Throw error if all objects are to be skipped due to platform limits
		if (removable.Count == mTotalItems)
		{
			// Compares the number of removal entries, not distinct cells, so duplicates or
			// non-Android platform entries can trigger this while cells remain.
			Debug.LogError("MenuNavigation: Everything is set to be skipped! You need at least 1 object available!!!");
			bGlobalError = true;
			return;
		}

		//Cycle through each removable element and cancel out its rect
		for (int i = 0; i < removable.Count; i++)
		{
			int rowIndex = (int)removable[i].btnToRemove.x;
			int colIndex = (int)removable[i].btnToRemove.y;
			
			//Check for valid index
			if (rowIndex > RowMax() || rowIndex < 0)
			{
				Debug.LogError("MenuNavigation: Removable Button " + i + " has an invalid row index!!!");
				bGlobalError = true;
				// Stops at the first bad entry, so later removals in the list are never applied.
				break;
			}
			if (colIndex > ColumnMax(rowIndex) || colIndex < 0)
			{
				Debug.LogError("MenuNavigation: Removable Button " + i + " has an invalid column index!!!");
				bGlobalError = true;
				break;
			}
			
			//Clear out stuff
			if (rowIndex <= RowMax() && colIndex <= ColumnMax(rowIndex))
			{
				//Change rect so that it is basically invisible, but still able to be highlighted
				switch(removable[i].uPlatforms)
				{
					//Remove on any platform
					case RemoveableObjects.UnityPlatforms.All:
						// A zero rect keeps the cell in the grid so indexes stay aligned, but it
						// draws nothing and the index is recorded as skipped.
						rows[rowIndex].columns[colIndex] = new Rect(0, 0, 0, 0);
						mSkippedIndex.Add(removable[i].btnToRemove);
						break;
					//Standalone platforms
					case RemoveableObjects.UnityPlatforms.Standalone_All:
						break;
					case RemoveableObjects.UnityPlatforms.Standalone_Win:
						break;
					case RemoveableObjects.UnityPlatforms.Standalone_OSX:
						break;
					case RemoveableObjects.UnityPlatforms.Standalone_Linux:
						break;
					case RemoveableObjects.UnityPlatforms.Webplayer:
						break;
					case RemoveableObjects.UnityPlatforms.iOS:
						break;
					case RemoveableObjects.UnityPlatforms.Android:
						rows[rowIndex].columns[colIndex] = new Rect(0, 0, 0, 0);
						mSkippedIndex.Add(removable[i].btnToRemove);
						break;
					
				}
			}
		}
	}
	
	//New checks if columns aren't all the same size in each row. If unable to match, then it
	//adds those columns to the skipped list so that they don't get accessed accidentally during 
	//movement at runtime.
	void MakeColumnsEqual()
	{
		List<int> columnCount = new List<int>();
		
		//Add column counts
		for (int i = 0; i < rows.Count; i++)
			if (rows[i] != null)
				columnCount.Add(rows[i].columns.Count);
		
		if (columnCount.Count == 0)
			return;
		
		// Sorting ascending puts the widest row last, e.g. counts 3, 1, 4 give a maximum of 4.
		columnCount.Sort();
		
		//Get the max column count
		int iMaxColumns = columnCount[columnCount.Count-1];
		columnCount.Clear();	//Get rid of redundant list
		
		for (int i = 0; i < rows.Count; i++)
		{
			if (rows[i] != null && rows[i].columns.Count < iMaxColumns)	//Get the rows that have less columns than the max 
			{
				int iMissing = rows[i].columns.Count;		 	//Grab the total count of columns
				// A row of 2 columns in a 4-wide grid adds (row, 2) and (row, 3), so movement
				// never lands past a short row's end.
				for (int j = iMissing; j < iMaxColumns; j++)	//Start at the columns limit and push that column into the skip list
					mSkippedIndex.Add(new Vector2(i, j));   
			}
		}
	}
	
	//Sets the position of the first highlight so that you don't have to start at the 'default'
	//position of 0, 0.
	void SetInitialPosition()
	{
		if (rows.Count == 0)
		{
			Debug.LogError("MenuNavigation: You have not set any rows! You need at least one row.");
			bGlobalError = true;
			return;
		}
		
		//Check each row to see if there isn't a proper number of columns so GUI doesn't get haywire
		bool hasBadRow = false;
		int iBadRow = -1;
		for (int i = 0; i < rows.Count; i++)
		{
			if (rows[i] != null)
			{
				if (rows[i].columns.Count == 0)
				{	
					// Only the last empty row found is reported; any empty row blocks
					// initialisation.
					hasBadRow = true;
					iBadRow = i;
				}
			}
		}
		
		//Throw error and bail
		if (hasBadRow)
		{
			Debug.LogError("MenuNavigation: Row " + iBadRow.ToString() + " has a column count of zero! You need at least one column in a row.");
			bGlobalError = true;
			return;
		}
		
		// If every cell is skipped this returns (0, 0), which may itself be a skipped cell.
		Vector2 vIndex = FindFirstValidIndex();
		mRowIndex = (int)vIndex.x;
		mColumnIndex = (int)vIndex.y;
		// Seeds the history so CheckForValidIndex always has a last good position to fall back on.
		mHistory.Add(vIndex);
		MoveHighlight(rows[mRowIndex].columns[mColumnIndex]);
	}
	
	void OnGUI()
	{
		//Cycle through each row
		for (int i = 0; i < rows.Count; i++)
		{
			//Cycle through each column of the current row
			for (int j = 0; j < rows[i].columns.Count; j++)
			{
				//Invoke the scripts methods when the button is pressed
				if(GUI.Button(rows[i].columns[j], "Button")) 
				{
					mRowIndex = i;
					mColumnIndex = j;
					InvokeCurrentButton();
				}
			}
		}
		
		//Place the highlight on top
		GUI.Label(rHighlight, buttonHighlight);
	}
	
	//Method called to invoke the scripts methods if there are buttons on rows/columns. This is predominantly
	//set up because of the lack of passing methods to buttons in Unity -- so it can be called outside of the method
	//OnGUI -- which means that if you had a method called on OnGUI, it will produce and error.
	public void InvokeCurrentButton()
	{
		//Make sure there are buttons etc assigned in the list, and that the script/method is valid. 
		if (rows[mRowIndex].gButtons.Count > 0 && mColumnIndex+1 <= rows[mRowIndex].gButtons.Count && 
		    rows[mRowIndex].gButtons[mColumnIndex] != null && rows[mRowIndex].gButtons[mColumnIndex].script != null &&
		    rows[mRowIndex].gButtons[mColumnIndex].method != string.Empty)
		{
			// SendMessage looks the method up by name at runtime; a misspelled name is not caught
			// here.
			rows[mRowIndex].gButtons[mColumnIndex].script.SendMessage(rows[mRowIndex].gButtons[mColumnIndex].method);
		}
	}
	
	//Process input for movement
	void Update()
	{
		//If there is an error we bail
		if (bGlobalError || !canUse || rows.Count == 0) 
			return;
		
		//Bail if rows are still invalid. GUI interesting does weird things if there are no columns.
		bool hasBadRow = false;
		for (int i = 0; i < rows.Count; i++)
		{
			if (rows[i] != null)
			{
				if (rows[i].columns.Count == 0)
					hasBadRow = true;
			}
		}	
		if (hasBadRow)
			return;
		
		switch(direction)
		{
			//Vertical-limited navigation
			case NavDirection.Vertical:
				LS_Y = Get_LS_Y();
				DP_Y = Get_DP_Y();
				CheckVertical();
				// Vertical mode moves along the columns of the current row; up is treated as a
				// decrease.
				if (Input.GetKeyDown(KeyCode.UpArrow))		UpdateColumn(true);
				if (Input.GetKeyDown(KeyCode.DownArrow))	UpdateColumn(false);
				break;
			//Horizontal-limited navigation
			case NavDirection.Horizontal:
				LS_X = Get_LS_X();
				DP_X = Get_DP_X();
				CheckHorizontal();
				// Left is a decrease here, while the stick path in DelayButtonChange inverts the
				// flag for horizontal movement.
				if (Input.GetKeyDown(KeyCode.LeftArrow))	UpdateColumn(true);
				if (Input.GetKeyDown(KeyCode.RightArrow))	UpdateColumn(false);
				break;
			
			//Multidimensional horizontal navigation
			case NavDirection.Both:
				LS_X = Get_LS_X();
				LS_Y = Get_LS_Y();
				DP_X = Get_DP_X();
				DP_Y = Get_DP_Y();
				CheckVertical();
				CheckHorizontal();
				if (Input.GetKeyDown(KeyCode.UpArrow))		UpdateRow(true);
				if (Input.GetKeyDown(KeyCode.DownArrow))	UpdateRow(false);
				if (Input.GetKeyDown(KeyCode.LeftArrow))	UpdateColumn(true);
				if (Input.GetKeyDown(KeyCode.RightArrow))	UpdateColumn(false);
				break;
		}
		
		// Called every frame to keep the highlight on the current cell even when nothing moved.
		MoveHighlight(rows[mRowIndex].columns[mColumnIndex]);
		if (mRowIndex != mLastRow || mColumnIndex != mLastCol)
		{
			// History holds at most four entries; the oldest is dropped before adding a changed
			// position.
			if (mHistory.Count > 3)
				mHistory.RemoveAt(0);
			mHistory.Add(new Vector2(mRowIndex, mColumnIndex));
		}
		mLastRow = mRowIndex;
		mLastCol = mColumnIndex;
	}
	
	//Checks to see if the player is pressing the direction to change a button and moves the index accordingly
	void CheckHorizontal()
	{
		// 0.9 acts as a dead zone, so only a near-full tilt starts a move; startedButton blocks a
		// second coroutine while one is still waiting.
		if (LS_X >= 0.9f || DP_X >= 0.9f)
		{
			if (startedButton)
				return;

			StartCoroutine(DelayButtonChange(true));
		}
		
		if (LS_X <= -0.9f || DP_X <= -0.9f)
		{
			if (startedButton) 
				return;
			
			StartCoroutine(DelayButtonChange(false));
		}
	}
	
	//Changes buttons specifically vertically if the player is pressing that direction
	void CheckVertical()
	{
		if (LS_Y >= 0.9f || DP_Y >= 0.9f)
		{
			if (startedButton)
				return;
	
			StartCoroutine(DelayButtonChange(true));
		}
		
		if (LS_Y <= -0.9f || DP_Y <= -0.9f)
		{
			if (startedButton) 
				return;
			
			StartCoroutine(DelayButtonChange(false));
		}
	}

	//Moves the actual highlighted rect to the current index
	public void MoveHighlight(Rect location)
	{
		rHighlight = new Rect(location.x - vHighlightOffset.x, location.y - vHighlightOffset.y, 
			buttonHighlight.width, buttonHighlight.height);
	}

	//YIELD! Control the input so it doesn't zoom through buttons like its on crack...way too related to time waster patterns,
	//so we changed the input to a consistent time wait to improve navigation by a long shot. If you hold the button down
	//it continues to auto navigate due to passing back to itself again. Pretty cool!
	public IEnumerator DelayButtonChange(bool decrease)
	{
		// Cleared only after a wait, so a repeated move needs the stick to be held past 0.1
		// seconds.
		startedButton = true;
		switch(direction)
		{
			case NavDirection.Vertical:
				// Moves once immediately, then only waits; Update starts the next
				// coroutine after startedButton clears, which produces the auto-repeat.
				UpdateColumn(decrease);
				if (decrease ? (LS_Y >= 0.9f || DP_Y >= 0.9f) : (LS_Y <= -0.9f || DP_Y <= -0.9f))
				{
					yield return new WaitForSeconds(0.1f);
					startedButton = false;
				}
				break;
				
			case NavDirection.Horizontal:
				UpdateColumn(!decrease);
				if (decrease ? (LS_X >= 0.9f || DP_X >= 0.9f) : (LS_X <= -0.9f || DP_X <= -0.9f))
				{
					yield return new WaitForSeconds(0.1f);
					startedButton = false;
				}
				break;
				
			case NavDirection.Both:
				if (decrease)
				{
					while (LS_X >= 0.9f || DP_X >= 0.9f)
					{
						// The coroutine ends once it clears startedButton, so Update starts the
						// next move and only one coroutine runs at a time.
						UpdateColumn(!decrease);
						yield return new WaitForSeconds(0.1f);
						startedButton = false;
						yield break;
					}
					while (LS_Y >= 0.9f || DP_Y >= 0.9f)
					{
						UpdateRow(decrease);
						yield return new WaitForSeconds(0.1f);
						startedButton = false;
						yield break;
					}
				}
				else
				{
					while (LS_X <= -0.9f || DP_X <= -0.9f)
					{
						UpdateColumn(!decrease);
						yield return new WaitForSeconds(0.1f);
						startedButton = false;
						yield break;
					}
					while (LS_Y <= -0.9f || DP_Y <= -0.9f)
					{
						UpdateRow(decrease);
						yield return new WaitForSeconds(0.1f);
						startedButton = false;
						yield break;
					}
				}
				break;
		}
	}
	
	//Handles the updating of the row index and invokes the check for valid indexes
	void UpdateRow(bool decrease)
	{
		//Check if its supposed to go inverted
		if (invert)	
			decrease = !decrease;
			
		if (decrease)
		{
			mRowIndex--;
			CheckForValidIndex(false, decrease);
		}
		else
		{
			mRowIndex++;
			CheckForValidIndex(false, decrease);
		}
	}
	
	//Handles the updating of the column index and invokes the check for valid indexes
	void UpdateColumn(bool decrease)
	{
		//Check if its supposed to go inverted
		if (invert)	
			decrease = !decrease;
			
		if (decrease)
		{
			mColumnIndex--;
			CheckForValidIndex(true, decrease);
		}
		else
		{
			mColumnIndex++;
			CheckForValidIndex(true, decrease);
		}
	}
	
	//Check to make sure we have what we wanted and nothing bad happened during the row/column change
	void CheckForValidIndex(bool column, bool decrease)
	{
		// The working copies are changed by the search, and the fields are only written at the
		// end.
		int iCol = mColumnIndex;
		int iRow = mRowIndex;
		Vector2 vValidIndex = new Vector2(0, 0);
		
		//First create the overall valid index to work off
		if (mSkippedIndex.Count > 0)
		{
			// The search runs once per skipped entry, each time starting from the result of the
			// previous pass, so one call can step past several skipped cells.
			for (int i = 0; i < mSkippedIndex.Count; i++)
			{
				//Catch case by getting a new valid index
				if (iRow == mSkippedIndex[i].x && iCol == mSkippedIndex[i].y)
				{
					//Get Next valid index
					if (column)
					{
						vValidIndex = GetNextValidIndex(true, column, decrease, iRow, iCol);
						iCol = (int)vValidIndex.y;
					}
					else 
					{
						vValidIndex = GetNextValidIndex(true, column, decrease, iRow, iCol);
						iRow = (int)vValidIndex.x;
					}
				}
				else
				{
					//Get Next valid index
					if (column)
					{
						vValidIndex = GetNextValidIndex(false, column, decrease, iRow, iCol);
						iCol = (int)vValidIndex.y;
					}
					else 
					{
						vValidIndex = GetNextValidIndex(false, column, decrease, iRow, iCol);
						iRow = (int)vValidIndex.x;
					}
				}
			}	
		}
		else
		{
			if (column)
			{
				vValidIndex = GetNextValidIndex(false, column, decrease, iRow, iCol);
				iCol = (int)vValidIndex.y;
			}
			else 
			{
				vValidIndex = GetNextValidIndex(false, column, decrease, iRow, iCol);
				iRow = (int)vValidIndex.x;
			}
		}
		
		//Check for valid index
		if (IsBadIndex(iRow, iCol))
		{
			// Falls back to the last recorded position when the result is still skipped, so the
			// highlight never rests on a removed cell.
			int iLast = mHistory.Count - 1;
			iRow = (int)mHistory[iLast].x;
			iCol = (int)mHistory[iLast].y;
		}
		
		//Update values
		mColumnIndex = iCol;
		mRowIndex = iRow;
	}
	
	//Creates the new Rect target that we wish to use based on whether its grabbing from the skipped list or not
	//
	//Parameters:
	//1. skipped:	Bool that determines whether this call is happening if the original rect is marked as skipped
	//2. column:	Bool that determines whether this call is supposed to affect the row or column index
	//3. decrease:	Bool that determines if the user has requested an increase or decrease of the current index
	//4/5. iRow/iCol: These are the current 'valid' indexes for either the rows or columns index
	Vector2 GetNextValidIndex(bool skipped, bool column, bool decrease, int iRow, int iCol)
	{
		Vector2 vIndex = new Vector2(0, 0);
		bool bFound = false;
		bool resetIndex = false;
		
		if (column && decrease)
		{
			//Account for going negative and wrapping
			if (skipped && wrapHighlight && iCol <= 0)
				iCol = ColumnMax(iRow);
			else if (!skipped && wrapHighlight && iCol < 0)
				iCol = ColumnMax(iRow);

			//Set index value
			for (int i = iCol; i >= 0; i--)
			{
				if (bFound) break; //Break if we found the index

				//Get new column count when switching rows
				if (resetIndex)
				{
					i = ColumnMax(iRow);
					resetIndex = false;
				}

				if (!IsBadIndex(iRow, i))
				{
					//Set index data
					vIndex = new Vector2(iRow, i);
					bFound = true;
					break;
				}
				else
				{
					// Without wrapping, hitting the left edge on a skipped cell bounces one step
					// right of the starting column.
					if (i <= 0 && !wrapHighlight)
					{
						//Go forward a step
						vIndex = new Vector2(iRow, iCol+1);
						bFound = true;
						break;
					}
					else if (i <= 0 && wrapHighlight)
					{
						resetIndex = true;
						// Restarts from the row's last column; the loop's i-- then begins at
						// ColumnMax - 1, and resetIndex sets it back to ColumnMax on the next
						// pass.
						i = ColumnMax(iRow);
					}
				}
			}
		}
		//Start forward-based navigation
		else if (column && !decrease)
		{
			//Account for going over the ranges of the rows
			if (skipped && wrapHighlight && iCol >= (ColumnMax(iRow)))
				iCol = 0; 
			else if (!skipped && wrapHighlight && iCol > ColumnMax(iRow))
				iCol = 0;
			else if (!skipped && !wrapHighlight && iCol > ColumnMax(iRow))
				iCol = ColumnMax(iRow);
			
			//Set index value
			for (int i = iCol; i < rows[iRow].columns.Count; i++)
			{
				if (bFound) break; //Break if we found the index

				//Get new column count when switching rows
				if (resetIndex)
				{
					i = 0;
					resetIndex = false;
				}
			
				if (!IsBadIndex(iRow, i))
				{
					//Set index data
					vIndex = new Vector2(iRow, i);
					bFound = true;
					break;
				}
				else
				{
					// Without wrapping, a skipped last column bounces one step back toward the
					// start.
					if (i >= ColumnMax(iRow) && !wrapHighlight)
					{
						//Go backwards a step
						vIndex = new Vector2(iRow, iCol-1);
						bFound = true;
						break;
					}
					else if (i >= ColumnMax(iRow) && wrapHighlight)
						resetIndex = true;
				}
			}
		}
		//Start down-based navigation
		else if (!column && decrease)
		{
			//Account for going negative and wrapping
			if (skipped && wrapHighlight && iRow <= 0)
				iRow = RowMax();
			else if (!skipped && wrapHighlight && iRow < 0)
				iRow = RowMax();
			
			//Set index value
			for (int i = iRow; i >= 0; i--)
			{
				if (bFound) break; //Break if we found the index
				
				//Get new column count when switching rows
				if (resetIndex)
				{
					i = RowMax();
					resetIndex = false;
				}
			
				if (!IsBadIndex(i, iCol))
				{
					//Set index data
					vIndex = new Vector2(i, iCol);
					bFound = true;
					break;
				}
				else
				{
					if (i <= 0 && !wrapHighlight)
					{
						//Go forward a step
						vIndex = new Vector2(iRow + 1, iCol);
						bFound = true;
						break;
					}
					else if (i <= 0 && wrapHighlight)
					{
						resetIndex = true;
						i = RowMax();
					}
				}
			}
		}
		//Start up-based navigation
		else if (!column && !decrease)
		{
			//Account for going over the ranges of the rows
			if (skipped && wrapHighlight && iRow >= RowMax())
				iRow = 0; 
			else if (!skipped && wrapHighlight && iRow > RowMax())
				iRow = 0;
			else if (!skipped && !wrapHighlight && iRow > RowMax())
				iRow = RowMax();
			
			//Set index value
			for (int i = iRow; i < rows.Count; i++)
			{
				if (bFound) break; //Break if we found the index
				
				//Get new column count when switching rows
				if (resetIndex)
				{
					i = 0;
					resetIndex = false;
				}
			
				if (!IsBadIndex(i, iCol))
				{
					//Set index data
					vIndex = new Vector2(i, iCol);
					bFound = true;
					break;
				}
				else
				{
					// Rows are checked against the current column only, so a row shorter than that
					// column depends on the padded skip entries from MakeColumnsEqual.
					if (i >= RowMax() && !wrapHighlight)
					{
						//Go backwards a step
						vIndex = new Vector2(iRow - 1, iCol);
						bFound = true;
						break;
					}
					else if (i >= RowMax() && wrapHighlight)
						resetIndex = true;
				}
			}
		}
		
		//.....return sunshine.
		return vIndex;
	}
	
	//Returns whether an index is skipped or not
	bool IsBadIndex(int row, int column)
	{
		Vector2 index = new Vector2(row, column);
		return IsBadIndex(index);
	}
	bool IsBadIndex(Vector2 index)
	{
		bool found = false;
		
		// Linear scan over all skipped entries; duplicate entries are harmless because the result
		// is just true or false.
		for (int i = 0; i < mSkippedIndex.Count; i++)
			if (index.x == mSkippedIndex[i].x && index.y == mSkippedIndex[i].y)
				found = true;
		
		return found;
	}
	
	//Returns the first valid index from the top
	Vector2 FindFirstValidIndex()
	{
		Vector2 vIndex = new Vector2(0, 0);
		bool bFound = false;
	
		//Cycle through each row
		for (int i = 0; i < rows.Count; i++)
		{
			if (bFound) break;
		
			//Cycle through each column and find the first good index
			for (int j = 0; j < rows[i].columns.Count; j++)
			{
				if (!IsBadIndex(i, j))
				{
					//Set index data
					vIndex = new Vector2(i, j);
					bFound = true;
					break;
				}
			}
		}
		
		return vIndex;
	}
	
	//Public method to invoke so that the script will reset its positions when enabled. Because the script
	//lives in the GUI we don't have OnEnable to reset it when popups actually enable again.
	public void Reset() { Reset(true); }
	public void Reset(bool resetBoth)
	{
		// Starts at the first row with a cell left; a removed first cell is passed over as a move
		// to the right would.
		mColumnIndex = 0;
		if (resetBoth) mRowIndex = (int)FindFirstValidIndex().x;
		if (IsBadIndex(mRowIndex, mColumnIndex)) CheckForValidIndex(true, false);
	}
	
	//Depending on the last row accessed, returns the maximum value of the columns. If out of bounds will return the last 
	//maximum value, or try and get the value of the last maximum row. This is used so that when wrapping in rows of different sizes,
	//you will (hopefully) wrap into an item in the row above the maximum size so it will be a valid index, and reduce
	//the number of times CheckForValidIndex has to run.
	int ColumnMax(int rowIndex)
	{
		//Get the total number in the last row of columns, or the last accessed
		if (rowIndex < 0 || rowIndex > RowMax())	return rows[mLastColMaxRow].columns.Count - 1;
		
		//Update the last maximum row accessed and return the columns count on that row
		mLastColMaxRow = rowIndex;
		return rows[rowIndex].columns.Count - 1;
	}
	
	//Gets the total amount of available rows
	int RowMax() { return rows.Count - 1; }
	
	//Gets the raw axis value of the X axis using the left stick
	float Get_LS_X()
	{
		// Reads the input manager's Horizontal axis, which may be smoothed, so it can take a few
		// frames to pass 0.9.
		return Input.GetAxis("Horizontal");
	}
	//Gets the rax axis value of the Y axis using the left stick
	float Get_LS_Y()
	{
		return Input.GetAxis("Vertical");
	}
	//Gets the X axis value of the D-pad (unused)
	float Get_DP_X()
	{
		// Always 0, so the D-pad conditions in the checks never fire.
		return 0;
	}
	//Gets the Y axis value of the D-pad (unused)
	float Get_DP_Y()
	{
		return 0;
	}
}

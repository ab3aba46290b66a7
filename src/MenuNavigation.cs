/*
 * Moves a highlight Transform over a grid of scene Transforms laid out as rows of columns, driven
 * by the arrow keys and by the "Horizontal" and "Vertical" input axes. Start counts the cells and
 * puts hidden removable buttons and the padding cells of short rows into a skip list. It then
 * checks the grid and places the highlight on the first cell that is not skipped. Each Update
 * reads input, and UpdateRow or UpdateColumn steps an index and passes it to CheckForValidIndex.
 * That method uses GetNextValidIndex and IsBadIndex to walk past skipped cells, wraps when
 * wrapHighlight is set, and falls back to the last history entry. A held stick moves through
 * DelayButtonChange coroutines gated by startedButton, and nothing responds until canUse is set
 * true, because Start sets it false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Menu navigation helper, for use with scene objects that have a specific order.
/// Simply add this script to a parent object of the objects you want to navigate
/// through and assign them to the list.
/// </summary>
[AddComponentMenu("Obmetec/MenuNavigation")]
public class MenuNavigation : MonoBehaviour {

  /// <summary>
  /// One row of the grid; each list entry is a column, and its Transform's position is where the
  /// highlight is placed.
  /// </summary>
  [System.Serializable]
  public class NavigationRow
  {
    public List<Transform> columns = new List<Transform>();
  }

/// <summary>
/// A cell to hide, where btnToRemove.x is the row and btnToRemove.y the column, both cast to int
/// when used.
/// </summary>
[System.Serializable]
  public class RemoveableObjects
  {
    /// <summary>
    /// All is 0, so a new entry defaults to All.
    /// </summary>
    public enum UnityPlatforms
    {
      All = 0,
      Standalone_All = 1,
      Standalone_Win = 2,
      Standalone_OSX = 3,
      Standalone_Linux = 4,
      Webplayer = 5,
      iOS = 6,
      Android = 7
    }
    public UnityPlatforms uPlatforms;
    public Vector2 btnToRemove = new Vector2(0, 0);
  }

  /// <summary>
  /// Vertical and Horizontal move only the column index; Both moves rows with up/down and columns
  /// with left/right.
  /// </summary>
  public enum NavDirection
	{
		Vertical,
		Horizontal,
		Both
	}

  /// <summary>
  /// Backing field for canUse; it starts true, but Start sets canUse false.
  /// </summary>
  bool m_canUse = true;
  public NavDirection direction;
  public List<NavigationRow> rows = new List<NavigationRow>();
  public List<RemoveableObjects> removable = new List<RemoveableObjects>();
  /// <summary>
  /// When true, a move past either end of a row or column continues from the other end.
  /// </summary>
  public bool wrapHighlight = false;
  /// <summary>
  /// Flips the direction of every step in UpdateRow and UpdateColumn, for keys and stick alike.
  /// </summary>
  public bool invert = false;
  public Transform buttonHighlight;

  /// <summary>
  /// Cells, as (row, column), that navigation never lands on: deactivated removable buttons plus
  /// padding cells beyond the end of shorter rows. Entries are matched by exact float equality with
  /// int indices.
  /// </summary>
  List<Vector2> mSkippedIndex = new List<Vector2>();
  /// <summary>
  /// Recent selections; the newest entry is the fallback when a move ends on a skipped cell. Update
  /// caps it at four entries.
  /// </summary>
  List<Vector2> mHistory = new List<Vector2>();
  /// <summary>
  /// True while a DelayButtonChange coroutine owns stick input; CheckHorizontal and CheckVertical
  /// start no other coroutine while it is set.
  /// </summary>
  bool startedButton = false;
	/// <summary>
	/// Axis values read in Update this frame; the coroutines read them afterwards to decide whether
	/// to wait. The DP values are always 0 from Get_DP_X and Get_DP_Y.
	/// </summary>
	float LS_X;
	float LS_Y;
	float DP_X;
	float DP_Y;

  int mRowIndex = 0;

  int mColumnIndex = 0;

  /// <summary>
  /// Cell total counted in SetupRemovableObjects, or -1 when there are no rows or the first row is
  /// empty.
  /// </summary>
  int mTotalItems = 0;

  /// <summary>
  /// Last in-range row passed to ColumnMax, used as its answer for rows out of range.
  /// </summary>
  int mLastColMaxRow = 0;

  /// <summary>
  /// Set when setup finds a problem; Update then returns immediately every frame.
  /// </summary>
  bool bGlobalError = false;

  /// <summary>
  /// Selection from the previous Update, compared to decide whether to append to history.
  /// </summary>
  int mLastRow;
  int mLastCol;

  public bool canUse
  {
    get
    {
      return m_canUse;
    }
    // Passes the highlight's GameObject with the new value to ObjectManager.Set_Active, so the
    // highlight follows the usable state.
    set
    {
      m_canUse = value;

      if(buttonHighlight != null)
        ObjectManager.Set_Active(buttonHighlight.gameObject, m_canUse);
    }
  }

    public int buttonPosition {
		get {
			return TableIndex;
		}
	}

	public int ColumnIndex {
		get {
			return mColumnIndex;
		}
	}

	public int RowIndex {
		get {
			return mRowIndex;
		} 
	}

	/// <summary>
	/// For example, row 1, column 2 with ColumnMax(1) = 3 gives 1 + 2 + 3 * 1 = 6; a row outside
	/// 0..RowMax gives -1.
	/// </summary>
	public int TableIndex {
		get {
			int tupleIndex = 0;
			if (RowIndex >= 0 && RowIndex <= RowMax ()) {
				tupleIndex = RowIndex + ColumnIndex + ColumnMax (RowIndex) * RowIndex;
			} else {
				tupleIndex = -1;
			}
			return tupleIndex;
		}
	}

	/// <summary>
	/// The order matters: the skip list must hold removable and padding cells before
	/// SetInitialPosition picks the first free cell.
	/// </summary>
	void Start ()
	{
    SetupRemovableObjects ();
    canUse = false;
    MakeColumnsEqual();
    SetInitialPosition ();	
	}

  void SetupRemovableObjects()
  {
    // Cells are counted only when the first row has columns. For example, rows of 3 and 2 give 5,
    // so five removable entries set the error.
    if (rows.Count > 0) {
      if (rows [0].columns.Count > 0) {
        for (int w = 0; w < rows.Count; w++) {
          mTotalItems += rows [w].columns.Count;
        }
      } else {
        mTotalItems = -1;
      }
    } else {
      mTotalItems = -1;
    }

    if (removable.Count == mTotalItems) {
      Debug.LogError ("MenuNavigation: Everything is set to be skipped! You need at least 1 object available!!!");
      bGlobalError = true;
      return;
    }

    for (int q = 0; q < removable.Count; q++) {
      int row = (int)removable[q].btnToRemove.x;
      int column = (int)removable [q].btnToRemove.y;

      // Valid rows are 0..RowMax; the column is checked against that row's own count through
      // ColumnMax, which also records the row in mLastColMaxRow.
      if (row > RowMax () || row < 0) {
        Debug.LogError ("MenuNavigation: Removable Button " + q + " has an invalid row index!!!");
        bGlobalError = true;
        return;
      }

      if (column > ColumnMax (row) || column < 0) {
        Debug.LogError ("MenuNavigation: Removable Button " + q + " has an invalid column index!!!");
        bGlobalError = true;
        return;
      }

      GameObject obj = null;

      if (rows [row] != null) {
        if (rows [row].columns [column] != null) {
          obj = rows [row].columns [column].gameObject;
        }
      }

      if (obj != null) {
        // Only All and Android deactivate the object and add its cell to the skip list; every
        // other value leaves the cell visible and reachable.
        switch (removable [q].uPlatforms) {
        case RemoveableObjects.UnityPlatforms.All:
          ObjectManager.Set_Active (obj, false);
          mSkippedIndex.Add (removable [q].btnToRemove);
          break;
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
          ObjectManager.Set_Active (obj, false);
          mSkippedIndex.Add (removable [q].btnToRemove);
          break;
        }
      }
    }
  }

	/// <summary>
	/// Adds the removable object for platform specific disabling.
	/// </summary>
	/// <param name="rObject">GameObject (cache it outside of for real time platform specific checking)</param>
	/// <param name="">X is the Row index, Y is the column index. Row and Column index begin at 0</param>
	public void AddRemovableObject(GameObject rObject, Vector2 index, RemoveableObjects.UnityPlatforms platform)
	{
		// The rows and columns lists are indexed directly, so an index outside them throws instead
		// of reaching the log message.
		if (rows[(int)index.x] == null || rows[(int)index.x].columns[(int)index.y] == null) {
			Debug.LogError ("MenuNavigation: The provided index does not exist!");
			return;
		}
		if (rObject == null) {
			Debug.LogError ("MenuNavigation: The provided GameObject is null!");
			return;
		}
		// The entry goes into the skip list at once, whatever the platform, and the object passed
		// in is what is deactivated; it is not compared with the cell's Transform.
		RemoveableObjects ro = new RemoveableObjects ();
		ro.btnToRemove = index;
		ro.uPlatforms = platform;
		removable.Add (ro);
		ObjectManager.Set_Active (rObject, false);
		mSkippedIndex.Add (index);
	}

	/// <summary>
	/// Removes the removable object from the pool.
	/// </summary>
	/// <param name="rObject">GameObject.</param>
	/// <param name="">X is the Row index, Y is the column index. Row and Column index begin at 0</param>
	public void RemoveRemovableObject(GameObject rObject, Vector2 index)
	{
		if (rObject == null) {
			Debug.LogError ("MenuNavigation: The provided GameObject is null!");
			return;
		}

    // Every matching entry is removed, and q steps back so the element that shifts into the freed
    // slot is still checked.
    for (int q = 0; q < removable.Count; q++) {
      var objInfo = removable [q];
      if (index.x == objInfo.btnToRemove.x && index.y == objInfo.btnToRemove.y) {
        removable.RemoveAt (q);
        q--;
      }
    }

    // The object is reactivated even when no entry matched the index.
    ObjectManager.Set_Active(rObject, true);

		for (int m = 0; m < mSkippedIndex.Count; m++) {
			if (index.x == mSkippedIndex [m].x) {
				if (index.y == mSkippedIndex [m].y) {
					mSkippedIndex.RemoveAt (m);
					m--;
				}
			}
		}
	}

	/// <summary>
	/// Finds the longest row and marks every column past the end of each shorter row as skipped.
	/// For example, rows of 3, 1 and 2 columns add (1,1), (1,2) and (2,2). The row lists themselves
	/// stay unchanged.
	/// </summary>
	void MakeColumnsEqual ()
	{
		List<int> counters = new List<int> ();
		for (int k = 0; k < rows.Count; k++) {
			if (rows [k] != null) {
        counters.Add (rows [k].columns.Count);
			}
		}
		// With no non-null rows there is nothing to pad.
		if (counters.Count == 0) {
			return;
		}
		counters.Sort ();
		int maxColumns = counters [counters.Count - 1];
		counters.Clear ();
		for (int g = 0; g < rows.Count; g++) {
			if (rows [g] != null) {
				if (rows [g].columns.Count < maxColumns) {
					int missing = rows [g].columns.Count;
					for (int f = missing; f < maxColumns; f++) {
						mSkippedIndex.Add (new Vector2 (g, f));
					}
				}
			}
		}
	}

	/// <summary>
	/// Finds the first valid index and initializes it to allow immediate movement
	/// </summary>
	void SetInitialPosition ()
	{
		if (rows.Count == 0) {
			Debug.LogError ("MenuNavigation: You have not set any rows! You need at least one row.");
      bGlobalError = true;
			return;
		}

		// If several rows are empty, index ends as the highest-numbered one, so only that row is
		// reported.
		bool hasBadRow = false;
		int index = -1;
		for (int q = 0; q < rows.Count; q++) {
			if (rows [q] != null) {
				if (rows [q].columns.Count == 0) {
					hasBadRow = true;
					index = q;
				}
			}
		}

		if (hasBadRow) {
			Debug.LogError ("MenuNavigation: Row " + index + " has a column count of zero! You need at least one column in a row.");
      bGlobalError = true;
			return;
		}

    bool bRcBreak = false;
    string errStr = string.Empty;

    // The scan stops at the first null row or null column and reports only that one.
    for (int m = 0; m < rows.Count; m++) 
    {
      if (bRcBreak) 
      {
        break;
      }

      if(rows[m] == null)
      {
        bRcBreak = true;
        errStr = "MenuNavigation: Row " + m + " is null! Please set it.";
        break;
      }
      for(int n = 0; n < rows[m].columns.Count; n++)
      {
        if(bRcBreak)
        {
          break;
        }

        if (rows [m].columns [n] == null) 
        {
          bRcBreak = true;
          errStr = "MenuNavigation: Row " + m + ", Column " + n + " is null! Please set it.";
          break;
        }
      }
    }

    if (bRcBreak) 
    {
      Debug.LogError (errStr);
      bGlobalError = true;
      return;
    }

		// With every cell skipped this yields (0,0); history is seeded so a later move onto a
		// skipped cell has a fallback.
		Vector2 firstIndex = FindFirstValidIndex ();
		mRowIndex = (int)firstIndex.x;
		mColumnIndex = (int)firstIndex.y;
		mHistory.Add (firstIndex);
		MoveHighlight(rows[mRowIndex].columns[mColumnIndex]);
	}

	void Update ()
	{
    if (bGlobalError)
      return;

    if (!canUse)
      return;

    if (rows.Count == 0)
      return;

    // Rechecked every frame because the public rows list can be edited after Start.
    bool hasBadRow = false;
    for (int j = 0; j < rows.Count; j++) {
      if (rows [j] != null) {
        if (rows [j].columns.Count == 0) {
          hasBadRow = true;
        }
      }
    }
    if (hasBadRow)
      return;

    switch (direction)
		{
		// Here up, like a positive stick Y, lowers the column index.
		case NavDirection.Vertical:
			LS_Y = Get_LS_Y ();
			DP_Y = Get_DP_Y ();
			CheckVertical ();
			// Arrow keys step once per press and are not gated by startedButton.
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				UpdateColumn (true);
			}
			if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				UpdateColumn (false);
			}
			break;
		case NavDirection.Horizontal:
			LS_X = Get_LS_X ();
			DP_X = Get_DP_X ();
			CheckHorizontal ();
			if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				UpdateColumn (true);
			}
			if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				UpdateColumn (false);
			}
			break;
		case NavDirection.Both:
			LS_X = Get_LS_X ();
			LS_Y = Get_LS_Y ();
			DP_X = Get_DP_X ();
			DP_Y = Get_DP_Y ();
			CheckVertical ();
			CheckHorizontal ();
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				UpdateRow (true);
			}
			if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				UpdateRow (false);
			}
			if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				UpdateColumn (true);
			}
			if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				UpdateColumn (false);
			}
			break;
		}
		// The highlight is repositioned every frame, even when the selection is unchanged.
		MoveHighlight (rows [mRowIndex].columns [mColumnIndex]);

		// History grows only on a change; at four entries the oldest is dropped before appending.
		if (mRowIndex != mLastRow || mColumnIndex != mLastCol) {
			if (mHistory.Count > 3) {
				mHistory.RemoveAt (0);
			}
			mHistory.Add (new Vector2 (mRowIndex, mColumnIndex));
		}

		mLastRow = mRowIndex;
		mLastCol = mColumnIndex;
	}

	/// <summary>
	/// A stick past ±0.9 starts DelayButtonChange, true for positive X and false for negative; the
	/// early returns keep it to one coroutine at a time.
	/// </summary>
	void CheckHorizontal ()
	{
		if (LS_X >= 0.9f || DP_X >= 0.9f) {
			if(startedButton == true)
      {
        return;
      }
			StartCoroutine (DelayButtonChange (true));
		}
		if (LS_X <= -0.9f || DP_X <= -0.9f) {
			if(startedButton == true)
      {
        return;
      }
			StartCoroutine (DelayButtonChange (false));
		}
	}

	/// <summary>
	/// Same as CheckHorizontal, using the Y values.
	/// </summary>
	void CheckVertical ()
	{
		if (LS_Y >= 0.9f || DP_Y >= 0.9f) {
			if(startedButton == true)
      {
        return;
      }
			StartCoroutine (DelayButtonChange (true));
		}
		if (LS_Y <= -0.9f || DP_Y <= -0.9f) {
			if(startedButton == true)
      {
        return;
      }
			StartCoroutine (DelayButtonChange (false));
		}
	}

	/// <summary>
	/// Moves the highlight to the given button.
	/// </summary>
	/// <param name="location">Location.</param>
	public void MoveHighlight (Transform location)
	{
    if (location == null)
      return;

		// Offset 0.01 toward negative z, so for a camera looking along +z the highlight sits just
		// in front of the button.
		Vector3 hlLocation = new Vector3 (location.position.x, location.position.y, location.position.z - 0.01f);

		if (buttonHighlight != null) {
			buttonHighlight.position = hlLocation;
		}
	}

	/// <summary>
	/// Moves the index while the stick is held in one direction.
	/// </summary>
	/// <param name="decrease">Direction in which the stick is held.</param>
	public IEnumerator DelayButtonChange(bool decrease)
	{
		startedButton = true;
		switch(direction)
		{
		case NavDirection.Vertical:
			UpdateColumn (decrease);
			// LS_Y was read this frame and passed the 0.9 check, so the wait runs. startedButton
			// therefore clears only after 0.1 s, when Update starts the next move, which spaces
			// out repeated stick moves.
			if(decrease ? LS_Y >= 0.9f || DP_Y >= 0.9f : LS_Y <= -0.9f || DP_Y <= -0.9f) 
			{
				yield return new WaitForSeconds(.1f);
				startedButton = false;
			}
			break;
		case NavDirection.Horizontal:
			// Negated so that positive X raises the column index, matching the right arrow's
			// UpdateColumn(false).
			UpdateColumn (!decrease);
			if(decrease ? LS_X >= 0.9f || DP_X >= 0.9f : LS_X <= -0.9f || DP_X <= -0.9f)
			{
				yield return new WaitForSeconds(.1f);
				startedButton = false;
			}
			break;
		case NavDirection.Both:
			// Each coroutine makes one move and ends once it clears startedButton, so Update starts
			// the next move and only one coroutine runs at a time.
			if (decrease) 
			{
				// X is tested before Y, so a diagonal stick moves a column rather than a row.
				// Positive Y calls UpdateRow(true), moving up a row like the up arrow.
				while(LS_X >= 0.9f || DP_X >= 0.9f)
				{
					UpdateColumn (!decrease);
					yield return new WaitForSeconds(.1f);
					startedButton = false;
					yield break;
				}
				while(LS_Y >= 0.9f || DP_Y >= 0.9f)
				{
					UpdateRow (decrease);
					yield return new WaitForSeconds(.1f);
					startedButton = false;
					yield break;
				}
			}
			else
			{
				while(LS_X <= -0.9f || DP_X <= -0.9f) 
				{
					UpdateColumn (!decrease);
					yield return new WaitForSeconds(.1f);
					startedButton = false;
					yield break;
				}
				while(LS_Y <= -0.9f || DP_Y <= -0.9f) 
				{
					UpdateRow (decrease);
					yield return new WaitForSeconds(.1f);
					startedButton = false;
					yield break;
				}
			}
			break;
		}
		yield break;
	}

	/// <summary>
	/// The index is stepped first and may go out of range; CheckForValidIndex then turns it into a
	/// usable cell.
	/// </summary>
	void UpdateRow (bool decrease)
	{
		if (invert) {
			decrease = !decrease;
		}

		if (decrease) {
			mRowIndex -= 1;
			CheckForValidIndex (false, decrease);
		} else {
			mRowIndex += 1;
			CheckForValidIndex (false, decrease);
		}
	}

	void UpdateColumn (bool decrease)
	{
		if (invert) {
			decrease = !decrease;
		}
		if (decrease) {
			mColumnIndex -= 1;
			CheckForValidIndex (true, decrease);
		} else {
			mColumnIndex += 1;
			CheckForValidIndex (true, decrease);
		}
	}

	/// <summary>
	/// Checks a set of indices (a Tuple) to see if its in the skip list
	/// </summary>
	void CheckForValidIndex(bool column, bool decrease)
	{
		// Calls GetNextValidIndex once per skip-list entry, feeding each result forward, with
		// skipped true only when the current candidate equals that entry. For example, with 4
		// columns, no wrap and (0,2) skipped, moving right from column 1 tests column 2 and scans
		// on to (0,3). Only the moved axis is updated.
		int indexColumn = mColumnIndex;
		int indexRow = mRowIndex;

		Vector2 validIndex = new Vector2 (0, 0);

		if (mSkippedIndex.Count > 0) {
			for (int i = 0; i < mSkippedIndex.Count; i++) {
				if (indexRow == mSkippedIndex [i].x) {
					if (indexColumn == mSkippedIndex [i].y) {
						if (column) {
							validIndex = GetNextValidIndex (true, column, decrease, indexRow, indexColumn);
							indexColumn = (int)validIndex.y;
						} else {
							validIndex = GetNextValidIndex (true, column, decrease, indexRow, indexColumn);		
							indexRow = (int)validIndex.x;
						}
					} else {
            if (column) {
              validIndex = GetNextValidIndex (false, column, decrease, indexRow, indexColumn);
              indexColumn = (int)validIndex.y;
            } else {
              validIndex = GetNextValidIndex (false, column, decrease, indexRow, indexColumn);	
              indexRow = (int)validIndex.x;
            }
          }
				} else {
          if (column) {
            validIndex = GetNextValidIndex (false, column, decrease, indexRow, indexColumn);
            indexColumn = (int)validIndex.y;
          } else {
            validIndex = GetNextValidIndex (false, column, decrease, indexRow, indexColumn);	
            indexRow = (int)validIndex.x;
          }
        }
			}
		} else {
      if (column) {
        validIndex = GetNextValidIndex (false, column, decrease, indexRow, indexColumn);
        indexColumn = (int)validIndex.y;
      } else {
        validIndex = GetNextValidIndex (false, column, decrease, indexRow, indexColumn);	
        indexRow = (int)validIndex.x;
      }
    }

		// The fallback is the newest history entry, normally the cell selected before this move,
		// since only Update appends to history.
		if (IsBadIndex (indexRow, indexColumn)) {
			int lastIndex = mHistory.Count - 1;
			indexRow = (int)mHistory [lastIndex].x;
			indexColumn = (int)mHistory [lastIndex].y;
		}
		mColumnIndex = indexColumn;
		mRowIndex = indexRow;
	}

	/// <summary>
	/// Scans from the candidate along the moved axis for the first cell not in the skip list.
	/// skipped means the candidate itself is known to be skipped, so wrapping starts at the edge
	/// rather than only past it.
	/// </summary>
	Vector2 GetNextValidIndex(bool skipped, bool column, bool decrease, int iRow, int iCol)
	{
		//pass in data -- who called, direction and current indexes
		Vector2 goodIndex = new Vector2 (0, 0);
		bool bExit = false;
		bool bRepeat = false;

		if (column && decrease)
		{
			// For example, with wrap on, moving left from column 0 gives candidate -1, so the scan
			// starts at ColumnMax.
			if (skipped && wrapHighlight && iCol <= 0) {
				iCol = ColumnMax (iRow);
			} else if (!skipped && wrapHighlight && iCol < 0) {
				iCol = ColumnMax (iRow);
			}

			// With wrap off and candidate -1 the loop never runs, and the default (0,0) sets
			// column 0, so the selection stays at the first column.
			for(int i = iCol; i >= 0; i--)
			{
				if(bExit == true) {
					break;
				}

				if (bRepeat) {
					i = ColumnMax (iRow);
					bRepeat = false;
				}

				if(IsBadIndex(iRow, i) == false)
				{
					goodIndex = new Vector2(iRow, i);
					bExit = true;
					break;
				} 
				else 
				{
					// Reaching column 0 still skipped returns one step back: from column 1, a
					// skipped candidate 0 yields column 1.
					if (i <= 0 && wrapHighlight == false) {
						goodIndex = new Vector2 (iRow, iCol + 1);
						bExit = true;
						break;
					} else if (i <= 0 && wrapHighlight == true) {
						bRepeat = true;
						i = ColumnMax (iRow);
					}
				}

			}
		}else if(column && decrease == false)
		{
			// With wrap off, a candidate past the end is clamped to ColumnMax; in a 4-column row,
			// candidate 4 becomes 3.
			if (skipped && wrapHighlight && iCol >= ColumnMax (iRow)) {
				iCol = 0;
			} else if (!skipped && wrapHighlight && iCol > ColumnMax (iRow)) {
				iCol = 0;
			} else if(!skipped && wrapHighlight == false && iCol > ColumnMax(iRow))
      {
        iCol = ColumnMax(iRow);
      }

			// The bound is this row's own column count, so padding columns past it are never
			// scanned.
			for(int i = iCol; i < rows[iRow].columns.Count; i++)
			{
				if(bExit == true) {
					break;
				}

				if (bRepeat) {
					i = 0;
					bRepeat = false;
				}

				if(IsBadIndex(iRow, i) == false)
				{
					goodIndex = new Vector2(iRow, i);
					bExit = true;
					break;
				} 
				else 
				{
					// When wrap is on, bRepeat makes the next pass restart from column 0 after i++
					// runs.
					if (i >= ColumnMax (iRow) && wrapHighlight == false) {
						goodIndex = new Vector2 (iRow, iCol - 1);
						bExit = true;
						break;
					} else if (i >= ColumnMax (iRow) && wrapHighlight == true) {
						bRepeat = true;
					}
				}
			}
		}else if(column == false && decrease == true)
		{
			// Rows follow the same rules as columns, with RowMax as the upper edge.
			if (skipped && wrapHighlight && iRow <= 0) {
				iRow = RowMax ();
			} else if (!skipped && wrapHighlight && iRow < 0) {
				iRow = RowMax ();
			}

			for(int i = iRow; i >= 0; i--)
			{
				if(bExit == true) {
					break;
				}

				if (bRepeat) {
					i = RowMax ();
					bRepeat = false;
				}

				if(IsBadIndex(i, iCol) == false)
				{
					goodIndex = new Vector2(i, iCol);
					bExit = true;
					break;
				} 
				else 
				{
					if (i <= 0 && wrapHighlight == false) {
						// Reaching row 0 still skipped returns the row just after the starting
						// candidate.
						goodIndex = new Vector2 (iRow + 1, iCol);
						bExit = true;
						break;
					} else if (i <= 0 && wrapHighlight == true) {
						bRepeat = true;
						i = RowMax ();
					}
				}
			}
		}else if(column == false && decrease == false)
		{
			// A candidate past the last row wraps to 0 with wrap on, or is clamped to RowMax with
			// it off.
			if (skipped && wrapHighlight && iRow >= RowMax ()) {
				iRow = 0;
			} else if (!skipped && wrapHighlight && iRow > RowMax ()) {
				iRow = 0;
			} else if(skipped == false && wrapHighlight == false && iRow > RowMax()){
				iRow = RowMax();
			}

			// Scans down the rows in the same column; padding cells from MakeColumnsEqual are
			// skipped like removed buttons.
			for(int i = iRow; i < rows.Count; i++)
			{
				if(bExit == true) {
					break;
				}

				if (bRepeat) {
					i = 0;
					bRepeat = false;
				}

				if(IsBadIndex(i, iCol) == false)
				{
					goodIndex = new Vector2(i, iCol);
					bExit = true;
					break;
				} 
				else 
				{
					if (i >= RowMax () && wrapHighlight == false) {
						// Reaching the last row still skipped returns the row just before the
						// starting candidate.
						goodIndex = new Vector2 (iRow - 1, iCol);
						bExit = true;
						break;
					} else if (i >= RowMax () && wrapHighlight == true) {
						bRepeat = true;
					}
				}
			}
		}

		return goodIndex;
	}

	/// <summary>
	/// True when (row, column) is in the skip list; list bounds are not checked.
	/// </summary>
	bool IsBadIndex(int row, int column)
	{
		Vector2 index = new Vector2 (row, column);

		return IsBadIndex (index);
	}

	bool IsBadIndex(Vector2 index)
	{
		bool bad = false;

		for (int q = 0; q < mSkippedIndex.Count; q++) {
			if (index.x == mSkippedIndex [q].x) {
				if (index.y == mSkippedIndex [q].y) {
					bad = true;
				}	
			}
		}

		return bad;
	}

	/// <summary>
	/// Scans row by row, left to right, and returns the first cell not skipped: with (0,0) skipped
	/// it gives (0,1), and with every cell skipped it gives (0,0).
	/// </summary>
	Vector2 FindFirstValidIndex() {
		Vector2 bestIndex = new Vector2 (0, 0);

		bool bExit = false;
		for (int i = 0; i < rows.Count; i++) {
			if (bExit == true) {
				break;
			}
			// SetInitialPosition rejects null rows before its own call to this method.
			for (int j = 0; j < rows[i].columns.Count; j++) {
				if (IsBadIndex (i, j) == false) {
					bestIndex = new Vector2 (i, j);
					bExit = true;
					break;
				}
			}
		}

		return bestIndex;
	}

	/// <summary>
	/// Resets the navigated index, by the given index
	/// </summary>
	/// <param name="resetBoth">If set to <c>false</c> resets only the column index, true resets the column and row index.</param>
	public void Reset(bool resetBoth)
	{
		// Only the indices change here; the highlight moves on the next Update that runs, and
		// history is left as it is.
		mColumnIndex = 0;
		// Starts at the first row with a button left, then passes over a hidden first button as a
		// move to the right would.
		if (resetBoth) {
			mRowIndex = (int)FindFirstValidIndex ().x;
		}
		if (IsBadIndex (mRowIndex, mColumnIndex)) {
			CheckForValidIndex (true, false);
		}
	}
	/// <summary>
	/// Same as Reset(true): column 0 on the first row that has a free cell.
	/// </summary>
	public void Reset()
	{
		Reset (true);
	}

	/// <summary>
	/// Gets the ColumnMax relative to rowIndex, if it does not exist returns the max lenght of columns
	/// </summary>
	/// <returns>The max.</returns>
	/// <param name="rowIndex">Row index.</param>
	int ColumnMax (int rowIndex) 
  {
		// For example, with rows of 3 and 5 columns, ColumnMax(1) is 4 and a following
		// ColumnMax(2) also returns 4.
		if (rowIndex < 0 || rowIndex > RowMax ()) {
			return rows [mLastColMaxRow].columns.Count - 1;
		} else {
			mLastColMaxRow = rowIndex;
			return rows [rowIndex].columns.Count - 1;
		}
	}

	//Length Max
	int RowMax()
	{
		// This is -1 when there are no rows.
		return rows.Count - 1;
	}

	/// <summary>
	/// Unity's "Horizontal" axis, in the range -1 to 1; the 0.9 thresholds apply to this value.
	/// </summary>
	float Get_LS_X()
	{
		return Input.GetAxis ("Horizontal");
	}

	float Get_LS_Y()
	{
		return Input.GetAxis ("Vertical");
	}

	/// <summary>
	/// Always 0, so in the stick checks only the axis values can pass the 0.9 thresholds.
	/// </summary>
	float Get_DP_X()
	{
		return 0;
	}

	float Get_DP_Y()
	{
		return 0;
	}

  /// <summary>
  /// Empties history and the skip list when the application quits.
  /// </summary>
  void OnApplicationQuit()
  {
    
    mHistory.Clear ();
		mSkippedIndex.Clear ();
  }
}

/*
 * Stores a width-by-height grid of T in one flat row-major array and maps cells to and from world
 * positions through an origin and a cell size. The constructor fills every cell from a factory
 * given the grid and the cell coordinate. Bounds-checked SetContent notifies listeners registered
 * through AddListener; SetArray and GetArray skip both the check and the notification. Traversals
 * go row by row, y outer and x inner.
 */
using System;
using UnityEngine;

public class GridMap<T>
{
    public class OnGridContentChangedEventArgs : EventArgs
    {
        public int x;
        public int y;
    }

    public int width { get; private set; }
    public int height { get; private set; }
    public float cellSize { get; private set; }
    public Vector3 origionPosition { get; private set; }

    public Vector3 cellSizeCenterOffset { get; private set; }
    /// <summary>
    /// Index is x + width·y: with width 4, cell (1,2) is at index 9.
    /// </summary>
    public T[] gridArray;

    private Action<OnGridContentChangedEventArgs> OnGridContentChangedAction;

    public GridMap() { }

    public GridMap(int width, int height, float cellSize, Vector3 origionPosition, Func<GridMap<T>,Vector2Int, T> callback)
    {
        this.width = width;
        this.height = height;
        this.cellSize = cellSize;
        // Half a cell in x and y, kept for callers; GetWorldPosition does not add it.
        this.cellSizeCenterOffset = new Vector3(cellSize, cellSize) * 0.5f;
        this.origionPosition = origionPosition;

        gridArray = new T[width * height];

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // The factory receives this grid while it is still only partly filled.
                SetArray(x, y, callback.Invoke(this, new Vector2Int(x, y)));
            }
        }
    }

    /// <summary>
    /// Not bounds-checked: with width 4, (5,0) lands in cell (1,1).
    /// </summary>
    public void SetArray(int x, int y, T value)
    {
        gridArray[x + width * y] = value;
    }

    public T GetArray(int x, int y)
    {
        return gridArray[x + width * y];
    }

    public int GetIndex(int x, int y)
    {
        return x + width * y;
    }

    public int GetWidth()
    {
        return width;
    }

    public int GetHeight()
    {
        return height;
    }

    public void AddListener(Action<OnGridContentChangedEventArgs> action)
    {
        OnGridContentChangedAction += action;
    }

    public void RemoveListener(Action<OnGridContentChangedEventArgs> action)
    {
        OnGridContentChangedAction -= action;
    }

    public void ClearListener()
    {
        OnGridContentChangedAction = null;
    }

    /// <summary>
    /// Adds whole cells to the origin rather than setting it: cellSize 2 with (1,-1) moves the
    /// origin by (2,-2).
    /// </summary>
    public void SetGridWorldPosition(int x, int y)
    {
        origionPosition += new Vector3(x * cellSize, y * cellSize, 0);
    }

    public void SetGridWorldPosition(Vector3 worldPosition)
    {
        origionPosition = worldPosition;
    }

    public void SetGridCellSize(float cellSize)
    {
        this.cellSize = cellSize;
        // Recomputed here so the centre offset follows the new cell size.
        this.cellSizeCenterOffset = new Vector3(cellSize, cellSize) * 0.5f;
    }

    /// <summary>
    /// Returns the cell's lower-left corner.
    /// </summary>
    public Vector3 GetWorldPosition(int x, int y)
    {
        return new Vector3(x, y) * cellSize + origionPosition;
    }

    public float GetWorldY(int y)
    {
        return y * cellSize + origionPosition.y;
    }

    public int GetY(float worldPositiony)
    {
        // Flooring maps positions below the origin to negative rows: origin y 0, cellSize 2 and
        // world y -0.5 give row -1.
        return Mathf.FloorToInt((worldPositiony - origionPosition.y) / cellSize);
    }

    public void GetXY(Vector3 worldPosition, out int x, out int y)
    {
        x = Mathf.FloorToInt((worldPosition - origionPosition).x / cellSize);
        y = Mathf.FloorToInt((worldPosition - origionPosition).y / cellSize);
    }

    public void SetContent(int x, int y, T value)
    {
        // Out-of-range writes are dropped, and no event fires for them.
        if (x >= 0 && y >= 0 && x < width && y < height)
        {
            SetArray(x, y, value);

            OnGridContentChangedAction?.Invoke(new OnGridContentChangedEventArgs { x = x, y = y });
        }
    }

    /// <summary>
    /// Announces a change made outside SetContent, such as a mutated object; the coordinates are
    /// not bounds-checked.
    /// </summary>
    public void TriggerGridObjectChanged(int x, int y)
    {
        if(OnGridContentChangedAction != null)
        {
            OnGridContentChangedAction.Invoke(new OnGridContentChangedEventArgs { x = x, y = y });
        }
    }

    public void SetContent(Vector3 worldPosition, T value)
    {
        GetXY(worldPosition, out int x, out int y);
        SetContent(x, y, value);
    }

    public T GetContent(int x, int y)
    {
        if (x >= 0 && y >= 0 && x < width && y < height)
        {
            return GetArray(x, y);
        }
        // Out-of-range reads return default(T).
        return default(T);
    }

    public T GetContent(Vector3 worldPosition)
    {
        GetXY(worldPosition, out int x, out int y);
        return GetContent(x,y);
    }

    /// <summary>
    /// Calls the callback width·height times, without coordinates.
    /// </summary>
    public void TraversalGrid(Action callback)
    {
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                callback();
            }
        }
    }

    public void TraversalGridContent(Action<T> callback)
    {
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                callback(GetArray(x,y));
            }
        }
    }

    public void TraversalGridContent(Action<int, int ,T> callback)
    {
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                callback(x,y,GetArray(x, y));
            }
        }
    }
}

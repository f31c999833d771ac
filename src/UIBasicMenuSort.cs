/*
 * Lays menu items out on a grid, stepping each one by spacing along the axis-chosen direction and
 * wrapping after count items. GetPosition returns the offsets without touching the items, while
 * Sort writes the same offsets into each item's localPosition and keeps the list so Update can
 * reapply them every frame when everyFrame is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBasicMenuSort : UIMenuItemSort {
    public enum Axis : int {
        Horizontal = 0,
        Vertical
    }

    public Axis axis;
    public int rowCount;
    public int columnCount;
    public Vector2 spacing;
    public bool everyFrame = false;

    private List<UIMenuItem> sortList = null;

    /// <summary>
    /// Items per line before wrapping; must be nonzero because it divides list.Count.
    /// </summary>
    public int count = 1;

    void Start() {
    }

    void Update() {
        // Only a list already passed to Sort is re-laid out, so nothing moves until Sort runs
        // once.
        if(everyFrame) {
            if(sortList != null) {
                Sort(sortList);
            }
        }
    }

    public override List<Vector3> GetPosition(List<UIMenuItem> list) {
        List<Vector3> rList = new List<Vector3>();

        if(axis == Axis.Horizontal) {
            rowCount = count;
            columnCount = list.Count / count;
        } else if(axis == Axis.Vertical) {
            columnCount = count;
            rowCount = list.Count / count;
        }

        for(int i = 0; i < list.Count; i++) {
            int rowIndex = 0;
            int columnIndex = 0;

            if(axis == Axis.Horizontal) {
                // With count 3, item 4 gets rowIndex 1, columnIndex 1, giving (spacing.x,
                // spacing.y); item 1 gets (spacing.x, 0).
                rowIndex = i % rowCount;
                columnIndex = i / rowCount;
            } else if(axis == Axis.Vertical) {
                // With count 3, item 1 gets rowIndex 0, columnIndex 1, so (0, spacing.y): items
                // advance along y first.
                rowIndex = i / columnCount;
                columnIndex = i % columnCount;
            }

            float x = 0f, y = 0f;

            x = rowIndex * spacing.x;
            y = columnIndex * spacing.y;

            rList.Add(new Vector3(x, y));
        }

        return rList;
    }

    public override List<UIMenuItem> Sort(List<UIMenuItem> list) {
        // Kept so Update can repeat this layout while everyFrame is set.
        sortList = list;

        if(axis == Axis.Horizontal) {
            rowCount = count;
            columnCount = list.Count / count;
        } else if(axis == Axis.Vertical) {
            columnCount = count;
            rowCount = list.Count / count;
        }

        for(int i = 0; i < list.Count; i++) {
            int rowIndex = 0;
            int columnIndex = 0;

            if(axis == Axis.Horizontal) {
                rowIndex = i % rowCount;
                columnIndex = i / rowCount;
            } else if(axis == Axis.Vertical) {
                rowIndex = i / columnCount;
                columnIndex = i % columnCount;
            }

            float x = 0f, y = 0f;

            x = rowIndex * spacing.x;
            y = columnIndex * spacing.y;

            UIMenuItem item = list[i];
            // Uses the same offsets GetPosition returns, with z zeroed.
            item.transform.localPosition = new Vector3(x, y, 0f);
        }

        return list;
    }
}

/*
 * Shows and edits the boolean switches of one Variables set: the global set when variablesIndex is
 * -1, otherwise one entry of the local list. A menu item is built per switch and named by its
 * index. Each frame, the shown set's switch values are copied onto the toggles. Using an item
 * writes that toggle's state back to the matching switch.
 */
using UnityEngine;

public class UIVariablesController : MonoBehaviour
{
    public UIBasicMenu menu;
    public int variablesIndex;

    public tk2dUIScrollableArea scrollableArea;

    public tk2dTextMesh textMesh;

    /// <summary>
    /// Cycles through -1 to Count-1. With 3 local sets, index 2 goes to 3, which wraps to -1
    /// (global).
    /// </summary>
    public void NextVariables()
    {
        ++variablesIndex;
        if (variablesIndex >= GameManager.instance.gameData.variables.local.Count)
        {
            variablesIndex = -1;
        }
    }

    /// <summary>
    /// From -1 the index becomes -2, which wraps to the last local set, Count-1.
    /// </summary>
    public void PreviousVariables()
    {
        --variablesIndex;
        if (variablesIndex < -1)
        {
            variablesIndex = GameManager.instance.gameData.variables.local.Count - 1;
        }
    }

    public float menuItemSize = 1;

    void Start()
    {
        CreateVariablesMenu();

        menu.menu.OnUseMenuItem += HandleOnUseMenuItem;
    }

    private void HandleOnUseMenuItem(UIMenuItem obj)
    {
        Variables vars;
        if (variablesIndex == -1)
        {
            vars = GameManager.instance.gameData.globalVariables;
        }
        else
        {
            vars = GameManager.instance.gameData.variables.local[variablesIndex];
        }
        var toggle = obj.GetComponentInChildren<tk2dUIToggleButton>();

        // The item name is its switch index, set in CreateVariablesMenu. Indices past the current
        // set's switches are ignored, because items may have been built for a longer set.
        var num = int.Parse(obj.name);
        if (num >= vars.switches.Length)
            return;

        vars.switches[num] = toggle.IsOn;
    }

    public void OnEnable()
    {
    }

    void Update()
    {
        // Rebuilds the items when the menu is empty and skips syncing until the next frame.
        if (menu.menu.items.Count == 0)
        {
            CreateVariablesMenu();
            return;
        }

        menu.menu.items.ForEach((item) =>
        {
            item.gameObject.SetActive(true);
        });


        Variables vars;
        if (variablesIndex == -1)
        {
            vars = GameManager.instance.gameData.globalVariables;
            textMesh.text = "Global";
        }
        else
        {
            vars = GameManager.instance.gameData.variables.local[variablesIndex];
            textMesh.text = "Local " + variablesIndex + " ";
        }
        textMesh.Commit();

        // Stops at whichever is shorter: the switch array or the item list.
        for (int i = 0; i < vars.switches.Length; i++)
        {
            if (i >= menu.menu.items.Count)
                break;
            var item = menu.menu.items[i];

            if (item == null)
                continue;

            var toggles = item.GetComponentsInChildren<tk2dUIToggleButton>();
            foreach (var toggle in toggles)
            {
                toggle.IsOn = vars.switches[i];
            }
        }
    }

    /// <summary>
    /// Builds items for the set selected at that moment and does not remove existing ones. Scroll
    /// length is menuItemSize times the switch count; for example, 10 switches at size 1 gives 10.
    /// </summary>
    void CreateVariablesMenu()
    {
        Variables vars;
        if (variablesIndex == -1)
        {
            vars = GameManager.instance.gameData.globalVariables;
        }
        else
        {
            vars = GameManager.instance.gameData.variables.local[variablesIndex];
        }

        for (int i = 0; i < vars.switches.Length; i++)
        {
            UIMenuItem item = menu.menu.itemFactory.CreateItem();
            // Produces names like "0" and "1", which HandleOnUseMenuItem parses back with
            // int.Parse.
            item.name = string.Empty + i;
        }

        var itemCount = vars.switches.Length;

        scrollableArea.ContentLength = menuItemSize * itemCount;
        menu.menu.SortItems();
    }
}

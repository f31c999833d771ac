/*
 * Travel menu listing known destinations; using one fades to its stored map position, and
 * highlighting one pans the camera toward it on a field map. Using an entry disables the menu,
 * starts the map change and sound, optionally closes the menu after 0.5 s and re-enables it after
 * 1.25 s. The pan is driven by easeTimer in Update from from to to. Leaving the field map or
 * disabling the menu snaps the camera back to local (0, 0, -10).
 */
using System.Linq;
using UnityEngine;


public class UIFastTravel : UIBasicItemMenu
{
    public UITextMesh description;
    public bool useToCloseMenu;
    public string travelSound;

    public EaserEase easeType;
    public Timer easeTimer;
    /// <summary>
    /// Pan endpoints, overwritten on every highlight.
    /// </summary>
    public Vector3 from;
    public Vector3 to;
    /// <summary>
    /// When set, the camera is put back at local (0, 0, -10) before each pan, so from is measured
    /// from there.
    /// </summary>
    public bool resetPosition;

    private void UseItem(UIMenuItem item)
    {
        if (item == null)
        {
            return;
        }

        // Blocks repeat uses while a travel is underway; MenuEnable lifts this 1.25 s after the
        // use.
        if (!menu.isEnabled)
        {
            return;
        }
        // Entries without location data do nothing.
        LocationData.Data data = Singleton<PlayerManager>.instance.locationData.GetLocationData(item.name);
        if (data != null)
        {
            Direction direction = GraphicData.GetDirection(data.direction);
            menu.isEnabled = false;
            Singleton<GameManager>.instance.ChangeMapWithFade(data.mapID, data.x, data.y, direction);
            Singleton<GameManager>.instance.PlaySound(travelSound);
            if (useToCloseMenu)
            {
                // Invoke calls by method name, so these strings must match MenuClose and
                // MenuEnable exactly.
                Invoke("MenuClose", 0.5f);
            }
            Invoke("MenuEnable", 1.25f);
        }
    }

    private void MenuClose()
    {
        menu.Close();
    }

    private void MenuEnable()
    {
        menu.isEnabled = true;
    }

    // Use this for initialization
    private void Start()
    {
        InitializeFixedItemMenu();
        menu.OnSelectItem += HandleOnSelectItem;
        menu.OnUseSelectItem += HandleOnUseSelectItem;
        menu.OnChangeToPrentMenu += HandleOnChangeToPrentMenu;
        RefreshMenu();
    }

    private void HandleOnChangeToPrentMenu()
    {
        RefreshMenu();
        menu.ResetCursor();
    }

    private void HandleOnUseSelectItem(UIMenuItem obj)
    {
        UseItem(obj);
    }
    private void HandleOnSelectItem(UIMenuItem item)
    {
        if (item == null)
        {
            // With no entry the description is cleared and the camera is left where it is.
            description.text = string.Empty;
            return;
        }
        string key = string.Empty;
        string s = string.Empty;
        key += item.name + "_description";
        s = Singleton<GameManager>.instance.GetText(key);
		s = s.Replace('_', '\n');
        description.text = s;

        // Panning applies only on a field map with a current tile map.
        if (!TileMapManager.isFieldMap)
        {
            return;
        }
        
        LocationData.Data data = Singleton<PlayerManager>.instance.locationData.GetLocationData(item.name);

        tk2dTileMap _tileMap = Singleton<TileMapManager>.instance.currentTileMap;
        if (_tileMap == null)
        {
            return;
        }

        if (resetPosition)
        {
            GameCamera.main.camera.transform.localPosition = new Vector3(0, 0, -10);
        }        
        Camera c = GameCamera.main.camera;
        from = c.transform.position;
        to = _tileMap.GetTilePosition(data.x, data.y);
        // The target is the destination tile shifted 0.16 right and 0.16 down at z -10: a tile at
        // (1.0, 2.0) gives (1.16, 1.84, -10).
        to.x += 0.16f;
        to.y -= 0.16f;
        to.z = -10f;

        if (TileMapManager.isFieldMap)
        {
            easeTimer.StartTimer();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // While the timer runs, the camera moves from from to to by easeType at progress t; if the
        // map stops being a field map mid-pan, the camera snaps back and the timer ends.
        if (!easeTimer.isFinished)
        {
            if (!TileMapManager.isFieldMap)
            {
                GameCamera.main.camera.transform.localPosition = new Vector3(0, 0, -10);
                easeTimer.Finish();
                return;
            }
            easeTimer.UpdateTimer();
            Camera c = GameCamera.main.camera;
            c.transform.position = Easer.EaseVector3(easeType, from, to, easeTimer.t);
        }
    }

    private void OnEnable()
    {
        RefreshMenu();
    }

    private void OnDisable()
    {
        // The camera is reset and the pan ended so it is not left off-centre once the menu closes.
        GameCamera.main.camera.transform.localPosition = new Vector3(0, 0, -10);
        easeTimer.Finish();
    }

    /// <summary>
    /// メニュー更新
    /// </summary>
    public void RefreshMenu()
    {
        CreateList();
        // Destinations are always sorted by id, unlike the equipment picker where sorting is
        // optional.
        list = list.OrderBy(l => l.id).ToList();
        RefreshFixedItemMenu();
        HandleOnSelectItem(menu.selectedItem);
    }
}

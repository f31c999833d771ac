/*
 * Keeps a character's five tk2d equipment sprites in step with a BattleCharacterSprite. On Awake
 * it subscribes to that sprite's set and update events. A set event, or enabling the component,
 * reloads the equipment sprite names through SetSprites. An update event refreshes only the armor
 * and boots ArmorSprite parts. The visibility and color properties write straight to the sprites'
 * colors, so whichever was set last decides what shows, and Update re-applies the armor active
 * state every frame.
 */
using UnityEngine;

public class EquipmentsSprites : MonoBehaviour
{
    [SerializeField]
    Color _color;
    public tk2dSprite weaponSprite;
    public tk2dSprite shieldSprite;
    public tk2dSprite helmSprite;
    public tk2dSprite armorSprite;
    public tk2dSprite bootsSprite;

    public ArmorSprite armor;
    public ArmorSprite boots;

    public CharacterBehavior character;
    public BattleCharacterSprite characterSprite;
    public ArmorSprites armorSprites;

    [SerializeField]
    bool _isVisible = true;

    [SerializeField]
    bool _isVisibleArmor = true;

    [SerializeField]
    bool _isActiveArmor = true;
    

    /// <summary>
    /// Hiding uses Color.clear instead of deactivating, so the objects stay active. Showing resets
    /// all five to white, which discards any tint applied through color.
    /// </summary>
    public bool isVisible
    {
        get
        {
            return _isVisible;
        }
        set
        {
            _isVisible = value;
            if (isVisible){
                weaponSprite.color = Color.white;
                shieldSprite.color = Color.white;
                helmSprite.color = Color.white;
                bootsSprite.color = Color.white;
                armorSprite.color = Color.white;
            }else{
                weaponSprite.color = Color.clear;
                shieldSprite.color = Color.clear;
                helmSprite.color = Color.clear;
                bootsSprite.color = Color.clear;
                armorSprite.color = Color.clear;
            }
        }
    }

    /// <summary>
    /// Touches only the helm, boots and armor sprites, so the weapon and shield keep whatever color
    /// they had, including a tint or the clear from isVisible.
    /// </summary>
    public bool isVisibleArmor
    {
        get
        {
            return _isVisibleArmor;
        }
        set
        {
            _isVisibleArmor = value;
            if (_isVisibleArmor){
                helmSprite.color = Color.white;
                bootsSprite.color = Color.white;
                armorSprite.color = Color.white;
            }else{
                helmSprite.color = Color.clear;
                bootsSprite.color = Color.clear;
                armorSprite.color = Color.clear;
            }
        }
    }

    /// <summary>
    /// Turns the helm, boots and armor GameObjects on or off. Update repeats the same call every
    /// frame from the stored flag.
    /// </summary>
    public bool isActiveArmor
    {
        get
        {
            return _isActiveArmor;
        }
        set
        {
            _isActiveArmor = value;
            if (_isActiveArmor){
                helmSprite.gameObject.SetActive(true);
                bootsSprite.gameObject.SetActive(true);
                armorSprite.gameObject.SetActive(true);
            }else{
                helmSprite.gameObject.SetActive(false);
                bootsSprite.gameObject.SetActive(false);
                armorSprite.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Applies one tint to all five sprites, which overrides any earlier isVisible or
    /// isVisibleArmor setting until one of those is set again.
    /// </summary>
    public Color color
    {
        get
        {
            return _color;
        }
        set
        {
            _color = value;
            weaponSprite.color = _color;
            shieldSprite.color = _color;
            helmSprite.color = _color;
            bootsSprite.color = _color;
            armorSprite.color = _color;
        }
    }

    /// <summary>
    /// The event subscriptions are made only if characterSprite is assigned by the time Awake runs.
    /// </summary>
    void Awake()
    {
        if (characterSprite != null)
        {   
            characterSprite.OnSetSprite += HandleOnSetSprite;
            characterSprite.OnUpdateSprite += HandleOnUpdateSprite;
        }
    }

    /// <summary>
    /// Because the active state is re-asserted every frame from _isActiveArmor, anything else that
    /// toggles these three objects directly is reverted on the next frame.
    /// </summary>
    void Update()
    {
        if (isActiveArmor){
            helmSprite.gameObject.SetActive(true);
            bootsSprite.gameObject.SetActive(true);
            armorSprite.gameObject.SetActive(true);
        }else{
            helmSprite.gameObject.SetActive(false);
            bootsSprite.gameObject.SetActive(false);
            armorSprite.gameObject.SetActive(false);
        }
    }

    void HandleOnUpdateSprite()
    {
        UpdateSprites();
    }

    void HandleOnSetSprite()
    {
        SetSprites();
    }

    void OnEnable()
    {
        SetSprites();
    }

    /// <summary>
    /// The scale is passed only to the armor and boots ArmorSprite parts, not to the tk2d sprites.
    /// </summary>
    public void SetScale(Vector3 scale)
    {
        armor.SetScale(scale);
        boots.SetScale(scale);
    }
    
    /// <summary>
    /// An empty name on the character sprite maps to the "none" sprite. The weapon, shield and helm
    /// names are set directly on the tk2d sprites, while the armor and boots names are handed to
    /// armorSprites.
    /// </summary>
    public void SetSprites()
    {
        if (weaponSprite != null){
            if (characterSprite.weaponSprite == string.Empty){
                weaponSprite.SetSprite("none");
            }else{
                weaponSprite.SetSprite(characterSprite.weaponSprite);
            }
        }
        if (shieldSprite != null){
            if (characterSprite.shieldSprite == string.Empty){
                shieldSprite.SetSprite("none");
            }else{
                shieldSprite.SetSprite(characterSprite.shieldSprite);
            }
        }
        if (helmSprite != null){
            if (characterSprite.helmSprite == string.Empty){
                helmSprite.SetSprite("none");
            }else{
                helmSprite.SetSprite(characterSprite.helmSprite);
            }
        }
        if (armorSprites != null){
            armorSprites.SetArmor(characterSprite.armorSprite);
        }
        if (armorSprites != null){
            armorSprites.SetBoots(characterSprite.bootsSprite);
        }
    }

    /// <summary>
    /// The null checks let either part be left unassigned; this step refreshes the parts without
    /// loading new names.
    /// </summary>
    public void UpdateSprites()
    {
        if (armor != null)
        {
            armor.UpdateSprite();
        }

        if (boots != null)
        {
            boots.UpdateSprite();
        }
    }

}

/*
 * Turns armor and boots item names into sprite-set names on two ArmorSprite parts by adding a
 * suffix. The new name only shows once that part's UpdateSprite next runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmorSprites : MonoBehaviour
{
    public string armorName;
    public string bootsName;
    public ArmorSprite armor;
    public ArmorSprite boots;

    public void SetArmor(string name)
    {
        armorName = name;
        // Both "none" and "none_aromor" map to the plain "none" sprite name, so ArmorSprite hides
        // the armor.
        if (name == "none" || name == "none_aromor")
        {
            armor.armorSpriteName = "none";
        }
        else
        {
            // For example "iron" becomes "iron_armor".
            armor.armorSpriteName = armorName + "_armor";
        }
    }


    public void SetBoots(string name)
    {
        bootsName = name;

        if (name == "none" || name == "none_boots")
        {
            boots.armorSpriteName = "none";
        }
        else
        {
            boots.armorSpriteName = bootsName + "_boots";
        }
    }

    void Start()
    {
    }

    void Update()
    {

    }
}

/*
 * Keeps an armor sprite's frame in step with a character sprite: UpdateSprite reads the frame
 * number from the character sprite's name and shows the matching frame of the armor set named in
 * armorSpriteName.
 */
using UnityEngine;

public class ArmorSprite : MonoBehaviour
{
    public tk2dSprite characterSprite;
    public string characterSpriteName;
    public tk2dSprite armorSprite;
    public string armorSpriteName;
    public int number;

    void Start ()
    {
    }
     
    void Update ()
    {

    }

    public void SetScale(Vector3 scale)
    {
        armorSprite.scale = scale;
    }

    public void UpdateSprite()
    {
        // "_armor" and "_boots" are what ArmorSprites produces for an empty item name, so they
        // count as no equipment too.
        if (armorSpriteName == string.Empty || armorSpriteName == "none" || armorSpriteName == "_armor" || armorSpriteName == "_boots")
        {
            armorSprite.SetSprite("none");
            return;
        }

        // Expects names like "walk/3": the part after the first '/' is parsed as the frame, giving
        // "iron_armor/3" for armorSpriteName "iron_armor".
        var animName = characterSprite.CurrentSprite.name;
        string[] res = animName.Split('/');
        number = int.Parse(res[1]);
        if (armorSprite != null)
        {
            armorSprite.SetSprite(armorSpriteName + "/" + number);
        }
    }
}

/*
 * Copies the player character's tile position, facing, speed and sprite appearance, plus the
 * current map index, into serializable fields. GetData reads them from live singletons; SetData
 * restores only speed and sprite appearance.
 */
using System;

[Serializable]
public class CharacterData
{
    public int x, y, mapID;
    public int speed;
    public Direction direction;
    public GraphicData graphic;

    public void GetData()
    {
        TileMapCharacterController controller = Singleton<GameManager>.instance.player.controller;
        x = controller.x;
        y = controller.y;
        direction = controller.direction;
        speed = controller.speed;

        // The graphic object must already exist, because these lines fill in its fields. Its
        // direction is stored as an int converted from the enum.
        graphic.character_name = controller.sprite.spriteName;
        graphic.direction = GraphicData.GetIntDirection(controller.direction);
        graphic.tile_id = controller.sprite.tileID;
        graphic.pattern = controller.sprite.pattern;
        graphic.character_index = controller.sprite.characterIndex;
        mapID = Singleton<TileMapManager>.instance.currentTileMapIndex;
    }

    public void SetData()
    {
        PlayerChacterController player = Singleton<GameManager>.instance.player;
        player.controller.speed = speed;
        graphic.SetSprite(player.controller.sprite);
    }
}

using System;
using System.Collections.Generic;

/// <summary>
/// The map settings exported with the tile map ("properties" of the map file): the music and
/// ambient sound played on entering, the troops met there, the enemies' level and the tags that
/// switch map effects on.
/// </summary>
[Serializable]
public class TiledMapProperties {
	public bool autoplay_bgm; //入ったときに曲を変えるか
	public BGM bgm;
	public bool autoplay_bgs; //入ったときに環境音を変えるか
	public BGM bgs;
	public int[] encounter_list; //出会う敵グループ
	public int level;
	public List<string> tags;

	//読み込み直後に、ファイルに無かった設定を空にする
	public void Initialize() {
		if(bgm == null) bgm = new BGM(string.Empty, 100, 100);
		if(bgs == null) bgs = new BGM(string.Empty, 100, 100);
		if(encounter_list == null) encounter_list = new int[0];
		if(tags == null) tags = new List<string>();
	}

	//マップの曲と環境音を流す; 自動演奏しない場合は前のマップのものが続く
	public void SetMap() {
		if(autoplay_bgm) GameManager.instance.PlayMusic(bgm);
		if(autoplay_bgs) GameManager.instance.PlayAmbient(bgs);
	}
}

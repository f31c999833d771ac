/*
 * Serializable data for one event page: trigger, draw priority, movement, graphic, commands,
 * conditions and tags. Cast runs after loading to pull tags out of the name and prepare the
 * commands and move route. CheckConditions decides whether EventObject may select the page.
 * SetSprite, SetController and SetMoveRoute copy the page's settings onto an event's components,
 * and Clone copies the page with its conditions reassigned.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[Serializable]
public class EventPageData : ICloneable {
	public enum EventTrigger {
		ActionButton, //アクションボタン
		PlayerTouch, //プレイヤー接触
		EventTouch, //イベント接触
		Autorun,
		ParallelProcess //並列実行
	}
	
	public enum EventPriorityType {
		UnderNormalCharacters,
		SameAsNormalCharacter,
		AboveNormalCharacters
	}

	public string name; //イベントページの名前
	public EventPageData.EventTrigger trigger; //イベント起動トリガー
	public EventPageData.EventPriorityType priority_type; //プライオリティ
	
	public MoveRoute move_route; //特殊移動ルート
	
	public int move_type = 0;
	public int move_speed; //移動速度
	public int move_frequency; //移動頻度
	public bool walk_anime;
	public bool step_anime = false;
	public bool direction_fix = false;
	public bool through = false;

	public GraphicData graphic; //見た目データ

	public List<EventCommandData> list; //イベントで実行される命令

	public int width;
	public int height;

	public List<EventCondition> conditions;
	public List<string> tags;

	public bool isEventMove { //イベント動作するかどうか
		get {
			// The page counts as not moving only when its move route has at most one step, no
			// command has code "205", and move_type is 0. Any one of these failing makes it true.
			if(move_route.list.Count <= 1) {
				if(list.Find((EventCommandData e) => e.code == "205") == null && move_type == 0) {
					return false;
				}
			}
			return true;
		}
	}

	public bool ContainsTag(string tag) {
		const bool returnValue = true;
		// A page with no tags matches no tag.
		if(tags == null || tags.Count == 0) return false;
		return tags.Contains(tag) == returnValue;
	}

	public bool isUsingSelfSwitches { //命令の中にセルフスイッチの操作があるか
		get {
			// True if any command uses self switches or any condition has the SelfSwitch type.
			if(list.Find((EventCommandData l) => {
				const bool returnValue = true;
				return l.isUsingSelfSwitches == returnValue;
			}) != null) return true;

			if(conditions.Find((EventCondition c) => c.type == EventCondition.ConditionType.SelfSwitch ? true : false) != null) {
				return true;
			}

			return false;
		}
	}

	//命令がnullかどうか
	public bool isNullContents {
		get {
			if(list == null || list.Count == 0) return true;
			return false;
		}
	}

	//命令に空のブロックが含まれているか
	public bool isEmptyContents {
		get {
			// True only for a single command with code "0".
			if(list.Count == 1 && list[0].code == "0") return true;
			return false;
		}
	}

	//条件チェック
	//全て条件を満たしていないとfalseを返す
	public bool CheckConditions(EventObject eventObject) {
		// A page with no commands or a null condition list never qualifies, while an empty list
		// always passes. Otherwise every condition must pass, and the first failure returns false.
		if(isNullContents) return false; //命令が含まれていなかったら終わる
		if(conditions == null) return false;

		foreach(EventCondition condition in conditions) {
			if(condition.type == EventCondition.ConditionType.Item) {
				bool r = condition.CheckCondition(eventObject);
			}
			if(!condition.CheckCondition(eventObject)) return false;
		}
		return true;
	}
	
	//各種設定
	public void SetDirection(EventObject eventObject) {
		Direction d = graphic.GetDirection();	
		eventObject.controller.Turn(d);
		eventObject.characterSprite.Turn(d);
	}

	public void SetSprite(EventObject eventObject) {
		CharacterSprite sprite = eventObject.characterSprite;
		sprite.SetWalkingAnimation(walk_anime);
		eventObject.controller.directionFix = direction_fix;
		SetDirection(eventObject);
		graphic.SetSprite(sprite);
		sprite.SetSteppingAnimation(step_anime);
	}
	
	public void SetController(EventObject eventObject) {
		TileMapCharacterController controller = eventObject.controller;
		eventObject.width = width;
		eventObject.height = height;
		controller.width = width;
		controller.height = height;
		controller.through = through;
		controller.SetSpeed(move_speed);
		controller.SetFrequency(move_frequency);
		// Priority becomes a z offset on the controller: +0.1 for under, 0 for same, -0.5 for
		// above.
		switch(priority_type) {
		case EventPriorityType.SameAsNormalCharacter:
			controller.offset = new Vector3(0, 0, 0);
			break;
		case EventPriorityType.UnderNormalCharacters:
			controller.offset = new Vector3(0, 0, 0.1f);
			break;
		case EventPriorityType.AboveNormalCharacters:
			controller.offset = new Vector3(0, 0, -0.5f);
			break;
		}
		// eventTouch is on only for EventTouch pages, so switching pages turns it back off.
		if(trigger == EventTrigger.EventTouch) {
			controller.eventTouch = true;
		}
		else {
			controller.eventTouch = false;
		}
	}
	
	public void SetMoveRoute(EventObject eventObject) {
		eventObject.characterMove.SetMoveRoute(move_route);
		// Movement is played only when the event is not running. During a run, StartEvent has
		// stopped it and EndEvent resumes it.
		if(!eventObject.isRunEvent) eventObject.characterMove.Play();
	}
	
	//読み込んだ直後にタグなどを調べる
	public void Cast() {
		tags = new List<string>();
		// Tags are written in the name as "{tag-a,b}". The name "Door{tag-lock,red}" yields the
		// tags lock and red and the name "Door"; repeated tags are added once.
		MatchCollection matches = Regex.Matches(name, "{tag-[,-/_a-zA-Z0-9]+}");
		foreach(Match match in matches) {
			var tagCategories = match.Value.Replace("{tag-", string.Empty).Replace("}", string.Empty);
			var categories = tagCategories.Split(',');
			foreach(var category in categories) {
				if(tags.Contains(category)) continue;
				tags.Add(category);
			}
		}

		name = Regex.Replace(name, "{tag-[,-/_a-zA-Z0-9]+}", string.Empty);

		if(list != null) {
			list.ForEach((EventCommandData l) => {
				l.Cast();
			});
		}

		move_route.Cast();
	}

	public object Clone() {
		// MemberwiseClone leaves list, tags, graphic and move_route shared with the original; only
		// conditions is reassigned, from CustomUtility.Clone.
		EventPageData clone = (EventPageData)this.MemberwiseClone(); 
		clone.conditions = CustomUtility.Clone(conditions);
		return clone;
	}
}

/*
 * Loads behaviour rows and a table of named events from tab-separated files, then turns each
 * behaviour's event list into runnable Event copies for a BattleBehaviour. Read must run first: it
 * loads both tables and calls CreateEventList, which parses inline "keyword(args)" entries in each
 * row into new Events, appends them to the table and writes their generated names back into the
 * row. Later, Data.CreateEventList resolves every name in a row through GetEvent and hands the
 * BattleBehaviour fresh copies. Each copy dispatches on its type string: Start either acts at once
 * and calls FinishBehaviourEvent, switches behaviour, or hands off to a BattleBehaviourEvent
 * helper. For those handed-off types, Update, LateUpdate and Finish forward to the same helper.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine.UI;
using DarkTonic.MasterAudio;


/// <summary>
/// Holds the behaviour rows and the event table that every behaviour copies its events from.
/// </summary>
public class BattleBehaviourData : DataScriptableObject
{
	/// <summary>
	/// Folder under Application.dataPath that Read loads the Data rows from. Read joins it with
	/// slashes, so it takes no leading or trailing slash.
	/// </summary>
	public string dataPath;
	/// <summary>
	/// Folder under Application.dataPath that Read loads the named Event definitions from.
	/// </summary>
	public string eventsPath;
	/// <summary>
	/// After Read, any events entry that was an inline expression has been replaced by the
	/// generated name of its Event.
	/// </summary>
	public List<BattleBehaviourData.Data> data;
	/// <summary>
	/// Loaded definitions come first, then the generated ones. GetEvent returns the first name
	/// match, so a loaded event wins over a generated one with the same name.
	/// </summary>
	public List<BattleBehaviourData.Event> events;
	/// <summary>
	/// When false, Read returns at once and the serialized data and events lists stay as they are.
	/// </summary>
	public bool readData = true;

	/// <summary>
	/// Parses every row's events entries with Data.CreateEvent and collects the Events it builds.
	/// Entries without a parenthesised argument list come back null and stay plain names. The
	/// counter runs per row and only counts parsed entries. Example: a row "boss" with
	/// ["wait(1.5)", "attack", "wait(2)"] becomes ["boss_wait_Wait_0", "attack",
	/// "boss_wait_Wait_1"].
	/// </summary>
	public List<BattleBehaviourData.Event> CreateEventList()
	{
		List<BattleBehaviourData.Event> output = new List<BattleBehaviourData.Event>();
		
		foreach(BattleBehaviourData.Data row in data)
		{
			int count = 0;
			for(int i = 0; i < row.events.Length; i++)
			{
				BattleBehaviourData.Event eventData = BattleBehaviourData.Data.CreateEvent(row.events[i]);
				if(eventData != null)
				{
					// A keyword that matches no case in CreateEvent leaves type null, which
					// concatenates as empty, so "foo(1)" in row "boss" becomes "boss_foo__0".
					string eventName = string.Empty + row.name + "_" + eventData.name + "_" + eventData.type + "_" + count;
					eventData.name = eventName;
					output.Add(eventData);
					count++;
					// Writing the generated name back into the row is what lets
					// Data.CreateEventList later find this Event through GetEvent. Generated names
					// contain no parentheses, so a second run parses nothing and adds nothing.
					row.events[i] = eventName;
				}
			}
		}
		
		return output;
	}

	/// <summary>
	/// The order matters. events must be loaded before AddRange, because assigning it afterwards
	/// would drop the generated events. CreateEventList also rewrites data, so it must follow the
	/// data load.
	/// </summary>
	public override void Read()
	{
		if(!readData)
		{
			return;
		}
		
		data = UniCSV.TSVToObjectsFromFolder<BattleBehaviourData.Data>(Application.dataPath + "/" + dataPath + "/", null);
		Debug.Log(" read battle behaviour data ");
		events = UniCSV.TSVToObjectsFromFolder<BattleBehaviourData.Event>(Application.dataPath + "/" + eventsPath + "/", null);
		Debug.Log(" read battle behaviour events ");
		// Any parse exception raised while building the list propagates out of Read, and events
		// keeps only the loaded definitions.
		List<BattleBehaviourData.Event> eventList = CreateEventList();
		events.AddRange(eventList);
		Debug.Log("create event list");
	}

	/// <summary>
	/// Exact, case-sensitive match on name. Returns the first matching row, or null when none
	/// matches.
	/// </summary>
	public BattleBehaviourData.Data GetData(string name)
	{
		return data.Find(d => d.name == name);
	}

	/// <summary>
	/// Exact match, first hit wins. Returns null when no event has that name, and _CreateEvent
	/// relies on that to report bad names.
	/// </summary>
	public BattleBehaviourData.Event GetEvent(string name)
	{
		return events.Find(d => d.name == name);
	}

	/// <summary>
	/// Substring match rather than equality, so "boss" returns both "boss_phase1" and "miniboss".
	/// An empty name returns every row.
	/// </summary>
	public List<BattleBehaviourData.Data> GetDataList(string name)
	{
		List<BattleBehaviourData.Data> output = new List<BattleBehaviourData.Data>();
		
		foreach(BattleBehaviourData.Data row in data)
		{
			if(row.name.Contains(name))
			{
				output.Add(row);
			}
		}
		
		return output;
	}

	/// <summary>
	/// Builds the per-instance event list for the named behaviour. For an unknown name it logs an
	/// error and returns null, so callers must check for null.
	/// </summary>
	public List<BattleBehaviourData.Event> CreateEventList(string name, BattleBehaviour battleBehavior)
	{
		BattleBehaviourData.Data behaviourData = GetData(name);
		if(behaviourData != null)
		{
			return behaviourData.CreateEventList(battleBehavior, this);
		}
		
		Debug.LogError("Error! 不正な behaviour 名です name : " + name);
		return null;
	}

	[Serializable]
	public class Data
	{
		public string name;
		/// <summary>
		/// Each entry is either the name of an event in the table or an inline "keyword(arg,...)"
		/// expression. Read replaces the expressions with generated names.
		/// </summary>
		public string[] events;

		public string onHit;
		public int hit;
		
		public string onTargetJump;
		public string onTargetNear;
		public float nearDistance;
		public string onTargetFar;
		public float farDistance;

		public string onTargetHorizontalNear;
		public float horizontalNearDistance;
		public string onTargetHorizontalFar;
		public float horizontalFarDistance;

		public string onTargetHeightNear;
		public float heightNearDistance;
		public string onTargetHeightFar;
		public float heightFarDistance;
		
		public string onGroundHeightNear;
		public float groundHeightNearDistance;
		public string onGroundHeightFar;
		public float groundHeightFarDistance;
		
		public string onWallNear;
		public float wallNearDistance;

		public string onRandom;
		public float random;

		public string onGround;
		public string onDamage;
		public string onHitWall;
		public string onWallBound;
		public int onDamageHit;
		public int onDamageValue;
		public float onDamageHealthValue;

		public string onLessHealth;
		public string onGreaterHealth;
		public float healthValue;

		public string isChampion;
		public string notChampion;

		public string onLevel;
		public int level;
		
		public string onEnemyCount;
		public int enemyCount = 1;
		
		public string direction = "None";
		public float moveSpeed;
		public string moveType = "None";
		public bool wallTurnBack;
		public bool glide;
		
		/// <summary>
		/// Copies the table entry into a new Event through Set, so changes made on one behaviour's
		/// copy do not touch the shared table entry. For an unknown name it logs an error and then
		/// passes null to Set, which throws NullReferenceException on its first field read.
		/// </summary>
		private BattleBehaviourData.Event _CreateEvent(string text, BattleBehaviourData data)
		{
			string name = text;
			BattleBehaviourData.Event eventData = data.GetEvent(name);
			if (eventData == null)
			{
				Debug.LogError("Error! 不正な behaviour event 名です name : " + name);
			}
			BattleBehaviourData.Event copeEvent = new BattleBehaviourData.Event();
			copeEvent.Set(eventData);
			return copeEvent;
		}
		
		/// <summary>
		/// Parses an inline expression into a new Event. The pattern needs at least one character
		/// between the parentheses, and only letters, digits, '-', '/', '_', '.' and ','. So
		/// "kill()" and "wait(1 )" do not match and return null, while "kill(0)" does. Example:
		/// "move(2,1.5,1,0)" gives keyword "move" and parm ["2","1.5","1","0"].
		/// </summary>
		public static BattleBehaviourData.Event CreateEvent(string text)
		{
			MatchCollection mc = Regex.Matches(text, Regex.Escape("(") + "[-/_a-zA-Z0-9" + Regex.Escape(".,") + "]+" + Regex.Escape(")"));
			string eventData = string.Empty;
			string eventName = text;
			bool flag = false;
			string[] parm = new string[0];
			
			foreach(Match m in mc)
			{
				// Every match is cut out of the text, but only the last one supplies parm. For
				// example, "a(1)b(2)" leaves keyword "ab" with parm ["2"].
				text = text.Replace(m.Value, string.Empty);
				eventData = m.Value;
				eventName = text;
				eventData = eventData.Replace("(", string.Empty);
				eventData = eventData.Replace(")", string.Empty);
				parm = eventData.Split(new Char[]{','});
				flag = true;
			}
			
			if(flag)
			{
				BattleBehaviourData.Event eventData2 = new BattleBehaviourData.Event();
				eventData2.name = eventName;
				// Exact, case-sensitive keyword match. An unknown keyword hits default and still
				// returns an Event with a null type, which Start, Update and LateUpdate match no
				// case for. int.Parse and float.Parse use the current culture and throw on bad
				// text. A missing argument throws IndexOutOfRangeException.
				switch(text)
				{
				default:
				{
					break;
				}
				case "default":
				{
					eventData2.type = "Default";
					break;
				}
				case "loop":
				{
					eventData2.type = "Loop";
					// "loop(3,2)" sets loop 3 and loopPoint 2. With a single argument, loopPoint
					// is 0.
					eventData2.loop = CustomUtility.ToInt(parm[0]);
					if(parm.Length > 1)
					{
						eventData2.loopPoint = CustomUtility.ToInt(parm[1]);
					}
					else
					{
						eventData2.loopPoint = 0;
					}
					break;
				}
				case "kill":
				{
					eventData2.type = "Kill";
					break;
				}
				case "variables":
				{
					eventData2.type = "Variables";
					// index is used in Start as a position in battleBehaviour.variables, so it
					// must lie within that array.
					eventData2.index = int.Parse(parm[0]);
					eventData2.value = int.Parse(parm[1]);
					break;
				}
				case "add_variables":
				{
					eventData2.type = "AddVariables";
					eventData2.index = int.Parse(parm[0]);
					eventData2.value = int.Parse(parm[1]);
					break;
				}
				case "sub_variables":
				{
					eventData2.type = "SubVariables";
					eventData2.index = int.Parse(parm[0]);
					eventData2.value = int.Parse(parm[1]);
					break;
				}
				case "reset_variables":
				{
					eventData2.type = "ResetVariables";
					break;
				}
				case "play_sound":
				{
					eventData2.type = "PlaySound";
					eventData2.sound = parm[0];
					break;
				}
				// Both spellings produce the same TurnTowardTarget type.
				case "turn_toward_target":
				case "trun_toward_target":
				{
					eventData2.type = "TurnTowardTarget";
					break;
				}
				case "turn_left":
				{
					eventData2.type = "TurnLeft";
					break;
				}
				case "turn_right":
				{
					eventData2.type = "TurnRight";
					break;
				}
				case "turn_back":
				{
					eventData2.type = "TurnBack";
					break;
				}
				case "rotation":
				{
					eventData2.type = "Rotation";
					eventData2.time = float.Parse(parm[0]);
					eventData2.rotation = float.Parse(parm[1]);
					break;
				}
				case "fixed_direction":
				{
					eventData2.type = "FixedDirection";
					eventData2.fixedDirection = bool.Parse(parm[0]);
					break;
				}
				case "move":
				{
					eventData2.type = "Move";
					eventData2.time = float.Parse(parm[0]);
					// Argument count decides the mode. One argument gives a time with the rate
					// left at its 1.0 default. Two arguments add a rate, and both keep setAxis
					// true. Anything over two switches setAxis off and reads a vector from parm[2]
					// and parm[3], so it needs exactly four.
					if(parm.Length >= 2)
					{
						eventData2.movementSpeedRate = float.Parse(parm[1]);
					}
					
					if(parm.Length <= 2)
					{
						eventData2.setAxis = true;
					}
					else
					{
						eventData2.setAxis = false;
						eventData2.vectorX = float.Parse(parm[2]);
						eventData2.vectorY = float.Parse(parm[3]);
					}
					break;
				}
				// Always needs all four arguments: time, rate, vectorX and vectorY.
				case "free_move":
				{
					eventData2.type = "FreeMove";
					eventData2.time = float.Parse(parm[0]);
					eventData2.movementSpeedRate = float.Parse(parm[1]);
					eventData2.vectorX = float.Parse(parm[2]);
					eventData2.vectorY = float.Parse(parm[3]);
					break;
				}
				// "pos(3,-1)" sets x 3 and y -1. Start then writes them straight into
				// localPosition with z 0.
				case "position":
				case "pos":
				{
					eventData2.type = "Position";
					eventData2.x = CustomUtility.ToFloat(parm[0]);
					eventData2.y = CustomUtility.ToFloat(parm[1]);
					break;
				}
				case "position_x":
				case "pos_x":
				{
					eventData2.type = "PositionX";
					eventData2.x = CustomUtility.ToFloat(parm[0]);
					break;
				}
				case "position_y":
				case "pos_y":
				{
					eventData2.type = "PositionY";
					eventData2.y = CustomUtility.ToFloat(parm[0]);
					break;
				}
				// The slide and forward/backward/toward/away cases share one form: a time and an
				// optional rate that defaults to 1.0.
				case "vertical":
				{
					eventData2.type = "VerticalSlide";
					eventData2.time = float.Parse(parm[0]);
					if(parm.Length > 1)
					{
						eventData2.movementSpeedRate = float.Parse(parm[1]);
					}
					else
					{
						eventData2.movementSpeedRate = 1.0f;
					}
					break;
				}
				case "horizontal":
				{
					eventData2.type = "HorizontalSlide";
					eventData2.time = float.Parse(parm[0]);
					if(parm.Length > 1)
					{
						eventData2.movementSpeedRate = float.Parse(parm[1]);
					}
					else
					{
						eventData2.movementSpeedRate = 1.0f;
					}
					break;
				}
				case "wait":
				{
					eventData2.type = "Wait";
					eventData2.time = float.Parse(parm[0]);
					break;
				}
				case "jump_power":
				{
					eventData2.type = "JumpPower";
					eventData2.jumpPowerRate = float.Parse(parm[0]);
					break;
				}
				case "jump":
				{
					eventData2.type = "Jump";
					eventData2.jumpPowerRate = float.Parse(parm[0]);
					break;
				}
				case "forward":
				{
					eventData2.type = "Forward";
					eventData2.time = float.Parse(parm[0]);
					if(parm.Length > 1)
					{
						eventData2.movementSpeedRate = float.Parse(parm[1]);
					}
					else
					{
						eventData2.movementSpeedRate = 1.0f;
					}
					break;
				}
				case "backward":
				{
					eventData2.type = "Backward";
					eventData2.time = float.Parse(parm[0]);
					if(parm.Length > 1)
					{
						eventData2.movementSpeedRate = float.Parse(parm[1]);
					}
					else
					{
						eventData2.movementSpeedRate = 1.0f;
					}
					break;
				}
				case "toward_target":
				{
					eventData2.type = "TowardTarget";
					eventData2.time = float.Parse(parm[0]);
					if(parm.Length > 1)
					{
						eventData2.movementSpeedRate = float.Parse(parm[1]);
					}
					else
					{
						eventData2.movementSpeedRate = 1.0f;
					}
					break;
				}
				case "away_from_target":
				{
					eventData2.type = "AwayFromTarget";
					eventData2.time = float.Parse(parm[0]);
					if(parm.Length > 1)
					{
						eventData2.movementSpeedRate = float.Parse(parm[1]);
					}
					else
					{
						eventData2.movementSpeedRate = 1.0f;
					}
					break;
				}
				// Needs six arguments: time, an ease name converted by CustomUtility.ToEnum, the
				// offset x and y, and the random spread x and y. The rate is fixed at 1.0.
				case "toward_target_smooth":
				{
					eventData2.type = "TowardTargetSmooth";
					eventData2.time = float.Parse(parm[0]);
					eventData2.movementSpeedRate = 1.0f;
					eventData2.easeType = CustomUtility.ToEnum<EaserEase>(parm[1]);
					eventData2.offsetX = float.Parse(parm[2]);
					eventData2.offsetY = float.Parse(parm[3]);
					eventData2.randomX = float.Parse(parm[4]);
					eventData2.randomY = float.Parse(parm[5]);
					break;
				}
				// Same six-argument form as toward_target_smooth, with an x, y position in place
				// of the offset.
				case "move_smooth":
				{
					eventData2.type = "MoveSmooth";
					eventData2.time = float.Parse(parm[0]);
					eventData2.movementSpeedRate = 1.0f;
					eventData2.easeType = CustomUtility.ToEnum<EaserEase>(parm[1]);
					eventData2.x = float.Parse(parm[2]);
					eventData2.y = float.Parse(parm[3]);
					eventData2.randomX = float.Parse(parm[4]);
					eventData2.randomY = float.Parse(parm[5]);
					break;
				}
				// Each sin/circle variant needs three arguments: time, rate and rotationSpeed.
				case "sin":
				{
					eventData2.type = "Sin";
					eventData2.time = float.Parse(parm[0]);
					eventData2.movementSpeedRate = float.Parse(parm[1]);
					eventData2.rotationSpeed = float.Parse(parm[2]);
					break;
				}
				case "sin2":
				{
					eventData2.type = "Sin2";
					eventData2.time = float.Parse(parm[0]);
					eventData2.movementSpeedRate = float.Parse(parm[1]);
					eventData2.rotationSpeed = float.Parse(parm[2]);
					break;
				}
				case "sin_x":
				{
					eventData2.type = "SinX";
					eventData2.time = float.Parse(parm[0]);
					eventData2.movementSpeedRate = float.Parse(parm[1]);
					eventData2.rotationSpeed = float.Parse(parm[2]);
					break;
				}
				case "sin_y":
				{
					eventData2.type = "SinY";
					eventData2.time = float.Parse(parm[0]);
					eventData2.movementSpeedRate = float.Parse(parm[1]);
					eventData2.rotationSpeed = float.Parse(parm[2]);
					break;
				}
				case "circle":
				{
					eventData2.type = "Circle";
					eventData2.time = float.Parse(parm[0]);
					eventData2.movementSpeedRate = float.Parse(parm[1]);
					eventData2.rotationSpeed = float.Parse(parm[2]);
					break;
				}
				// meleeEffect is set only when a second argument is given; otherwise it keeps its
				// false default.
				case "add_state":
				{
					eventData2.type = "AddState";
					eventData2.state = parm[0];
					if(parm.Length > 1)
					{
						eventData2.meleeEffect = bool.Parse(parm[1]);
					}
					break;
				}
				// Without a second argument, time is 1.0.
				case "animation":
				{
					eventData2.type = "Animation";
					eventData2.animation = parm[0];
					if(parm.Length > 1)
					{
						eventData2.time = float.Parse(parm[1]);
					}
					else
					{
						eventData2.time = 1.0f;
					}
					break;
				}
				// With one argument, the switch is unconditional. Otherwise it needs four:
				// behaviour, operation, variable index and compared value. Start then switches
				// only when Condition(variables[index]) holds.
				case "change":
				{
					eventData2.type = "Change";
					eventData2.behaviour = parm[0];
					if(parm.Length > 1)
					{
						eventData2.condition = true;
						eventData2.operation = CustomUtility.ToEnum<Event.Operation>(parm[1]);
						eventData2.index = int.Parse(parm[2]);
						eventData2.value = int.Parse(parm[3]);
					}
					else
					{
						eventData2.condition = false;
					}
					break;
				}
				// random is compared with UnityEngine.Random.value in Start. For example, 0.3
				// switches on roughly three runs in ten, and 1 or more always switches.
				case "change_random":
				{
					eventData2.type = "ChangeRandom";
					eventData2.behaviour = parm[0];
					eventData2.random = float.Parse(parm[1]);
					break;
				}
				// Every argument is a candidate behaviour name, and the parm array itself is
				// stored.
				case "change_random_list":
				{
					eventData2.type = "ChangeRandomList";
					eventData2.behaviours = parm;
					break;
				}
				// Compares the behaviour's healthValue against valuef, so the third argument is a
				// float.
				case "change_health":
				case "change_behaviour_health":
				{
					eventData2.type = "ChangeBehaviourHealth";
					eventData2.behaviour = parm[0];
					eventData2.operation = CustomUtility.ToEnum<Event.Operation>(parm[1]);
					eventData2.valuef = float.Parse(parm[2]);
					break;
				}
				case "change_level":
				case "change_behaviour_level":
				{
					eventData2.type = "ChangeBehaviourLevel";
					eventData2.behaviour = parm[0];
					eventData2.operation = CustomUtility.ToEnum<Event.Operation>(parm[1]);
					eventData2.value = int.Parse(parm[2]);
					break;
				}
				// The type string here is "ChangeBehaviourEnemys", which is the case Start
				// matches.
				case "change_count":
				case "change_behaviour_count":
				{
					eventData2.type = "ChangeBehaviourEnemys";
					eventData2.behaviour = parm[0];
					eventData2.operation = CustomUtility.ToEnum<Event.Operation>(parm[1]);
					eventData2.value = int.Parse(parm[2]);
					break;
				}
				case "change_champion":
				case "change_behaviour_champion":
				{
					eventData2.type = "ChangeBehaviourChampion";
					eventData2.behaviour = parm[0];
					eventData2.valueb = bool.Parse(parm[1]);
					break;
				}
				case "change_last":
				{
					eventData2.type = "ChangeBehaviourLast";
					eventData2.behaviour = parm[0];
					break;
				}
				// time is fixed at 1.0. The first argument is converted by CustomUtility.ToEnum
				// into a WarpType, then x and y follow.
				case "warp":
				{
					eventData2.type = "Warp";
					eventData2.time = 1.0f;
					eventData2.warpType = CustomUtility.ToEnum<Event.WarpType>(parm[0]);
					eventData2.x = float.Parse(parm[1]);
					eventData2.y = float.Parse(parm[2]);
					break;
				}
				case "skill":
				{
					eventData2.type = "Skill";
					eventData2.skill = parm[0];
					break;
				}
				case "glide":
				{
					eventData2.type = "Glide";
					eventData2.glide = bool.Parse(parm[0]);
					break;
				}
				// behaviourType is required. horizontal and height are read only when present and
				// otherwise keep 0.
				case "dragon":
				{
					eventData2.type = "Dragon";
					eventData2.behaviourType = parm[0];
					if(parm.Length > 1)
					{
						eventData2.horizontal = CustomUtility.ToFloat(parm[1]);
					}
					if(parm.Length > 2)
					{
						eventData2.height = CustomUtility.ToFloat(parm[2]);
					}
				}
				break;
				// Needs exactly four behaviour names. In Start, slots 0 to 2 are tied to the
				// isFire, isWater and isThunder checks, and slot 3 takes the lower weight.
				case "cataclysm_element":
				{
					eventData2.type = "CataclysmElement";
					eventData2.behaviours = new string[4];
					eventData2.behaviours[0] = parm[0];
					eventData2.behaviours[1] = parm[1];
					eventData2.behaviours[2] = parm[2];
					eventData2.behaviours[3] = parm[3];
				}
				break;
				}
				
				return eventData2;
			}
			
			// Null tells BattleBehaviourData.CreateEventList that the entry is a plain name to
			// leave unchanged.
			return null;
		}
		
		/// <summary>
		/// Points the behaviour's eventData at this row, then copies each named event in row order.
		/// One unknown name throws from _CreateEvent, so no partial list is returned.
		/// </summary>
		public List<Event> CreateEventList(BattleBehaviour battleBehavior, BattleBehaviourData data)
		{
			battleBehavior.eventData = this;
			List<Event> output = new List<Event>();
			
			foreach(var row in events)
			{
				BattleBehaviourData.Event copeEvent = _CreateEvent(row, data);
				output.Add(copeEvent);
			}
			
			return output;
		}
	}
	
	[Serializable]
	public class Event
	{
		/// <summary>
		/// Comparison chosen by the two Condition overloads, with the event's value or valuef on
		/// the right-hand side.
		/// </summary>
		public enum Operation
		{
			Equal,
			NotEqual,
			GreaterThan,
			LessThan,
			GreaterThanOrEqual,
			LessThanOrEqual,
		}
		
		public enum WarpType
		{
			Absolute,
			Target,
			TargetFront,
			TargetBack,
			Random,
		}
	
		/// <summary>
		/// After Read, generated events carry names such as "boss_wait_Wait_0". Start copies the
		/// name into battleBehaviour.currentBehaviorEvent.
		/// </summary>
		public string name;
		/// <summary>
		/// The dispatch key for Start, Update, LateUpdate and Finish. It must be one of their exact
		/// case strings or the event does nothing there.
		/// </summary>
		public string type;
		public string sound;
		public float time;
		public float delay;
		public float rotationSpeed;
		
		public string skill = string.Empty;
		
		public string animation = string.Empty;
		public string state = string.Empty;
		public string behaviour = string.Empty;
		/// <summary>
		/// Set copies this array by reference, so every copy of an event shares the same array.
		/// </summary>
		public string[] behaviours;
		public string behaviourType = string.Empty;
		public float width, height;
		public float vertical, horizontal;
		/// <summary>
		/// These defaults of 1.0 are what cases that skip the rate argument leave in place.
		/// </summary>
		public float movementSpeedRate = 1.0f;
		public float jumpPowerRate = 1.0f;
		public int index;
		public int value;
		public float valuef;
		public bool valueb;
		public float random;
		public bool condition;
		public float x, y;
		public float vectorX, vectorY;
		public float offsetX, offsetY;
		public float randomX, randomY;
		public float rotation;
		public int loop;
		public int loopPoint;
		public bool setAxis = true;
		public bool always = true;
		public bool fixedDirection = false;
		public bool glide = false;
		public bool meleeEffect = false;
		
		public EaserEase easeType;
		public Operation operation;
		public WarpType warpType;
		
		public Vector3 position
		{
			get
			{
				return new Vector3(x, y);
			}
		}

		public Vector3 offsetPosition
		{
			get
			{
				return new Vector3(offsetX, offsetY);
			}
		}
		
		/// <summary>
		/// Draws a new sample on every read, within [-randomX, randomX] and [-randomY, randomY].
		/// With a spread of 0 the result is 0 on that axis.
		/// </summary>
		public Vector3 randomPosition
		{
			get
			{
				return new Vector3(UnityEngine.Random.Range(-randomX, randomX), UnityEngine.Random.Range(-randomY, randomY));
			}
		}

		/// <summary>
		/// Copies field by field. A field added to Event must also be added here, or per-instance
		/// copies made by _CreateEvent lose it. Strings and the behaviours array are shared, not
		/// cloned.
		/// </summary>
		public void Set(BattleBehaviourData.Event other)
		{
			this.name = other.name;
			this.type = other.type;
			this.sound = other.sound;
			this.time = other.time;
			this.delay = other.delay;
			this.rotationSpeed = other.rotationSpeed;
			this.skill = other.skill;
			this.animation = other.animation;
			this.state = other.state;
			this.behaviour = other.behaviour;
			this.behaviours = other.behaviours;
			this.behaviourType = other.behaviourType;
			this.width = other.width;
			this.height = other.height;
			this.vertical = other.vertical;
			this.horizontal = other.horizontal;
			this.movementSpeedRate = other.movementSpeedRate;
			this.jumpPowerRate = other.jumpPowerRate;
			this.index = other.index;
			this.value = other.value;
			this.valuef = other.valuef;
			this.valueb = other.valueb;
			this.random = other.random;
			this.condition = other.condition;
			this.x = other.x;
			this.y = other.y;
			this.vectorX = other.vectorX;
			this.vectorY = other.vectorY;
			this.offsetX = other.offsetX;
			this.offsetY = other.offsetY;
			this.randomX = other.randomX;
			this.randomY = other.randomY;
			this.rotation = other.rotation;
			this.loop = other.loop;
			this.loopPoint = other.loopPoint;
			this.setAxis = other.setAxis;
			this.always = other.always;
			this.fixedDirection = other.fixedDirection;
			this.glide = other.glide;
			this.meleeEffect = other.meleeEffect;
			this.easeType = other.easeType;
			this.operation = other.operation;
			this.warpType = other.warpType;
		}
		
		/// <summary>
		/// Tests variable against value using operation. Example: LessThanOrEqual with value 2
		/// returns true for variable 2 and false for 3. Returns false for any operation outside the
		/// six members.
		/// </summary>
		private bool Condition(int variable)
		{
			switch(operation)
			{
			case Operation.Equal:
			{
				return variable == value;
			}
			case Operation.NotEqual:
			{
				return variable != value;
			}
			case Operation.GreaterThan:
			{
				return variable > value;
			}
			case Operation.LessThan:
			{
				return variable < value;
			}
			case Operation.GreaterThanOrEqual:
			{
				return variable >= value;
			}
			case Operation.LessThanOrEqual:
			{
				return variable <= value;
			}
			}
			
			return false;
		}
		
		/// <summary>
		/// Float counterpart that compares against valuef. Equal and NotEqual compare exactly, so a
		/// health of 0.4999 does not equal 0.5.
		/// </summary>
		private bool Condition(float variable)
		{
			switch(operation)
			{
			case Operation.Equal:
			{
				return variable == valuef;
			}
			case Operation.NotEqual:
			{
				return variable != valuef;
			}
			case Operation.GreaterThan:
			{
				return variable > valuef;
			}
			case Operation.LessThan:
			{
				return variable < valuef;
			}
			case Operation.GreaterThanOrEqual:
			{
				return variable >= valuef;
			}
			case Operation.LessThanOrEqual:
			{
				return variable <= valuef;
			}
			}
			
			return false;
		}
		
		/// <summary>
		/// Clears behaviourFlag and records the event name before dispatching. Instant cases call
		/// FinishBehaviourEvent themselves. Change cases that switch call ChangeBehaviour instead.
		/// Helper cases return without finishing. A type matching no case returns having changed
		/// only those two fields.
		/// </summary>
		public void Start(BattleBehaviour battleBehaviour)
		{
			battleBehaviour.behaviourFlag = false;
			battleBehaviour.currentBehaviorEvent = name;
			switch(type)
			{
				case "Default":
				{
					battleBehaviour.ChangeBehaviour(battleBehaviour.defaultBehavior);
					return;
				}
				case "Kill":
				{
					battleBehaviour.behavior.Kill();
					return;
				}
				case "Position":
				{
					battleBehaviour.transform.localPosition = new Vector3(x, y, 0.0f);
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "PositionX":
				{
					Vector3 pos = battleBehaviour.transform.localPosition;
					pos.x = x;
					battleBehaviour.transform.localPosition = pos;
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "PositionY":
				{
					Vector3 pos = battleBehaviour.transform.localPosition;
					pos.y = y;
					battleBehaviour.transform.localPosition = pos;
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "Rotation":
				{
					BattleBehaviourEvent.Rotation.Start(battleBehaviour, this);
					return;
				}
				case "FixedDirection":
				{
					battleBehaviour.behavior.motor.fixedDirection = fixedDirection;
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "Loop":
				{
					// Jumps back while loopCounter is below loop. Example: with loop 3, it jumps
					// at counts 0, 1 and 2 and finishes once the count reaches 3.
					if(battleBehaviour.loopCounter < loop)
					{
						battleBehaviour.Loop(loopPoint);
					}
					else
					{
						battleBehaviour.FinishBehaviourEvent();
					}
					return;
				}
				case "Variables":
				{
					// index must be valid for battleBehaviour.variables, or the assignment throws.
					battleBehaviour.variables[index] = value;
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "AddVariables":
				{
					battleBehaviour.variables[index] = battleBehaviour.variables[index] + value;
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "SubVariables":
				{
					battleBehaviour.variables[index] = battleBehaviour.variables[index] - value;
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "ResetVariables":
				{
					battleBehaviour.ResetVariables();
					battleBehaviour.FinishBehaviour();
					return;
				}
				case "TurnTowardTarget":
				{
					BattleBehaviourEvent.Utility.TurnTowardTarget(battleBehaviour);
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "TurnAwayFromTarget":
				{
					BattleBehaviourEvent.Utility.TurnAwayFromTarget(battleBehaviour);
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "TurnLeft":
				{
					battleBehaviour.behavior.motor.TurnLeft();
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "TurnRight":
				{
					battleBehaviour.behavior.motor.TurnRight();
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "TurnBack":
				{
					battleBehaviour.behavior.motor.TurnBack();
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "TurnRandom":
				{
					battleBehaviour.behavior.motor.TurnRandom();
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "PlaySound":
				{
					MasterAudio.PlaySound(sound);
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "Move":
				{
					BattleBehaviourEvent.Move.Start(battleBehaviour, this);
					return;
				}
				case "FreeMove":
				{
					BattleBehaviourEvent.FreeMove.Start(battleBehaviour, this);
					return;
				}
				case "VerticalSlide":
				{
					BattleBehaviourEvent.VerticalSlide.Start(battleBehaviour, this);
					return;
				}
				case "HorizontalSlide":
				{
					BattleBehaviourEvent.HorizontalSlide.Start(battleBehaviour, this);
					return;
				}
				case "Forward":
				{
					BattleBehaviourEvent.MoveForward.Start(battleBehaviour, this);
					return;
				}
				case "Backward":
				{
					BattleBehaviourEvent.MoveBackward.Start(battleBehaviour, this);
					return;
				}
				case "TowardTarget":
				{
					BattleBehaviourEvent.TowardTarget.Start(battleBehaviour, this);
					return;
				}
				case "AwayFromTarget":
				{
					BattleBehaviourEvent.AwayFromTarget.Start(battleBehaviour, this);
					return;
				}
				case "TowardTargetSmooth":
				{
					BattleBehaviourEvent.TowardTargetSmooth.Start(battleBehaviour, this);
					return;
				}
				case "MoveSmooth":
				{
					BattleBehaviourEvent.MoveSmooth.Start(battleBehaviour, this);
					return;
				}
				case "Wait":
				{
					BattleBehaviourEvent.Waiting.Start(battleBehaviour, this);
					return;
				}
				case "JumpPower":
				{
					battleBehaviour.behavior.jumpPowerRate = jumpPowerRate;
					battleBehaviour.behavior.SetJumpForce();
					battleBehaviour.FinishBehaviourEvent();
					break;
				}
				case "Jump":
				{
					battleBehaviour.behavior.jumpPowerRate = jumpPowerRate;
					battleBehaviour.behavior.SetJumpForce();
					battleBehaviour.behavior.Jump();
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "Sin":
				{
					BattleBehaviourEvent.SinMove.Start(battleBehaviour, this);
					return;
				}
				case "Sin2":
				{
					BattleBehaviourEvent.SinMove2.Start(battleBehaviour, this);
					return;
				}
				case "SinX":
				{
					BattleBehaviourEvent.SinMoveX.Start(battleBehaviour, this);
					return;
				}
				case "SinY":
				{
					BattleBehaviourEvent.SinMoveY.Start(battleBehaviour, this);
					return;
				}
				case "Circle":
				{
					BattleBehaviourEvent.Circle.Start(battleBehaviour, this);
					return;
				}
				case "Skill":
				{
					battleBehaviour.UseSkill(skill);
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "Animation":
				{
					BattleBehaviourEvent.Animation.Start(battleBehaviour, this);
					return;
				}
				case "AnimationStop":
				{
					battleBehaviour.behavior.characterSprite.Stop();
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "AddState":
				{
					battleBehaviour.AddStateEffect(state, meleeEffect);
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "RemoveState":
				{
					battleBehaviour.RemoveStateEffect(state);
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "Change":
				{
					// When the condition exists but fails, control falls through to
					// FinishBehaviourEvent instead of switching.
					if(condition)
					{
						if(this.Condition(battleBehaviour.variables[index]))
						{
							battleBehaviour.ChangeBehaviour(behaviour);
							return;
						}
					}
					else
					{
						battleBehaviour.ChangeBehaviour(behaviour);
						return;
					}
					
					battleBehaviour.FinishBehaviourEvent();
					return;
				}
				case "ChangeRandom":
				{
					if(UnityEngine.Random.value <= random)
					{
						battleBehaviour.ChangeBehaviour(behaviour);
					}
					else
					{
						battleBehaviour.FinishBehaviourEvent();
					}
					return;
				}
				case "ChangeRandomList":
				{
					// The int overload of Range excludes the upper bound, so every listed name has
					// an equal chance.
					int n = UnityEngine.Random.Range(0, behaviours.Length);
					battleBehaviour.ChangeBehaviour(behaviours[n]);
					return;
				}
				case "ChangeBehaviourHealth":
				{
					// Uses the float Condition, comparing healthValue with valuef.
					if(this.Condition(battleBehaviour.healthValue))
					{
						battleBehaviour.ChangeBehaviour(behaviour);
					}
					else
					{
						battleBehaviour.FinishBehaviourEvent();
					}
					return;
				}
				case "ChangeBehaviourLevel":
				{
					// Uses the int Condition on the character state's level.
					if(this.Condition(battleBehaviour.behavior.state.level))
					{
						battleBehaviour.ChangeBehaviour(behaviour);
					}
					else
					{
						battleBehaviour.FinishBehaviourEvent();
					}
					return;
				}
				case "ChangeBehaviourEnemys":
				{
					if(this.Condition(BattleManager.enemysCountWithoutMinion))
					{
						battleBehaviour.ChangeBehaviour(behaviour);
					}
					else
					{
						battleBehaviour.FinishBehaviourEvent();
					}
					return;
				}
				case "ChangeBehaviourChampion":
				{
					// Switches when the champion flag equals valueb, whether that is true or
					// false.
					if(battleBehaviour.behavior.state.champion == valueb)
					{
						battleBehaviour.ChangeBehaviour(behaviour);
					}
					else
					{
						battleBehaviour.FinishBehaviourEvent();
					}
					
					return;
				}
				case "ChangeBehaviourLast":
				{
					Debug.LogError("Last " + battleBehaviour.isLastEnemy);
					if(battleBehaviour.isLastEnemy)
					{
						battleBehaviour.ChangeBehaviour(behaviour);
					}
					else
					{
						battleBehaviour.FinishBehaviourEvent();
					}
					return;
				}
				case "Warp":
				{
					BattleBehaviourEvent.Warp.Start(battleBehaviour, this);
					return;
				}
				case "Border":
				{
					BattleBehaviourEvent.Border.Start(battleBehaviour, this);
					return;
				}
				case "Fear":
				{
					BattleBehaviourEvent.Fear.Start(battleBehaviour, this);
					return;
				}
				case "Glide":
				{
					battleBehaviour.behavior.motor.glide = glide;
					return;
				}
				case "EndSpawn":
				{
					battleBehaviour.spawnShadow.Finish();
					battleBehaviour.FinishBehaviourEvent();
					break;
				}
				case "Dragon":
				{
					BattleBehaviourEvent.Dragon.Start(battleBehaviour, this);
					return;
				}
				case "CataclysmElement":
				{
					bool isFire = Singleton<ItemManager>.instance.itemInventory.Exists(494);
					bool isWater = Singleton<ItemManager>.instance.itemInventory.Exists(495);
					bool isThunder = Singleton<ItemManager>.instance.itemInventory.Exists(496);
					// When all three items are held, the default behaviour is used instead of the
					// weighted choice below.
					if(isFire && isWater && isThunder)
					{
						battleBehaviour.ChangeBehaviour(battleBehaviour.defaultBehavior);
						return;
					}
					// Slots whose item is held or whose name is empty get weight 0. Example: only
					// isFire held and all names set gives weights [0, 1, 1, 0.5].
					// CustomUtility.Choose then returns the index used into behaviours.
					float[] weight = new float[4];
					weight[0] = 1.0f;
					weight[1] = 1.0f;
					weight[2] = 1.0f;
					weight[3] = 0.5f;
					if(isFire || behaviours[0] == string.Empty)
					{
						weight[0] = 0.0f;
					}
					if(isWater || behaviours[1] == string.Empty)
					{
						weight[1] = 0.0f;
					}
					if(isThunder || behaviours[2] == string.Empty)
					{
						weight[2] = 0.0f;
					}
					if((isFire && isWater && isThunder) || behaviours[3] == string.Empty)
					{
						weight[3] = 0.0f;
					}

					int r = CustomUtility.Choose(weight);
					battleBehaviour.ChangeBehaviour(behaviours[r]);
					return;
				}
			}
		}
		
		/// <summary>
		/// Every type that Start hands to a BattleBehaviourEvent helper has a matching case here,
		/// and only those. Instant types do nothing here.
		/// </summary>
		public void Update(BattleBehaviour battleBehaviour)
		{
			switch(type)
			{
				case "Rotation":
				{
					BattleBehaviourEvent.Rotation.Update(battleBehaviour, this);
					return;
				}
				case "Move":
				{
					BattleBehaviourEvent.Move.Update(battleBehaviour, this);
					return;
				}
				case "FreeMove":
				{
					BattleBehaviourEvent.FreeMove.Update(battleBehaviour, this);
					return;
				}
				case "VerticalSlide":
				{
					BattleBehaviourEvent.VerticalSlide.Update(battleBehaviour, this);
					return;
				}
				case "HorizontalSlide":
				{
					BattleBehaviourEvent.HorizontalSlide.Update(battleBehaviour, this);
					return;
				}
				case "Forward":
				{
					BattleBehaviourEvent.MoveForward.Update(battleBehaviour, this);
					return;
				}
				case "Backward":
				{
					BattleBehaviourEvent.MoveBackward.Update(battleBehaviour, this);
					return;
				}
				case "TowardTarget":
				{
					BattleBehaviourEvent.TowardTarget.Update(battleBehaviour, this);
					return;
				}
				case "AwayFromTarget":
				{
					BattleBehaviourEvent.AwayFromTarget.Update(battleBehaviour, this);
					return;
				}
				case "TowardTargetSmooth":
				{
					BattleBehaviourEvent.TowardTargetSmooth.Update(battleBehaviour, this);
					return;
				}
				case "MoveSmooth":
				{
					BattleBehaviourEvent.MoveSmooth.Update(battleBehaviour, this);
					return;
				}
				case "Wait":
				{
					BattleBehaviourEvent.Waiting.Update(battleBehaviour, this);
					return;
				}
				case "Sin":
				{
					BattleBehaviourEvent.SinMove.Update(battleBehaviour, this);
					return;
				}
				case "Sin2":
				{
					BattleBehaviourEvent.SinMove2.Update(battleBehaviour, this);
					return;
				}
				case "SinX":
				{
					BattleBehaviourEvent.SinMoveX.Update(battleBehaviour, this);
					return;
				}
				case "SinY":
				{
					BattleBehaviourEvent.SinMoveY.Update(battleBehaviour, this);
					return;
				}
				case "Circle":
				{
					BattleBehaviourEvent.Circle.Update(battleBehaviour, this);
					return;
				}
				case "Animation":
				{
					BattleBehaviourEvent.Animation.Update(battleBehaviour, this);
					return;
				}
				case "Warp":
				{
					BattleBehaviourEvent.Warp.Update(battleBehaviour, this);
					return;
				}
				case "Border":
				{
					BattleBehaviourEvent.Border.Update(battleBehaviour, this);
					return;
				}
				case "Fear":
				{
					BattleBehaviourEvent.Fear.Update(battleBehaviour, this);
					return;
				}
				case "Dragon":
				{
					BattleBehaviourEvent.Dragon.Update(battleBehaviour, this);
					return;
				}
			}
		}
		
		/// <summary>
		/// For Animation events, stops the sprite before the shared Utility.Finish step runs.
		/// </summary>
		public void Finish(BattleBehaviour battleBehaviour)
		{
			if(type == "Animation")
			{
				battleBehaviour.behavior.characterSprite.Stop();
			}
			
			BattleBehaviourEvent.Utility.Finish(battleBehaviour, this);
		}
		
		/// <summary>
		/// Only Border has LateUpdate work; every other type does nothing here.
		/// </summary>
		public void LateUpdate(BattleBehaviour battleBehaviour)
		{
			switch(type)
			{
				case "Border":
				{
					BattleBehaviourEvent.Border.LateUpdate(battleBehaviour, this);
					return;
				}
			}
		}
		
		/// <summary>
		/// Ignores the animator and clip, and finishes the current behaviour event.
		/// </summary>
		public void AnimationCompleted(BattleBehaviour battleBehaviour, tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip)
		{
			battleBehaviour.FinishBehaviourEvent();
		}
		
		/// <summary>
		/// Frame-level animation events do nothing.
		/// </summary>
		public void AnimationEventTriggered(BattleBehaviour battleBehaviour, tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip, int currentFrame)
		{
		}
	}
}

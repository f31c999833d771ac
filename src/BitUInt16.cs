/*
 * Reads and writes single bits of a 16-bit unsigned value, either through static helpers that take
 * and return plain ushorts or through an instance holding a mutable value. Index 0 is the lowest
 * bit, and each mask is 2 raised to the index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BitUInt16 {
	public static int length { get {return 16; } }
	public static bool Get(ushort bit, int index){
		ushort bitindex = (ushort)Math.Pow (2d, index);
		
		if((bit & bitindex) > 0){
			return true;
		}
		
		return false;
	}
	
	public static bool[] GetArray(ushort bit){
		bool[] result = new bool[length];
		
		for (int i = 0; i < length; i++) {
			ushort bitindex = (ushort)Math.Pow (2d, i);
			
			if((bit & bitindex) > 0){
				result[i] = true;
			}else{
				result[i] = false;
			}
		}
		
		return result;
	}
	
	public static List<bool> GetList(ushort bit){
		return new List<bool> (GetArray (bit));
	}
	
	public static ushort Set(ushort bit, int index, bool value){
		ushort bitindex = (ushort)Math.Pow (2d, index);
		
		if (value) {
			bit |= bitindex;
		} else {
			bit &= (ushort)~bitindex;
		}
		
		return bit;
	}
	
	public ushort value{ get; private set;}
	
	public BitUInt16( ushort value ){
		this.value = value;
	}
	
	
	public bool[] array {
		get{
			bool[] result = new bool[length];
			
			for (int i = 0; i < length; i++) {
				result[i] = this[i];
			}
			
			return result;
		}
	}
	
	public List<bool> list{
		get{
			return new List<bool>(array);
		}
	}
	
	public bool this[int index]{
		get{
			ushort bitindex = (ushort)Math.Pow (2d, index);
			
			if((value & bitindex) > 0){
				return true;
			}
			
			return false;
		}
		// Inside this setter, value is the bool being assigned, so the stored number is reached as
		// this.value.
		set{
			ushort bitindex = (ushort)Math.Pow (2d, index);
			
			if (value) {
				this.value |= bitindex;
			} else {
				this.value &= (ushort)~bitindex;
			}
		}
	}
	
	/// <summary>
	/// Joins bits from index 0 upward as True or False, each followed by a space; 5 gives "True
	/// False True " then thirteen "False " entries.
	/// </summary>
	public override string ToString(){
		string r = string.Empty;
		
		foreach(bool b in array){
			r += string.Empty + b + " ";
		}
		return r;
	}
}

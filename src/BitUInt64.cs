/*
 * Reads and writes single bits of a 64-bit unsigned value, either through static helpers that take
 * and return plain ulongs or through an instance holding a mutable value. Index 0 is the lowest
 * bit, and each mask is 2 raised to the index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BitUInt64 {
	public static int length { get {return 64; } }
	public static bool Get(ulong bit, int index){
		ulong bitindex = (ulong)Math.Pow (2d, index);
		
		if((bit & bitindex) > 0){
			return true;
		}
		
		return false;
	}
	
	public static bool[] GetArray(ulong bit){
		bool[] result = new bool[length];
		
		for (int i = 0; i < length; i++) {
			ulong bitindex = (ulong)Math.Pow (2d, i);
			
			if((bit & bitindex) > 0){
				result[i] = true;
			}else{
				result[i] = false;
			}
		}
		
		return result;
	}
	
	public static List<bool> GetList(ulong bit){
		return new List<bool> (GetArray (bit));
	}
	
	/// <summary>
	/// Returns the changed number rather than altering the caller's variable, since ulong is passed
	/// by value; Set(0, 3, true) returns 8, and callers must store that result.
	/// </summary>
	public static ulong Set(ulong bit, int index, bool value){
		ulong bitindex = (ulong)Math.Pow (2d, index);
		
		if (value) {
			bit |= bitindex;
		} else {
			bit &= ~bitindex;
		}
		
		return bit;
	}
	
	public ulong value{ get; private set;}
	
	public BitUInt64( ulong value ){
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
			ulong bitindex = (ulong)Math.Pow (2d, index);
			
			if((value & bitindex) > 0){
				return true;
			}
			
			return false;
		}
		set{
			ulong bitindex = (ulong)Math.Pow (2d, index);
			
			if (value) {
				this.value |= bitindex;
			} else {
				this.value &= ~bitindex;
			}
		}
	}
	
	public override string ToString(){
		string r = string.Empty;
		
		foreach(bool b in array){
			r += string.Empty + b + " ";
		}
		return r;
	}
}

/*
 * Reads and writes single bits of a 32-bit unsigned value, either through static helpers that take
 * and return plain uints or through an instance holding a mutable value. Index 0 is the lowest
 * bit, and each mask is 2 raised to the index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BitUInt32{
	public static int length { get {return 32; } }
	public static bool Get(uint bit, int index){
		uint bitindex = (uint)Math.Pow (2d, index);

		if((bit & bitindex) > 0){
			return true;
		}

		return false;
	}

	public static bool[] GetArray(uint bit){
		bool[] result = new bool[length];

		for (int i = 0; i < length; i++) {
			uint bitindex = (uint)Math.Pow (2d, i);

			if((bit & bitindex) > 0){
				result[i] = true;
			}else{
				result[i] = false;
			}
		}

		return result;
	}

	public static List<bool> GetList(uint bit){
		return new List<bool> (GetArray (bit));
	}

	public static uint Set(uint bit, int index, bool value){
		uint bitindex = (uint)Math.Pow (2d, index);

		if (value) {
			bit |= bitindex;
		} else {
			// ~ on a uint stays a uint, so no cast is needed here.
			bit &= ~bitindex;
		}

		return bit;
	}

	public uint value{ get; private set;}

	public BitUInt32( uint value ){
		this.value = value;
	}


	/// <summary>
	/// Builds a new array on each call by reading every bit through the indexer, so changing the
	/// array does not change value.
	/// </summary>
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
			uint bitindex = (uint)Math.Pow (2d, index);
			
			if((value & bitindex) > 0){
				return true;
			}
			
			return false;
		}
		set{
			uint bitindex = (uint)Math.Pow (2d, index);
			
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

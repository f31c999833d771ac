/*
 * Reads and writes single bits of a byte, either through static helpers that take and return plain
 * bytes or through an instance holding a mutable value. Index 0 is the lowest bit, and each mask
 * is 2 raised to the index. The array, list and string forms all list bits from index 0 upward.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BitByte {
	public static int length { get {return 8; } }
	public static bool Get(byte bit, int index){
		byte bitindex = (byte)Math.Pow (2d, index);
		
		if((bit & bitindex) > 0){
			return true;
		}
		
		return false;
	}
	
	public static bool[] GetArray(byte bit){
		bool[] result = new bool[length];
		
		for (int i = 0; i < length; i++) {
			byte bitindex = (byte)Math.Pow (2d, i);
			
			if((bit & bitindex) > 0){
				result[i] = true;
			}else{
				result[i] = false;
			}
		}
		
		return result;
	}
	
	public static List<bool> GetList(byte bit){
		return new List<bool> (GetArray (bit));
	}
	
	public static byte Set(byte bit, int index, bool value){
		byte bitindex = (byte)Math.Pow (2d, index);
		
		if (value) {
			bit |= bitindex;
		} else {
			// ~ on a byte yields an int, so the inverted mask is cast back to byte before the AND
			// clears the bit.
			bit &= (byte)~bitindex;
		}
		
		return bit;
	}

	public byte value{ get; private set;}

	public BitByte( byte value ){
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
			byte bitindex = (byte)Math.Pow (2d, index);
			
			if((value & bitindex) > 0){
				return true;
			}
			
			return false;
		}
		set{
			byte bitindex = (byte)Math.Pow (2d, index);
			
			if (value) {
				this.value |= bitindex;
			} else {
				this.value &= (byte)~bitindex;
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

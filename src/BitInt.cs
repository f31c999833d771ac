/*
 * Reads and writes single bits of a 32-bit int, either through static helpers on plain values or
 * through an instance holding a mutable value. Index 0 is the lowest bit, and masks are built by
 * shifting 1 left.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BitInt {
	public static int length { get {return 32; } }
	public static bool Get(int bit, int index){
		// C# uses only the low five bits of an int shift count, so index 32 gives the same mask as
		// index 0.
		int bitindex = 1 << index;
		
		// The test is against zero, not greater than zero, because bit 31's mask is negative.
		if((bit & bitindex) != 0){
			return true;
		}
		
		return false;
	}
	
	public static bool[] GetArray(int bit){
		bool[] result = new bool[length];
		
		for (int i = 0; i < length; i++) {
			int bitindex = 1 << i;
			
			if((bit & bitindex) != 0){
				result[i] = true;
			}else{
				result[i] = false;
			}
		}
		
		return result;
	}
	
	public static List<bool> GetList(int bit){
		return new List<bool> (GetArray (bit));
	}
	
	public static int Set(int bit, int index, bool value){
		int bitindex = 1 << index;
		
		if (value) {
			bit |= bitindex;
		} else {
			bit &= ~bitindex;
		}
		
		return bit;
	}
	
	public int value{ get; private set;}
	
	public BitInt( int value ){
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
			int bitindex = 1 << index;
			
			if((value & bitindex) != 0){
				return true;
			}
			
			return false;
		}
		set{
			int bitindex = 1 << index;
			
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

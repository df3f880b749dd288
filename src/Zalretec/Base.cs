/*
 * Static helpers for arrays, hashtables, delimited strings and a length-prefixed byte format.
 * BuildHashTable reads records whose 4-byte big-endian length is decoded by GetInt, and ToByte is
 * the inverse of GetInt. The GetHashValue overloads read entries back as strings and parse them to
 * the requested type. The string splitters build on one another: the dictionary and int forms both
 * call the single-separator GetListFromString.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zalretec{
	public static class Base{
		/// <summary>
		/// 用於查詢陣列中的index
		/// </summary>
		/// <returns>The array index.</returns>
		/// <param name="list">List.</param>
		/// <param name="item">Item.</param>
		public static int GetArrayIndex(this object[] list, object item)
		{
			int index = -1;
			if(item != null && list.Length > 0)
			{
				// The scan never breaks, so with duplicates the last matching index is returned;
				// -1 comes back when item is null, the array is empty or nothing matches.
				for(int i=0;i<list.Length;i++)
				{
					if(list[i].Equals(item))
						index = i;
				}
			}
			return index;		
		}

		public static int GetArrayIndex(this int[] list, int item)
		{
			int index = -1;
			if(list.Length > 0)
			{
				for(int i=0;i<list.Length;i++)
				{
					// As in the object overload, a later match overwrites an earlier one, giving
					// the last index.
					if(list[i] == item)
						index = i;
				}
			}
			return index;		
		}

		/// <summary>
		/// 取得陣列中最大Float的Index
		/// </summary>
		/// <returns>The max float.</returns>
		/// <param name="list">List.</param>
		public static int GetMaxFloat(float[] list)
		{
			int index = -1;
			if(list.Length > 0)
			{
				index = 0;
				float tmpMax = list[0];
				for(int i=1;i<list.Length;i++)
				{
					// The strict comparison keeps the first index on ties; for example, {2, 5, 5}
					// returns 1. An empty array gives -1.
					if(list[i] > tmpMax)
					{
						tmpMax = list[i]; index = i;
					}
				}
			}
			return index;
		}


		
		/// <summary>
		/// 用於取得HashTable中的值
		/// </summary>
		/// <returns>The hash value.</returns>
		/// <param name="hash">Hash.</param>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		public static string GetHashValue(Hashtable hash, string key, string defaultValue = null)
		{
			// Values are expected to be stored as strings; a non-string value comes back null.
			if(hash.ContainsKey(key))
				return hash[key] as string;
			
			return defaultValue;
		}

		/// <summary>
		/// Gets the hash value.
		/// </summary>
		/// <returns>The hash value.</returns>
		/// <param name="hash">Hash.</param>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		public static int GetHashValue(Hashtable hash, string key, int defaultValue)
		{
			// A present key whose value is not a numeric string makes Parse throw rather than fall
			// back to the default; the long and float overloads behave the same way.
			if(hash.ContainsKey(key))
				return int.Parse(hash[key] as string);
			
			return defaultValue;
		}

		public static long GetHashValue(Hashtable hash, string key, long defaultValue)
		{
			if(hash.ContainsKey(key))
				return long.Parse(hash[key] as string);
			
			return defaultValue;
		}

		public static float GetHashValue(Hashtable hash, string key, float defaultValue)
		{
			if(hash.ContainsKey(key))
				return float.Parse(hash[key] as string);
			
			return defaultValue;
		}


		/// <summary>
		/// 將byte[] to int
		/// </summary>
		/// <returns>The int value.</returns>
		/// <param name="b">Byte array.</param>
		public static int GetInt(byte[] b)  
		{  
			// Big-endian: b[0] is the high byte, so {0, 0, 1, 2} gives 258. Only the first four
			// bytes are read.
			int val =  

			(b[0]<<24) | 
				(b[1] <<16) | 
				(b[2]  <<8) | 
				(b[3]);
			
			return val;  
		}

		
		/// <summary>
		/// 將 Int 轉換成 Byte[]
		/// </summary>
		/// <returns>The byte.</returns>
		/// <param name="Num">Number.</param>
		public static byte[] ToByte(int Num)
		{
			byte[] buffer = new byte[4];
			
			// High byte first, matching GetInt: 258 gives {0, 0, 1, 2}.
			buffer[0] = (byte)((Num&0xff000000)>>24&0x00ff);
			buffer[1] = (byte)((Num&0x00ff0000)>>16&0x00ff);
			buffer[2] = (byte)((Num&0x0000ff00)>>8 &0x000000ff);
			buffer[3] = (byte)((Num&0x000000ff)>>0 &0x000000ff);
			return buffer;
		}

		/// <summary>
		/// 建立HashTable
		/// </summary>
		/// <returns>The hash table.</returns>
		/// <param name="data">Data.</param>
		public static bool BuildHashTable(byte[] data, out Hashtable hash)
		{
			int offset = 0;
			string key = null;
			
			hash = new Hashtable();
			// Records alternate key, value, key, value; each is a 4-byte big-endian length
			// followed by that many UTF-8 bytes. If data ends inside a record, Array.Copy throws.
			while(data.Length - offset > 0)
			{			
				byte[] tmp = new byte[4];			
				System.Array.Copy(data, offset, tmp, 0, 4);
				offset += 4;

				int stringOffset = GetInt(tmp);
				byte[] content = new byte[stringOffset];		
				
				Debug.Log("headLength:" + stringOffset.ToString());
				System.Array.Copy(data, offset, content, 0, stringOffset);
				offset += stringOffset;
				string valStr = System.Text.Encoding.UTF8.GetString(content);

				if(key == null)
				{
					key = valStr;					
				}
				else
				{
					// The first occurrence of a key wins, and a trailing key with no value is
					// dropped.
					if(!hash.ContainsKey(key))
						hash.Add(key, valStr);	
					
					key = null;
				}
			}
			
			// Returns false when no complete pair was read, including when data is empty.
			if(hash.Count > 0)
				return true;
			
			return false;
		}

		/// <summary>
		/// Hashtable 轉換成 string
		/// </summary>
		/// <returns>The to string.</returns>
		/// <param name="hash">Hash.</param>
		public static string HashtableToString(Hashtable hash)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (object k in hash.Keys)
			{	
				// Produces "[key:value]," for each entry in Hashtable enumeration order, with a
				// trailing comma; a non-string value prints as empty.
				sb.Append("[").Append(k).Append(":").Append(hash[k] as string).Append("],");
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// 由區段分隔的字串取得陣列資料
		/// </summary>
		/// <returns>The list from string.</returns>
		/// <param name="text">Text.</param>
		/// <param name="fChar">First char.</param>
		/// <param name="sChar">Second char.</param>
		public static Dictionary<string, int> GetListFromString(string text, char fChar, char sChar)
		{
			Dictionary<string, int> list = new Dictionary<string, int>();
			// For example, "a:1,b:2" with ',' and ':' gives {a=1, b=2}. Each segment needs a name
			// and an integer after the second separator, and a repeated name throws from
			// Dictionary.Add.
			string[] tmpArr = GetListFromString(text, fChar);
			
			if(tmpArr.Length > 0)
			{
				foreach(string info in tmpArr)
				{		
					string[] tmp = GetListFromString(info, sChar);
					list.Add(tmp[0], int.Parse(tmp[1]));
				}			
			}
			
			return list;
		}

		/// <summary>
		/// 由指定分隔用的 char 以字串分割
		/// </summary>
		/// <returns>The list from string.</returns>
		/// <param name="text">Text.</param>
		/// <param name="fChar">F char.</param>
		public static string[] GetListFromString(string text, char fChar)
		{
			string[] list;
			// The text is split only when the first separator lies past index 0; text that lacks
			// the separator, or starts with it, comes back whole as a single element.
			if(text.IndexOf(fChar) > 0)
				list = text.Split (fChar);
			else
				list = new string[]{text};
			return list;
		}

		public static int[] GetIntListFromString(string text, char fChar)
		{
			List<int> infoList = new List<int>();
			string[] tmpList = GetListFromString(text, fChar);
			foreach(string info in tmpList)
			{		
				// Every piece must parse as an int, so an empty piece throws.
				infoList.Add(int.Parse(info));
			}
			
			return infoList.ToArray();
		}

		/// <summary>
		/// Array轉換成List
		/// </summary>
		/// <returns>The list.</returns>
		/// <param name="array">Array.</param>
		public static List<T> GetListFromArray<T>(this T[] array)
		{
			List<T> list = new List<T>();
			if(array.Length > 0)
			{
				foreach(T data in array)
				{
					list.Add(data);
				}
			}
			return list;
		}

		/// <summary>
		/// Array增加物件
		/// </summary>
		/// <returns>The item array.</returns>
		/// <param name="array">Array.</param>
		/// <param name="item">Item.</param>
		public static T[] AddItemToArray<T>(this T[] array, T item)
		{
			// Builds a new array one element longer and leaves the passed array unchanged.
			List<T> list = GetListFromArray(array);
			list.Add (item);
			return list.ToArray();
		}
		
		public static T[] RemoveAtFromArray<T>(T[] array, int index)
		{
			// An out-of-range index returns the same array instance rather than a copy.
			if(index >= array.Length || index < 0)
				return array;
			List<T> list = GetListFromArray(array);
			list.RemoveAt (index);
			return list.ToArray();
		}

		public static int GetRangeIndexOfTarget(this float[] array, float target)
		{
			// Array.BinarySearch needs the array sorted ascending; a missing target gives a
			// negative number, the bitwise complement of the index where it would be inserted.
			return System.Array.BinarySearch<float>(array, target);
		}

		public static int GetRangeIndexOfTarget(int[] array, int target)		
		{
			return System.Array.BinarySearch<int>(array, target);
		}

		private static  int binary_search(float[] arr, int start, int end, float khey)
		{
			// Recursive search over the inclusive range start..end, returning -1 once the range is
			// empty.
			if(start > end)
				return -1;
			int mid = start + (end - start) / 2; //avoids overflow for large low and high
			if (arr[mid] > khey)
				return binary_search(arr, start, mid-1, khey);
			if (arr[mid] < khey)
				return binary_search(arr, mid+1, end, khey);
			return mid;
		}
		
		private static int binary_search(int[] arr, int start, int end, int khey)
		{
			// Iterative form of the same inclusive-range search; -1 means not found.
			while (start <= end) {
				int mid = (start + end)/2;
				if (arr[mid] < khey)
					start = mid + 1;
				else if (arr[mid] > khey)
					end = mid - 1;
				else
					return mid;
			}
			return -1;
		}
	}
}

/*
 * Saves moments to PlayerPrefs as DateTime.ToBinary values written as strings, reads them back,
 * and measures the time since a loaded moment.
 */
using System;
using UnityEngine;

public class PersistentTimeManager
{
	public static void SaveTime(string saveName) {
		PlayerPrefs.SetString(saveName, System.DateTime.Now.ToBinary().ToString());
		PlayerPrefs.Save();
	}

	public static void SaveTimeWithDelay(System.TimeSpan difference, string saveName) {
		// Stores a moment that lies difference before now, so a later CheckTime on it returns at
		// least that span.
		PlayerPrefs.SetString(saveName, System.DateTime.Now.Subtract(difference).ToBinary().ToString());
		PlayerPrefs.Save();
	}
	
	public static System.DateTime LoadTime(string saveName, bool now = false) {
		if(!PlayerPrefs.HasKey(saveName)) {
			SaveTime(saveName);
			// A missing key is created with the current time, and the caller gets January 1 of
			// last year unless now is true, so the elapsed time on a first load looks large.
			if(!now){
				return new System.DateTime(System.DateTime.Now.Year-1,1,1);
			}
			return System.DateTime.Now;
		}
		
		long binaryDate = Convert.ToInt64(PlayerPrefs.GetString(saveName));
		return System.DateTime.FromBinary(binaryDate);
	}
	
	public static System.TimeSpan CheckTime(System.DateTime oldTime) {
		return System.DateTime.Now.Subtract(oldTime);
	}
}

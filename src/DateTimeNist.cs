using System;

/// <summary>
/// Returns the device's local clock through DateTime.Now.
/// </summary>
public class DateTimeNist {
	
	// 현재 시간 획득
	public static DateTime Now { 
		
		get { 
			return DateTime.Now;
		}
	}
}

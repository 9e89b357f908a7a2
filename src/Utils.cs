using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts.
/// </summary>
public static class Utils
{
	/// <summary>
	/// Yields until condition() is true, checking it every interval seconds.
	/// </summary>
	public static IEnumerator WaitFor(Func<bool> condition, float interval)
	{
		while (!condition())
			yield return new WaitForSeconds(interval);
	}

	/// <summary>
	/// Cuts a name to maxLength characters, marking the cut with "..".
	/// </summary>
	public static string NameToFormat(string name, int maxLength)
	{
		if (name == null || name.Length <= maxLength)
			return name;
		return name.Substring(0, maxLength) + "..";
	}

	/// <summary>
	/// Groups the digits of a score by thousands: 1234567 reads "1,234,567".
	/// </summary>
	public static string PointToFormat(long points)
	{
		return points.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}
}

/*
 * Turns a DateTime into whole Unix seconds, truncating the fraction into an int.
 */
using System;

public static class DateTimePlus
{
	// Seconds since 1970-01-01 UTC.
	public static int ToUnixTimestamp(this DateTime time)
	{
		return (int)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}
}

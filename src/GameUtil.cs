using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Time helpers: the current time in seconds as the game stores it, and a count of seconds as text;
/// and the pool of slots that the list screens fill.
/// </summary>
public class GameUtil
{
    static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>Seconds since 1970-01-01 UTC.</summary>
    public static long GetServerTimeToSeconds()
    {
        return (long)(DateTime.UtcNow - Epoch).TotalSeconds;
    }

    /// <summary>A count of seconds as "h:mm:ss", e.g. 3725 gives "1:02:05"; below an hour "mm:ss".</summary>
    public static string GetTimeString(int seconds)
    {
        if (seconds < 0)
            seconds = 0;

        int hours = seconds / 3600;
        int minutes = seconds / 60 % 60;
        int secs = seconds % 60;

        if (hours > 0)
            return string.Format("{0}:{1:00}:{2:00}", hours, minutes, secs);
        return string.Format("{0:00}:{1:00}", minutes, secs);
    }

    /// <summary>
    /// Shows the first count slots of a list screen's pool, made from the prefab under the table as
    /// more are needed (with the slot's component added if the prefab lacks it), and hides the rest.
    /// </summary>
    public static void ShowSlots<T>(List<T> slots, int count, GameObject table, GameObject prefab) where T : Component
    {
        for (int i = slots.Count; i < count; i++)
        {
            GameObject obj = NGUITools.AddChild(table, prefab);
            T slot = obj.GetComponent<T>();
            if (slot == null)
                slot = obj.AddComponent<T>();
            slots.Add(slot);
        }
        for (int i = 0; i < slots.Count; i++)
        {
            slots[i].gameObject.SetActive(i < count);
        }
    }
}

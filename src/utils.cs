/*
 * Small shared helpers: coin flips, a ±1 sign, a timestamp string, a componentwise vector
 * comparison and minutes:seconds formatting.
 */
using UnityEngine;

public class Utils {

    public static bool RandomBoolean()
    {
        return (Random.Range(0, 2) == 0);
    }

    public static int RandomDirection()
    {
        return RandomBoolean() ? 1 : -1;
    }

    public static string TimeNow()
    {
        return System.DateTime.Now.ToString("yyyy/M/d HH:mm");
    }

    public static bool Compare(Vector3 a, Vector3 b)
    {
        return (a.x >= b.x && a.y >= b.y && a.z >= b.z);
    }

    public static string FormatTime(float seconds)
    {
        // Example: 125 seconds splits into 5 seconds and 2 minutes, printed 2:05; seconds below 10
        // get a leading zero.
        float fseconds = seconds % 60;
        float fminutes = (seconds - fseconds) / 60;
        int iseconds = (int) fseconds;

        return string.Empty + fminutes + ":" + (iseconds > 9 ? "" : "0") + iseconds;
    }

}

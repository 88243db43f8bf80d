/*
 * Holds shared store, support and key strings plus small helpers. These format timers, decide how
 * many coins a drop splits into and wrap min, max, ceiling and floor.
 */
using UnityEngine;
public class Common
{
    public static string UrlRateIos = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID";
    public static string UrlRateAndroid = "market://details?id=" + "com.example.taprpg";

    public static string MailSupport = "support@studio.example";
    public static string UrlIos = "https://links.studio.example/ios";
    public static string UrlAndroid = "https://links.studio.example/android";
    public static string UrlStore = "http://links.studio.example/store";
    public static string KeyTutorial = "Tutorial";
    public static string KeyName = "PlayerName";
    public static TYPE_BUY m_Buy;

    /// <summary>
    /// The seconds are truncated and then raised by one, so 59.2 shows "01:00" and 0 shows "00:01".
    /// Minutes are not capped.
    /// </summary>
    public static string ConvetToTime(float x)
    {
        int sec = (int)x;
        sec++;

        int min = sec / 60;

        int s = sec % 60;

        return string.Format("{0:00}:{1:00}", min, s);
    }

    /// <summary>
    /// Uses the same truncate-plus-one step, so 3661.5 becomes 3662: 1 hour, remainder 62, giving
    /// "01:01:02".
    /// </summary>
    public static string ConvetToHour(float x)
    {
        int sec = (int)x;
        sec++;

        int hour = sec / 3600;

        int min = sec % 3600;

        int s = min / 60;

        int se = min % 60;


        return string.Format("{0:00}:{1:00}:{2:00}", hour, s, se);
    }

    /// <summary>
    /// Number of coins for a reward. Without a drop it is 10. A non-mob drop gives 1 below 5 coins,
    /// otherwise 5. For mobs, boss is checked before rare, giving 2/5 for a boss and 4/10 for a
    /// rare. An ordinary mob gives 1 or a random 3 or 4.
    /// </summary>
    public static int GetNumCoin(int idResource, double coin, bool isDrop, bool isMob = false, bool isboss = false, bool israre = false)
    {
        if (isDrop)
        {
            if (isMob)
            {
                if (isboss)
                {
                    if (coin < 5)
                        return 2;
                    else
                        return 5;
                }
                if (israre)
                {
                    if (coin < 5)
                        return 4;
                    else
                        return 10;
                }

                if (coin < 5)
                    return 1;
                else return UnityEngine.Random.Range(3, 5);

            }
            if (coin < 5)
                return 1;

            else
                return 5;
        }
        return 10;

    }

    public static int Min(int min, int max)
    {
        if (min <= max)
            return min;
        return max;
    }


    public static int Max(int min, int max)
    {
        if (min >= max)
            return min;
        return max;
    }



    public static double RoundUp(double value)
    {

        return System.Math.Ceiling(value);
    }

    public static double RoundDown(double value)
    {

        return System.Math.Floor(value);
    }


}

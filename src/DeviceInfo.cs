/*
 * Reads screen density and physical size from Android once, turns them into scale ratios and a
 * tablet flag, and caches all of them in PlayerPrefs. The static constructor runs the Android
 * query first and then reloads the properties from PlayerPrefs, so callers see the values it just
 * stored.
 */
using UnityEngine;

public class DeviceInfo
{
    static DeviceInfo()
    {
        // DpiRatio is still 0 here, so the early return in GetDispInfo never applies on this call
        // and the Android query always runs.
        GetDispInfo();
        if (PlayerPrefs.HasKey("Dpi"))
            Dpi = PlayerPrefs.GetInt("Dpi", 0);
        DpiRatio = PlayerPrefs.GetFloat("DpiRatio", 0.5f);
        WebDpiRatio = PlayerPrefs.GetFloat("WebDpiRatio", 0.5f);
        IsTablet = PlayerPrefs.GetString("istablet", "false") == "true";
    }

    public static int Dpi
    {
        get;
        private set;
    }

    public static float DpiRatio
    {
        get;
        private set;
    }

    public static float WebDpiRatio
    {
        get;
        private set;
    }

    public static bool IsTablet
    {
        get;
        private set;
    }

    private static void GetDispInfo()
    {
        if (DpiRatio > 0)
            return;
        // These defaults stay, and are saved below, when getMetrics or a field read inside the try
        // throws an AndroidJavaException.
        DpiRatio = 0.5f;
        WebDpiRatio = 2.0f;
        IsTablet = false;
        using (AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics"))
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject windowManager = currentActivity.Call<AndroidJavaObject>("getWindowManager"))
        using (AndroidJavaObject defaultDisplay = windowManager.Call<AndroidJavaObject>("getDefaultDisplay"))
            try
            {
                defaultDisplay.Call("getMetrics", metrics);
                int densitydpi = metrics.Get<int>("densityDpi");
                GetAndroidRatio(densitydpi);
                PlayerPrefs.SetInt("Dpi", densitydpi);

                int widthPixels = metrics.Get<int>("widthPixels");
                int heightPixels = metrics.Get<int>("heightPixels");

                float xdpi = metrics.Get<float>("xdpi");
                float ydpi = metrics.Get<float>("ydpi");

                // Pixels divided by dots per inch give inches. Example: 1080x1920 at 400 dpi each
                // way is 2.7 by 4.8 inches, a diagonal of about 5.5, so it is not a tablet; a
                // diagonal over 6.5 counts as one.
                double widthInches = widthPixels / xdpi;
                double heightInches = heightPixels / ydpi;
                double diagonalInches = System.Math.Sqrt(System.Math.Pow(widthInches, 2) + System.Math.Pow(heightInches, 2));

                IsTablet = diagonalInches > 6.5;
            }
            catch (AndroidJavaException e)
            {
                Debug.LogWarning("AdManager------>GetDispInfo Err");
                Debug.LogException(e);
            }
        PlayerPrefs.SetFloat("DpiRatio", DpiRatio);
        PlayerPrefs.SetFloat("WebDpiRatio", WebDpiRatio);
        PlayerPrefs.SetString("istablet", IsTablet ? "true" : "false");
    }

    private static void GetAndroidRatio(int densitydpi)
    {
        // WebDpiRatio is densitydpi divided by 160, and DpiRatio is roughly its inverse; for
        // example, 480 gives 3.0 and 0.333. Any density not listed falls back to 1.0 for both.
        switch (densitydpi)
        {
            case 120:
                DpiRatio = 1.333f;
                WebDpiRatio = 0.75f;
                break;
            case 160:
                DpiRatio = 1.0f;
                WebDpiRatio = 1.0f;
                break;
            case 240:
                DpiRatio = 0.666f;
                WebDpiRatio = 1.5f;
                break;
            case 320:
                DpiRatio = 0.5f;
                WebDpiRatio = 2.0f;
                break;
            case 480:
                DpiRatio = 0.333f;
                WebDpiRatio = 3.0f;
                break;
            case 640:
                DpiRatio = 0.25f;
                WebDpiRatio = 4.0f;
                break;
            default:
                DpiRatio = 1.0f;
                WebDpiRatio = 1.0f;
                break;
        }
    }
}

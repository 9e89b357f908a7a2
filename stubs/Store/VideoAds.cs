// Stand-in for the video-ad network: plays nothing and reports the result that the host setting
// Result picks ("finished" by default, "skipped" or "failed").
using System;

public static class VideoAds
{
    public static string Result = "finished";

    public static void Show(string placement, Action<string> done)
    {
        done(Result);
    }
}

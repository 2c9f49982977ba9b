// Stand-in for the ads and store service: prints what a real ad or store page would show.
// An interstitial has no ad to show and goes on; a rewarded video reports the ad watched.
using System;

public class API
{
    public static API Instance = new API();

    public void ShowBanner() { Console.WriteLine("[ads] banner"); }

    public void ShowFull(Action callback)
    {
        Console.WriteLine("[ads] interstitial: no ad to show");
        callback();
    }

    public void ShowReward(Action<bool> callback)
    {
        Console.WriteLine("[ads] rewarded video: watched");
        callback(true);
    }

    public void GotoGame() { Console.WriteLine("[store] open the game's page"); }

    public void GotoStore() { Console.WriteLine("[store] open the maker's page"); }
}

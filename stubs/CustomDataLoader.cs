// Stand-in for the house-ads loader: prints the house ad it shows.
using System;

public class CustomDataLoader
{
    static CustomDataLoader instance;

    public static CustomDataLoader Instacne => instance ?? (instance = new CustomDataLoader());

    public void ShowCustomAd() => Console.WriteLine("ad: house ad");

    public void ShowFeatureAd() => Console.WriteLine("ad: house feature ad");
}

// Stand-in for the ad networks, which are not rebuilt: it prints which ad was asked for.
public static class AdNetwork
{
    public static void Show(string ad) => System.Console.WriteLine("ad: " + ad);
}

// Stand-in for the Chartboost ad SDK (ChartboostSDK), not the ad service: one interstitial ad can be
// cached a location, and showing it prints a line and uses it up.
using System;
using System.Collections.Generic;

namespace ChartboostSDK {

    public class CBLocation {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost {
        static HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location) => cached.Add(location);
        public static bool hasInterstitial(CBLocation location) => cached.Contains(location);

        public static void showInterstitial(CBLocation location) {
            cached.Remove(location);
            Console.WriteLine("interstitial ad shown");
        }
    }
}

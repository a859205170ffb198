// A stand-in for Unity's ad service, not the real one: it prints each interstitial and counts them.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static int Shows;

        public static void Show()
        {
            Shows++;
            Console.WriteLine("interstitial shown");
        }
    }
}

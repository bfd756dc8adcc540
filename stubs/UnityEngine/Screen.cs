// Stand-in for Unity's Screen: a fixed 1280x720 screen at 60 Hz; sleepTimeout is kept.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        /// <summary>
        /// Fixed at 96 here; Unity reports the device's own screen density.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static Resolution currentResolution { get { return new Resolution { width = 1280, height = 720, refreshRate = 60 }; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}

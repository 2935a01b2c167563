// Stand-in for the recognition engine (the "C++ thread") and the SDL video renderer, which are not
// rebuilt. It only keeps their paused and stopped state, which the ALPR client's channel cells honour.
namespace ObdeNixALPRCpp
{
    public static class Engine
    {
        public static bool IsThreadPaused { get; set; }
        public static bool IsRenderPaused { get; set; }
        public static bool IsStopped { get; private set; }

        public static void Stop()
        {
            IsThreadPaused = true;
            IsStopped = true;
        }
    }
}

// Stand-in for Sharpnado.Shades: its initializer sets up the platform's shadow renderers, which the
// phone stand-in does not draw.
namespace Sharpnado.Shades
{
    public static class Initializer
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize(bool loggerEnable, bool debugLogEnable)
        {
            IsInitialized = true;
        }
    }
}

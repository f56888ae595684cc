// Stand-in for the obfuscator's start hook: it decodes nothing and does
// nothing. Called at the top of 018's constructors.
namespace App.Startup
{
    internal static class StartupTrigger
    {
        public static void Warmup()
        {
        }
    }
}

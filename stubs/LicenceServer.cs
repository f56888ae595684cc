// Stand-in for the vendor's licence/activation server, which can't be had here. It always
// refuses: no code activates, registers or updates anything.
namespace Any.Helper
{
    internal static class LicenceServer
    {
        /// <summary>Refuses every activation code.</summary>
        public static bool Activate(string code)
        {
            return false;
        }
    }
}

/*
 * A small holder whose GetText returns one entry from a shared string table; its constructor only
 * runs the startup warmup hook.
 */
namespace Text.Lookup
{
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    
    internal sealed class TextLookup
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetText()
        {
            // Entry 12818 is fetched again on every call, since nothing is cached here.
            return SXC02SI00jBQJypNB9g.StringTable.GetString(12818);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextLookup()
        {
            App.Startup.StartupTrigger.Warmup();
        }
    }
}

/*
 * A Windows Forms label that runs the startup warmup hook and then uses the System flat style.
 */
namespace AspNet.WebServer.UIComponents
{
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    
    public class MxLabel : Label
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MxLabel()
        {
            App.Startup.StartupTrigger.Warmup();
            this.FlatStyle = FlatStyle.System;
        }
    }
}

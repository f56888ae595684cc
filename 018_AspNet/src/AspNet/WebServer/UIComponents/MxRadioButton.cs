/*
 * A Windows Forms radio button that runs the startup warmup hook and then picks its flat style
 * from the app's theme setting.
 */
namespace AspNet.WebServer.UIComponents
{
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    
    public class MxRadioButton : RadioButton
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MxRadioButton()
        {
            App.Startup.StartupTrigger.Warmup();
            // Themed apps get the System style and return early; otherwise the style falls back to
            // Popup.
            if (MxTheme.IsAppThemed)
            {
                this.FlatStyle = FlatStyle.System;
                return;
            }
            this.FlatStyle = FlatStyle.Popup;
        }
    }
}

/*
 * A category attribute, allowed on any target, that passes its text to CategoryAttribute and runs
 * the startup warmup hook when constructed.
 */
namespace Design.Attributes
{
    using System;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    
    [System.AttributeUsage(System.AttributeTargets.All)]
    internal sealed class GroupCategoryAttribute : System.ComponentModel.CategoryAttribute
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GroupCategoryAttribute(string text) : 
                base(text)
        {
            App.Startup.StartupTrigger.Warmup();
        }
    }
}

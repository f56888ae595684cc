/*
 * Each step that might fail goes through Try, which turns a thrown exception into a "not
 * available" text, so a control that cannot load still lets the next step run and print.
 */
using System;
using System.Text;
using System.Windows.Forms;
using AspNet.WebServer.UIComponents;
using Text.LineReading;

// Shows 018's controls on a form for a moment, then prints MxTheme.IsAppThemed and the lines
// LineReader splits "a\r\nb\nc" into. A control or value that fails here is printed with its
// exception instead (see README.md).
internal static class Program
{
    [STAThread]
    private static void Main()
    {
        Console.WriteLine("MxTheme.IsAppThemed: " + Try(() => MxTheme.IsAppThemed.ToString()));

        var form = new Form { Text = "MxDemo", Width = 300, Height = 200 };
        Add(form, "MxLabel", () => new MxLabel { Text = "MxLabel", Left = 10, Top = 10 });
        Add(form, "MxGroupBox", () => new MxGroupBox { Text = "MxGroupBox", Left = 10, Top = 40, Width = 260, Height = 60 });
        Add(form, "MxRadioButton", () => new MxRadioButton { Text = "MxRadioButton", Left = 10, Top = 110, Checked = true });
        // The form closes itself 1.5 s after Shown, so Application.Run returns and the LineReader
        // step follows; starting the timer on Shown makes the wait count from when the form is
        // displayed.
        var timer = new Timer { Interval = 1500 };
        timer.Tick += (s, e) => { timer.Stop(); form.Close(); };
        form.Shown += (s, e) => timer.Start();
        Application.Run(form);
        Console.WriteLine("form shown and closed");

        var reader = new LineReader(Encoding.ASCII.GetBytes("a\r\nb\nc"));
        var sb = new StringBuilder("LineReader(\"a\\r\\nb\\nc\"):");
        for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
            sb.Append(" \"").Append(line).Append('"');
        Console.WriteLine(sb.Append(" then null"));
    }

    private static void Add(Form form, string name, Func<Control> make)
    {
        string result = Try(() => { form.Controls.Add(make()); return "on the form"; });
        Console.WriteLine(name + ": " + result);
    }

    private static string Try(Func<string> read)
    {
        try
        {
            return read();
        }
        catch (Exception e)
        {
            // The inner exception is printed as well, because a failure in a type initializer
            // arrives as a TypeInitializationException whose cause is only in InnerException.
            var inner = e.InnerException == null ? "" : " <- " + e.InnerException.GetType().Name + ": " + e.InnerException.Message;
            return "not available (" + e.GetType().Name + inner + ")";
        }
    }
}

/*
 * Splits a byte buffer into lines, chooses theme-dependent styling for menus and group boxes, and
 * declares two design-time attribute subclasses. LineReader keeps a cursor that each ReadLine call
 * moves past the next LF byte, so lines come back in order until null marks the end. MxTheme works
 * out once whether visual styles are active, and caches a menu-bar brush that it drops when system
 * colors change, through a handler registered on first themed use.
 */
namespace Text.LineReading {
	using System;

	internal sealed class LineReader {
		internal LineReader(byte[] data) {
			this.data = data;
			position = 0;
		}

		private byte[] data;

		/// <summary>
		/// Scans from the cursor for byte 10, and the segment excludes the LF and one CR just
		/// before it. For example, "ab\r\ncd" gives "ab" (length 2, cursor moves to 4), then "cd",
		/// then null.
		/// </summary>
		internal LineSegment ReadLine() {
			for (int index = position; index < data.Length; index++) {
				if (data[index] != 10)
					continue;
				int length = index - position;
				// The length check stops an empty line from looking at the byte before its own
				// start.
				if (length > 0 && data[index - 1] == 13) length--;
				LineSegment line = new LineSegment(data, position, length);
				position = index + 1;
				return line;
			}

			// Reached when no LF remains, so trailing bytes without a terminator still form a
			// final line, and an exhausted buffer yields null.
			LineSegment rest = null;
			if (position < data.Length) rest = new LineSegment(data, position, data.Length - position);
			// Parking the cursor at the end makes every later call return null.
			position = data.Length;
			return rest;
		}

		private int position;

		internal int GetPosition() {
			return position;
		}
	}
}

namespace AspNet.WebServer.UIComponents {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.Win32;
	using NativeInterop;

    public sealed class MxTheme
    {
        private static bool isAppThemed;
        private static bool isAppThemedInit;

        private static Brush menuBarBrush;
        private static bool registeredForUserPreferenceChanged = false;

        private MxTheme()
        {
        }

        private static void SetupEventHandler()
        {
            if (!registeredForUserPreferenceChanged)
            {
                // the brush is cached, so we need to register for color changes
                registeredForUserPreferenceChanged = true;
                SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
            }
        }

        private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            // kill off the cached brush and refetch on demand
            if (e.Category == UserPreferenceCategory.Color)
            {
                if (menuBarBrush != null)
                {
                    menuBarBrush.Dispose();
                    menuBarBrush = null;
                }
            }
        }

        public static bool IsAppThemed
        {
            get
            {
                if (!isAppThemedInit)
                {
                    // The answer is cached after the first read, so a theme switch made later
                    // while running is not picked up.
                    isAppThemed = (Environment.OSVersion.Version.CompareTo(new Version(5, 1, 0, 0)) >= 0) &&
                                  (NativeMethods.IsAppThemed() != 0 /*FALSE*/);
                    isAppThemedInit = true;
                }
                return isAppThemed;
            }
        }

        public static Brush MenuBarBrush
        {
            get
            {
                // The unthemed path returns the shared system brush, so nothing is cached and no
                // handler is needed.
                if (!IsAppThemed)
                {
                    return SystemBrushes.Menu;
                }
                SetupEventHandler();
                if (menuBarBrush == null)
                {
                    // 30 = COLOR_MENUBAR
                    int color = NativeMethods.GetSysColor(30);
                    // GetSysColor packs colors as 0x00BBGGRR, so 0x00F0E0D0 gives red D0, green E0
                    // and blue F0.
                    int red = color & 0xff;
                    int green = (color >> 8) & 0xff;
                    int blue = (color >> 16) & 0xff;
                    menuBarBrush = new SolidBrush(Color.FromArgb(255, red, green, blue));
                }
                return menuBarBrush;
            }
        }
    }

    public class MxGroupBox : GroupBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MxGroupBox"/> class.
        /// </summary>
        public MxGroupBox()
            : base()
        {
            // Chosen once at construction, so a later theme change does not restyle existing
            // boxes.
            if (MxTheme.IsAppThemed)
                FlatStyle = FlatStyle.System;
            else
                FlatStyle = FlatStyle.Popup;
        }
    }
}

namespace Design.CategoryAttributes {
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Only passes the category text to CategoryAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class DesignCategoryAttribute : CategoryAttribute {
		public DesignCategoryAttribute(string category) : base(category) {
		}
	}
}

namespace Design.DescriptionAttributes {
	using System;
	using System.ComponentModel;

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class DesignDescriptionAttribute : DescriptionAttribute {
		public DesignDescriptionAttribute(string description) : base(description) {
		}
	}
}

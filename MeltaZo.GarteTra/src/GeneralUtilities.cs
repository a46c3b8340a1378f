/*
 * A set of independent static helpers for Windows Forms code that keep no state between calls. The
 * version checks read Environment.OSVersion. The metrics and DPI properties call into User32 and
 * Win32 on every get. The menu helpers change only the top-level items of a ToolStrip. The
 * rectangle helpers turn two corners into a rectangle with non-negative size. Two methods depend
 * on others here: IsEnumValid uses GetBitCount for its bit limit, and the Rectangle overload of
 * NormalizeRectangle delegates to the Point overload.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.FileIO;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using MeltaZo.GarteTra.NativeMethods;

namespace MeltaZo.GarteTra {
    /// <summary>The GeneralUtilities class contains a collection of methods which are useful from any
    /// point in a .NET application.</summary>
    /// <remarks>
    /// <para>This class cannot be serialized because some fields for Windows Platform SDK 5.0
    /// structures are nullable; setting the default values to an unmanaged void* pointer
    /// in a structure is not supported for serialization.</para>
    /// </remarks>
    [System.CLSCompliant(false)]
    public static class GeneralUtilities {
        #region General methods

        #region Determine OS / platforms

        /// <summary>Show whether this machine is running Windows XP and up.</summary>
        /// <value><b>True</b> if XP would be a compatible OS, otherwise <b>false</b>.</value>
        /// <remarks>Inspects the version information about the Windows OS and determines whether the
        /// current OS is a minimum version of Windows XP.</remarks>
        public static bool IsXPOrAbove {
            // Returns true for any major version above 5, and for 5.x with minor 1 or more. For
            // example, 5.0 gives false, while 5.1, 5.2 and 6.0 give true. The platform ID is not
            // checked here.
            get {
                Boolean xp = false;
                OperatingSystem os = Environment.OSVersion;
                if (os.Version.Major > 5) {
                    xp = true;
                } else if (os.Version.Major == 5 && os.Version.Minor >= 1) {
                    xp = true;
                }
                return xp;
            }
        }

        #endregion

        #region Native Windows methods

        #region Get system metrics

        /// <summary>Contains the metrics for the non-client area of a window in the current Windows OS;
        /// based on the user32 library.</summary>
        public static User32.NONCLIENTMETRICS SystemNonClientMetrics {
            // A fresh struct is filled on every get, so callers get a copy that reflects the
            // current system settings.
            get {
                User32.NONCLIENTMETRICS metrics = new User32.NONCLIENTMETRICS();
                // SystemParametersInfo reads cbSize to learn the structure's size. It must
                // therefore hold the marshaled size before the call.
                metrics.cbSize = Marshal.SizeOf(metrics);
                User32.SystemParametersInfo(User32.SPI_GETNONCLIENTMETRICS, 0, ref metrics, 0);
                return metrics;
            }
        }

        #endregion

        #endregion

        #region Visibility and availability with submenus

        /// <summary>Sets the visibility of a menu, all its submenus and corresponding image container.
        /// A submenu is a <see cref="ToolStripMenuItem" /> which has mappings to another series of
        /// items via the <see cref="ToolStripMenuItem.DropDownItems" /> collection.</summary>
        /// <param name="menu">The menu control hosting sub-menu items.</param>
        /// <param name="visible"><b>True</b> if the menu and disabled children should be visible,
        /// otherwise <b>false</b>.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="menu"/> parameter must
        /// be set to use this method.</exception>
        public static void SetSubmenuVisibility(ToolStrip menu, Boolean visible) {
            // The null check comes before the loop so a missing menu fails with an
            // ArgumentNullException that names the parameter.
            if (menu == null) {
                throw new ArgumentNullException("menu");
            }
            // Only the direct entries of menu.Items are changed. The DropDownItems of those
            // entries are not visited, so nested items keep their own Visible value.
            foreach (ToolStripItem item in menu.Items) {
                item.Visible = visible;
            }
        }

        /// <summary>Sets the availability of a menu, all its submenus and corresponding image
        /// container. A submenu is a <see cref="ToolStripMenuItem" /> which has mappings to
        /// another series of items via the <see cref="ToolStripMenuItem.DropDownItems" />
        /// collection.</summary>
        /// <param name="menu">The menu control hosting sub-menu items.</param>
        /// <param name="enabled"><b>True</b> if the menu and disabled children should be enabled,
        /// otherwise <b>false</b>.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="menu"/> parameter must
        /// be set to use this method.</exception>
        public static void SetSubmenuEnabled(ToolStrip menu, Boolean enabled) {
            // The same null rule applies as for SetSubmenuVisibility.
            if (menu == null) {
                throw new ArgumentNullException("menu");
            }
            // As with visibility, only top-level items are changed, and nested DropDownItems keep
            // their Enabled state.
            foreach (ToolStripItem item in menu.Items) {
                item.Enabled = enabled;
            }
        }

        #endregion

        #region Manipulate Windows GDI values

        #region ScreenResolution property implementation

        /// <summary>Gets a cached value holding the DPI resolution of the screen.</summary>
        public static Int32 ScreenResolution {
            // The device is queried on every get and nothing is stored between calls.
            get {
                Int32 dpi = 0;
                // GetDC with a zero handle returns the DC for the whole screen. That DC is
                // released at once after the single LOGPIXELSX read, which is the horizontal
                // pixels per logical inch.
                IntPtr desktop = Win32.GetDC(IntPtr.Zero);
                if (desktop != IntPtr.Zero) {
                    dpi = Win32.GetDeviceCaps(desktop, Win32.LOGPIXELSX);
                    Win32.ReleaseDC(IntPtr.Zero, desktop);
                }
                // Assume 96 DPI
                if (dpi <= 0) {
                    dpi = 96;
                }
                return dpi;
            }
        }

        #endregion

        #endregion

        #region Display options

        /// <summary>Based off a control, determine the MessageBox options to show the correct
        /// presentation of a MessageBox to a user.</summary>
        /// <param name="control">The control hosting the request to display a MessageBox.</param>
        /// <returns>The MessageBox options from the host control.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="control"/> parameter must
        /// be set to use this method.</exception>
        public static MessageBoxOptions GetMessageBoxOptions(Control control) {
            // The null check guarantees the walk below starts from a real control.
            if (control == null) {
                throw new ArgumentNullException("control");
            }
            // Zero means no MessageBoxOptions flags are set, which is the left-to-right default.
            MessageBoxOptions mb = 0;
            RightToLeft rtl = control.RightToLeft;
            Control ctrl = control;
            // The walk climbs the Parent chain while the setting is Inherit. It stops at the first
            // ancestor that states Yes or No explicitly.
            while (rtl == RightToLeft.Inherit && ctrl != null) {
                ctrl = ctrl.Parent;
                rtl = ctrl.RightToLeft;
            }
            // Only an explicit Yes adds the flags. A No, or any other value, returns 0.
            if (rtl == RightToLeft.Yes) {
                mb = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
            }
            return mb;
        }

        #region Point / rectangles

        /// <summary>Determines the normalized coordinates for a rectangle point.</summary>
        /// <param name="original">Original rectangle whose dimensions will be normalized to the upper
        /// left hand of its bounding box.</param>
        /// <returns>The normalized rectangle for a list of drawing points.</returns>
        public static Rectangle NormalizeRectangle(Rectangle original) {
            // Right and Bottom are Left plus Width and Top plus Height, so a negative size gives
            // flipped corners. For example, Rectangle(10, 10, -4, -6) yields corners (10,10) and
            // (6,4), and the point overload turns them into location (6,4) with size (4,6).
            Point point1 = new Point(original.Left, original.Top);
            Point point2 = new Point(original.Right, original.Bottom);
            return NormalizeRectangle(point1, point2);
        }

        /// <summary>Determines the normalized coordinates for a rectangle point.</summary>
        /// <remarks>This method is used from drawing applications to create a normalized rectangle
        /// from two rectangle coordinates (such as when drawing an oval or other rectangle). During
        /// drawing, the rectangles may sometimes flip their points (drag the rectangle up instead of
        /// down, etc.). This method is needed to determine the upper-left hand coordinate to normalize
        /// the rectangle.</remarks>
        /// <param name="point1">Point before the x,y coordinates of the second point.</param>
        /// <param name="point2">Point following the x,y coordinates of the first point.</param>
        /// <returns>The normalized rectangle for a list of drawing points.</returns>
        public static Rectangle NormalizeRectangle(Point point1, Point point2) {
            // Point is a value type, so changing pt leaves point1 untouched. The size lines below
            // still see the original coordinates.
            Point pt = point1;
            Size size = new Size();
            // X and Y are handled separately, so a drag to the upper right takes X from point1 and
            // Y from point2.
            if (pt.X > point2.X) {
                pt.X = point2.X;
            }
            if (pt.Y > point2.Y) {
                pt.Y = point2.Y;
            }
            // Width and height are the absolute differences between the original points. For
            // example, (30,5) and (10,20) give location (10,5) and size (20,15).
            size.Width = Math.Abs(point1.X - point2.X);
            size.Height = Math.Abs(point1.Y - point2.Y);
            return new Rectangle(pt, size);
        }

        #endregion

        #endregion

        #region Validation methods

        /// <summary>Based off an <see cref="Enum" />, determine if it is in the
        /// range of permissible values.</summary>
        /// <remarks>Make sure your <paramref name="enumValue"/> parameter is not
        /// bitmasked; otherwise it will be invalid against the criteria of
        /// <paramref name="maxNumberOfBitsOn"/>. You should typecast bitmask values
        /// to the enumerated type to keep the minimum and maximum enumeration values
        /// easy to determine.</remarks>
        /// <param name="enumValue">User-defined enumeration value being passed to a
        /// method.</param>
        /// <param name="minEnumValue">Lower-boundary limitation of valid
        /// enumeration values of the <paramref name="enumValue" />.</param>
        /// <param name="maxEnumValue">Upper-boundary limitation of valid
        /// enumeration values of the <paramref name="enumValue" />.</param>
        /// <param name="maxNumberOfBitsOn">Maximum number of bits toggled on
        /// in the <paramref name="enumValue"/>; used with bitmasked enumerations.</param>
        /// <returns><b>True</b> meaning the new value <b>is</b> within range of the start
        /// and end <see cref="Enum" /> values, otherwise <b>false</b>.</returns>
        public static Boolean IsEnumValid(Enum enumValue, Enum minEnumValue,
            Enum maxEnumValue, Int32 maxNumberOfBitsOn) {
            // All three values are converted to Int32, and the range test below includes both
            // bounds.
            Int32 v = Convert.ToInt32(enumValue, CultureInfo.InvariantCulture);
            Int32 minValue = Convert.ToInt32(minEnumValue, CultureInfo.InvariantCulture);
            Int32 maxValue = Convert.ToInt32(maxEnumValue, CultureInfo.InvariantCulture);
            Boolean rc = (v >= minValue && v <= maxValue);
            // && short-circuits, so out-of-range values never reach the bit count. Values that do
            // reach it are converted to UInt32, which needs them to be non-negative; a negative
            // value inside the range throws OverflowException. For example, with a range of 0 to
            // 7, the value 5 (binary 101) has two bits on: it fails with maxNumberOfBitsOn 1 and
            // passes with 2.
            return (rc && GetBitCount(Convert.ToUInt32(enumValue,
                CultureInfo.InvariantCulture)) <= maxNumberOfBitsOn);
        }

        /// <summary>Determine how many bits are toggled 'on' in an <see cref="Enum" />.</summary>
        /// <remarks>Loop through the bitmask structure of the source parameter and check
        /// to see how many values are overlaying the current 'on' bit value. If two
        /// items are overlaying in the loop, the output count value will be incremented.</remarks>
        /// <param name="item">Value being passed in as a method argument for validation.</param>
        /// <returns>Integer indicating how many bits are toggled 'on'.</returns>
        public static int GetBitCount(uint item) {
            // Returns 0 for 0. Otherwise the loop runs once for each set bit.
            Int32 cnt = 0;
            while (item > 0) {
                // Subtracting 1 flips the lowest set bit and every bit below it, so the AND clears
                // exactly that bit. For example, 12 (1100) becomes 8 (1000) and then 0, giving a
                // count of 2.
                item &= item - 1;
                cnt++;
            }
            return cnt;
        }

        /// <summary>Determine if a file is read-only based on its stream characteristics.</summary>
        /// <param name="fileName">File name to search and analyze.</param>
        /// <returns><b>True</b> when the file is READ-ONLY, otherwise <b>false</b>.</returns>
        public static Boolean IsReadOnly(String fileName) {
            // File.Exists returns false for paths that are missing, null, invalid or not
            // accessible, and for directories. Those cases give false instead of throwing.
            if (!File.Exists(fileName)) {
                return false;
            }
            FileAttributes attribs = File.GetAttributes(fileName);
            // Only the ReadOnly flag is tested. Other attributes such as Hidden or System do not
            // change the result.
            if ((attribs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
                return true;
            }
            return false;
        }

        #endregion

        #region Application-related

        /// <summary>
        /// Debugging method to display all resources in the .resource file and
        /// write their out to the trace window of the development environment.
        /// </summary>
        public static void EnumerateResources() {
            // GetCallingAssembly lists the resources of whichever assembly called this method, not
            // of this library.
            String[] resources = Assembly.GetCallingAssembly().GetManifestResourceNames();
            if (resources == null) {
                // Output goes to every listener registered with Trace, not only the IDE output
                // window.
                Trace.WriteLine("Null list returned");
                return;
            }
            foreach (String resource in resources) {
                Trace.WriteLine(" ----- " + resource);
            }
        }

#endregion

        #region Delete files to the recycle bin (VB)

        /// <summary>Deletes the specified file from the file system, storing the file
        /// in the Recycle Bin until the user turns off this option (show dialogs).</summary>
        /// <param name="fileName">Path of the file being deleted.</param>
        /// <returns><b>True</b> if successful, otherwise <b>false</b> if there was an error.</returns>
        public static Boolean DeleteFileToRecycleBin(String fileName) {
            // The single-argument form always uses the interactive mode with all dialogs.
            return DeleteFileToRecycleBin(fileName, true);
        }

        /// <summary>Deletes the specified file from the file system, storing the file
        /// in the Recycle Bin until the user turns off this option.</summary>
        /// <param name="fileName">Path of the file being deleted.</param>
        /// <param name="showDialogs">Whether dialogs should automatically appear to the user
        /// querying them on action settings and continuation of a file delete process.</param>
        /// <returns><b>True</b> if successful, otherwise <b>false</b> if there was an error.</returns>
        public static Boolean DeleteFileToRecycleBin(String fileName, Boolean showDialogs) {
            // With dialogs on, a user cancel throws OperationCanceledException, which is mapped to
            // false below.
            UIOption dialogOption = UIOption.AllDialogs;
            UICancelOption cancelOption = UICancelOption.ThrowException;
            // In quiet mode only error dialogs appear and a cancel is ignored. The catch below is
            // therefore not reached by a cancel, and the method returns true.
            if (!showDialogs) {
                dialogOption = UIOption.OnlyErrorDialogs;
                cancelOption = UICancelOption.DoNothing;
            }
            try {
                // Only OperationCanceledException is caught. Other exceptions, such as a missing
                // file or an IO error, reach the caller.
                FileSystem.DeleteFile(fileName, dialogOption, RecycleOption.SendToRecycleBin, cancelOption);
            } catch (OperationCanceledException) {
                return false;
            }
            return true;
        }

        #endregion

        #endregion

        #region General properties

        #region MachineOS

        /// <summary>Determines the operating system of the current console or Windows program.</summary>
        public static OperatingSystems MachineOS {
            // Exactly one flag is returned, never a combination. Windows2003 is never produced by
            // this code.
            get {
                OperatingSystem os = Environment.OSVersion;
                if (os.Platform == PlatformID.Win32NT) {
                    // Major 4 or below on the NT platform maps to WindowsNT.
                    if (os.Version.Major <= 4) {
                        return OperatingSystems.WindowsNT;
                    }
                    if (os.Version.Major == 5) {
                        if (os.Version.Minor == 0) {
                            return OperatingSystems.Windows2000;
                        }
                        // Any 5.x other than 5.0 maps to WindowsXP, so 5.2 is reported as XP.
                        return OperatingSystems.WindowsXP;
                    }
                    if (os.Version.Major == 6) {
                        // Every 6.x maps to WindowsVista. Major versions above 6 fall through to
                        // None.
                        return OperatingSystems.WindowsVista;
                    }
                } else if (os.Platform == PlatformID.Win32Windows) {
                    // On the Win32Windows platform the minor number decides the result. 4.0 gives
                    // Windows95, 4.10 gives Windows98, and 4.90 gives WindowsME.
                    if (os.Version.Major >= 4) {
                        if (os.Version.Minor == 0) {
                            return OperatingSystems.Windows95;
                        }
                        if (os.Version.Minor < 90) {
                            return OperatingSystems.Windows98;
                        }
                        return OperatingSystems.WindowsME;
                    }
                }
                return OperatingSystems.None;
            }
        }

        #endregion

        #endregion
    }
 }

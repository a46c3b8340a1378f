/*
 * Exercises the user-interface and utility layer through xUnit tests: password strength rating and
 * its indicator, wizard navigation, skinned panel painting, image and control buttons, drawing
 * helpers, settings, registry and XML helpers, argument checks, event invocation and remote trace
 * output. Painting tests draw controls into bitmaps and sample single pixels, so their coordinates
 * depend on the sizes given to the controls. Several tests touch shared state (the executable's
 * folder, the current user's registry hive, the Trace listener collection and an IPC channel) and
 * remove what they add once their checks are done.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using System.Windows.Forms;
using MeltaZo;
using MeltaZo.GarteTra;
using MeltaZo.GarteTra.Controls;
using MeltaZo.GarteTra.Drawing;
using Microsoft.Win32;
using Xunit;

namespace CESecure.Tests
{
    public class PasswordTests
    {
        /// <summary>
        /// Strength depends on both length and the mix of character classes: ten lower-case letters
        /// rate only Weak and four characters of four classes are also Weak, while six characters
        /// of two classes rate Medium; null and empty text are Unrated.
        /// </summary>
        [Theory]
        [InlineData(null, PasswordStrength.Unrated)]
        [InlineData("", PasswordStrength.Unrated)]
        [InlineData("Ab1!", PasswordStrength.Weak)]
        [InlineData("abcdefghij", PasswordStrength.Weak)]
        [InlineData("abc123", PasswordStrength.Medium)]
        [InlineData("abcde12", PasswordStrength.Medium)]
        [InlineData("Abcdef12", PasswordStrength.Strong)]
        [InlineData("Abcde12!xy", PasswordStrength.Strong)]
        [InlineData("Abcde12!xyzw", PasswordStrength.Best)]
        public void StrengthFollowsLengthAndClasses(string text, PasswordStrength expected)
        {
            Assert.Equal(expected, new Password(text).Strength);
        }

        [Fact]
        public void IndicatorPaintsItsText()
        {
            // The indicator is drawn into a bitmap of its own size, so no window has to be shown.
            using (var indicator = new PasswordStrengthIndicator { Size = new Size(120, 24) })
            using (var bitmap = new Bitmap(120, 24))
            {
                indicator.PasswordStrength = new Password("abc123").Strength;
                indicator.DrawToBitmap(bitmap, new Rectangle(0, 0, 120, 24));
                // Counting dark pixels in the middle band shows that a label was drawn; for a
                // Medium rating the pixel at (10, 12) is expected to be light yellow.
                int dark = 0;
                for (int x = 20; x < 100; x++)
                    for (int y = 4; y < 20; y++)
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.3f) dark++;
                Assert.True(dark > 5, "no text drawn");
                Assert.Equal(Color.LightYellow.ToArgb(), bitmap.GetPixel(10, 12).ToArgb());
            }
        }
    }

    public class WizardTests
    {
        /// <summary>
        /// Test page whose answers to validation and cancel requests come from the two public
        /// fields, both true at first.
        /// </summary>
        class Page : WizardPageBase
        {
            public bool Valid = true, Cancellable = true;
            public Page(string title) : base(title) { }
            public override bool CanValidate() { return Valid; }
            public override bool CanCancel() { return Cancellable; }
        }

        /// <summary>
        /// Host with the given number of titled pages; setting Jump makes page 0 skip ahead to that
        /// index, so Back can be checked against the pages actually visited.
        /// </summary>
        class Wizard : WizardHostBase
        {
            public int? Jump;
            public Wizard(int pages)
            {
                FinishButtonText = "Finish";
                CancelButtonText = "Cancel";
                for (int i = 0; i < pages; i++) AddPage(new Page("Page " + i));
            }
            protected override int NextPage
            {
                // Uses the base choice of next page unless a jump is set and page 0 is current.
                get { return Jump.HasValue && CurrentPage != null && CurrentPage.Index == 0 ? Jump.Value : base.NextPage; }
            }
            /// <summary>
            /// Finds a host button by its control name, such as btnNext, btnPrevious or btnCancel.
            /// </summary>
            public Button Button(string name) { return Controls.OfType<Button>().First(b => b.Name == name); }
        }

        [Fact]
        public void NextBackAndFinish()
        {
            using (var wizard = new Wizard(3))
            {
                // Showing the host is expected to open the first page and take the window title
                // from that page's title.
                wizard.Show();
                Assert.Equal("Page 0", wizard.Text);
                wizard.Button("btnNext").PerformClick();
                wizard.Button("btnNext").PerformClick();
                Assert.Equal(2, wizard.CurrentPage.Index);
                // On the last page the cancel button reads Finish and Next is disabled; going back
                // restores the Cancel text.
                Assert.Equal("Finish", wizard.Button("btnCancel").Text);
                Assert.False(wizard.Button("btnNext").Enabled);
                wizard.Button("btnPrevious").PerformClick();
                Assert.Equal(1, wizard.CurrentPage.Index);
                Assert.Equal("Cancel", wizard.Button("btnCancel").Text);
                // NavigateNext returns to the last page, so the cancel button now finishes and
                // sets DialogResult to OK.
                wizard.NavigateNext();
                wizard.Button("btnCancel").PerformClick();
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }
        }

        [Fact]
        public void BackFollowsTheHistory()
        {
            using (var wizard = new Wizard(4) { Jump = 2 })
            {
                wizard.Show();
                // With Jump = 2 the first step goes from page 0 straight to page 2, and Back then
                // returns to page 0 rather than page 1.
                wizard.NavigateNext();
                Assert.Equal(2, wizard.CurrentPage.Index);
                wizard.NavigateBack();
                Assert.Equal(0, wizard.CurrentPage.Index);
            }
        }

        [Fact]
        public void PageThatRefusesToValidateOrCancelStays()
        {
            using (var wizard = new Wizard(2))
            {
                wizard.Show();
                ((Page)wizard.Pages[0]).Valid = false;
                // A page whose CanValidate returns false keeps the wizard on it, and one whose
                // CanCancel returns false leaves DialogResult at None.
                wizard.NavigateNext();
                Assert.Equal(0, wizard.CurrentPage.Index);
                ((Page)wizard.Pages[0]).Cancellable = false;
                wizard.Button("btnCancel").PerformClick();
                Assert.Equal(DialogResult.None, wizard.DialogResult);
                // A page already held by one host is rejected when added to another.
                Assert.Throws<TaldarenException>(() => new Wizard(1).AddPage(wizard.Pages[0]));
            }
        }

        [Fact]
        public void PropertiesComeFromInstallData()
        {
            // The settings file is read from the executable's folder, so the test writes it there
            // and deletes it in the finally block even if an assertion fails.
            string file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "installdata.dat");
            // Each Property element maps a name to a value that Properties reads back as a typed
            // value.
            File.WriteAllText(file, "<Settings><Properties><Property name=\"Edition\" value=\"7\"/></Properties></Settings>");
            try
            {
                using (var wizard = new Wizard(1))
                {
                    wizard.Show();
                    Assert.Equal(7, wizard.Properties.GetInt32("Edition"));
                    // With one page, the first page is also the last, so the cancel button already
                    // reads Finish.
                    Assert.Equal("Finish", wizard.Button("btnCancel").Text);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }

    public class SkinTests
    {
        /// <summary>
        /// Single-colour bitmap, so any sampled pixel shows which image covers that spot.
        /// </summary>
        static Bitmap Solid(Color color, int w, int h)
        {
            var b = new Bitmap(w, h);
            using (var g = Graphics.FromImage(b)) g.Clear(color);
            return b;
        }

        /// <summary>
        /// Renders the panel at its own size into a new bitmap for pixel checks; the caller owns
        /// the result.
        /// </summary>
        static Bitmap Paint(GraphicPanel panel)
        {
            var bitmap = new Bitmap(panel.Width, panel.Height);
            panel.DrawToBitmap(bitmap, new Rectangle(Point.Empty, panel.Size));
            return bitmap;
        }

        [Fact]
        public void StylesPaintTheBackground()
        {
            using (var panel = new GraphicPanel { Size = new Size(100, 40), BackColor = Color.Blue })
            {
                // Without a skin style the panel shows its BackColor.
                Assert.Equal(Color.Blue.ToArgb(), Paint(panel).GetPixel(50, 20).ToArgb());

                // A 5x5 image is expected at the centre of the 100x40 panel in single-image style,
                // so it covers far more than its own size.
                panel.SetGraphic(GraphicLocation.SingleImage, Solid(Color.Red, 5, 5));
                panel.GraphicStyle = GraphicSkinStyle.SingleImage;
                Assert.Equal(Color.Red.ToArgb(), Paint(panel).GetPixel(50, 20).ToArgb());

                panel.SetGraphic(GraphicLocation.StaticLeft, Solid(Color.Lime, 10, 10));
                panel.SetGraphic(GraphicLocation.StaticRight, Solid(Color.Yellow, 10, 10));
                panel.SetGraphic(GraphicLocation.ScaleMiddle, Solid(Color.Red, 10, 10));
                // In the east-west style the left image sits at the left edge (x = 3), the right
                // image at the right edge (x = 96 of 100), and the middle image fills the centre
                // even at y = 30, below its 10-pixel height.
                panel.GraphicStyle = GraphicSkinStyle.StaticEastWestScaleMiddle;
                Bitmap eastWest = Paint(panel);
                Assert.Equal(Color.Lime.ToArgb(), eastWest.GetPixel(3, 5).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), eastWest.GetPixel(50, 30).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), eastWest.GetPixel(96, 5).ToArgb());

                panel.SetGraphic(GraphicLocation.TopLeft, Solid(Color.Lime, 8, 8));
                // In the eight-border style the top-left corner image is drawn while the centre
                // keeps BackColor, so this style does not fill the middle.
                panel.GraphicStyle = GraphicSkinStyle.EightBorders;
                Bitmap eight = Paint(panel);
                Assert.Equal(Color.Lime.ToArgb(), eight.GetPixel(2, 2).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), eight.GetPixel(50, 20).ToArgb());
            }
        }

        [Fact]
        public void EastWestWithoutImagesFails()
        {
            using (var label = new GraphicLabel { Size = new Size(50, 20) })
            using (var bitmap = new Bitmap(50, 20))
            using (var g = Graphics.FromImage(bitmap))
            {
                // A skin in the east-west style with no images is expected to throw, with a
                // non-empty message, when it paints.
                var skin = new GraphicSkin(label) { GraphicStyle = GraphicSkinStyle.StaticEastWestScaleMiddle };
                var error = Assert.Throws<TaldarenException>(() => skin.PaintBackground(new PaintEventArgs(g, label.ClientRectangle)));
                Assert.False(string.IsNullOrEmpty(error.Message));
                Assert.Throws<ArgumentNullException>(() => skin.SetGraphic(GraphicLocation.TopLeft, null));
            }
        }
    }

    public class ButtonTests
    {
        /// <summary>
        /// Counts RefreshLayout calls and raises mouse-up directly, so button behaviour can be
        /// tested without real input.
        /// </summary>
        class Probe : ImageButtonBase
        {
            public int Layouts;
            public override void RefreshLayout() { Layouts++; }
            public void Release(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
        }

        [Fact]
        public void ImageButtonTogglesAndClicks()
        {
            using (var button = new Probe { Size = new Size(20, 20), ButtonStyle = ImageButtonStyle.CheckBox })
            {
                int clicks = 0, changes = 0;
                button.Click += delegate { clicks++; };
                button.CheckedChanged += delegate { changes++; };
                // A release inside the 20x20 bounds clicks and checks the box; a release at (50,
                // 50) is outside and changes nothing.
                button.Release(5, 5);
                Assert.True(button.Selected);
                Assert.Equal(1, clicks);
                Assert.Equal(1, changes);
                button.Release(50, 50);
                Assert.True(button.Selected);
                Assert.Equal(1, clicks);
                Assert.Equal(1, changes);

                // Setting Selected to false is the second change and the first release the third;
                // the second release and assigning true leave the count at 3, so clicking does not
                // clear a radio button and an unchanged value raises nothing.
                button.ButtonStyle = ImageButtonStyle.RadioButton;
                button.Selected = false;
                button.Release(5, 5);
                button.Release(5, 5);
                Assert.True(button.Selected);
                Assert.Equal(3, changes);
                button.Selected = true;
                Assert.Equal(3, changes);
                // Style and selection changes are expected to refresh the layout, more than four
                // times over this test.
                Assert.True(button.Layouts > 4);
            }
        }

        [Fact]
        public void ControlButtonClicksInsideItsBounds()
        {
            // The bounds take their size from the state image: 8x8 at location (10, 10).
            var button = new ControlButton { Location = new Point(10, 10) };
            button.SetStateImage(ControlButtonState.Down, new Bitmap(8, 8));
            Assert.Equal(new Rectangle(10, 10, 8, 8), button.Bounds);
            int clicks = 0;
            button.OnClick += delegate { clicks++; };
            // MouseDown outside the bounds returns false, and MouseUp without an earlier MouseDown
            // inside the bounds throws.
            Assert.False(button.MouseDown(new Point(0, 0)));
            Assert.Throws<TaldarenException>(() => button.MouseUp(new Point(12, 12)));
            Assert.True(button.MouseDown(new Point(12, 12)));
            using (var canvas = new Bitmap(30, 30))
            using (var g = Graphics.FromImage(canvas))
            {
                // While pressed, Invalidate draws the Down image; a new 8x8 bitmap is transparent
                // black, so only the RGB bits are compared.
                button.Invalidate(g);
                Assert.Equal(Color.Black.ToArgb() & 0xFFFFFF, canvas.GetPixel(12, 12).ToArgb() & 0xFFFFFF);
            }
            // Releasing inside the bounds raises OnClick once and returns the button to Up.
            button.MouseUp(new Point(12, 12));
            Assert.Equal(1, clicks);
            Assert.Equal(ControlButtonState.Up, button.State);
            // State values outside the enum are rejected when images are set.
            Assert.Throws<System.ComponentModel.InvalidEnumArgumentException>(() => button.SetStateImage((ControlButtonState)3, new Bitmap(2, 2)));
        }

        [Fact]
        public void FilePathTextBoxChecksTheMode()
        {
            using (var box = new FilePathTextBox())
            {
                box.AbbreviationMode = FilePathTextBoxAbbreviationMode.Path;
                Assert.Equal(FilePathTextBoxAbbreviationMode.Path, box.AbbreviationMode);
                // An undefined mode value is rejected with InvalidEnumArgumentException rather
                // than stored.
                Assert.Throws<System.ComponentModel.InvalidEnumArgumentException>(() => box.AbbreviationMode = (FilePathTextBoxAbbreviationMode)7);
            }
        }

        [Fact]
        public void ComboBoxListsTheEnumWithSpacedNames()
        {
            using (var form = new Form())
            {
                var combo = new ComboBox();
                form.Controls.Add(combo);
                ControlUtilities.PopulateListControlEnumeration(combo, typeof(FilePathTextBoxAbbreviationMode));
                form.Show();
                // Index 2 maps to the Path value; for ImageButtonStyle the display text splits the
                // name into words, so RadioButton shows as "Radio Button".
                combo.SelectedIndex = 2;
                Assert.Equal(FilePathTextBoxAbbreviationMode.Path, combo.SelectedValue);
                ControlUtilities.PopulateListControlEnumeration(combo, typeof(ImageButtonStyle));
                combo.SelectedIndex = 2;
                Assert.Equal("Radio Button", combo.Text);
                // Types that are not enums and a null control are rejected.
                Assert.Throws<ArgumentException>(() => ControlUtilities.PopulateListControlEnumeration(combo, typeof(string)));
                Assert.Throws<ArgumentNullException>(() => ControlUtilities.PopulateListControlEnumeration(null, typeof(ImageButtonStyle)));
            }
        }
    }

    public class DrawingAndUtilityTests
    {
        [Fact]
        public void ShapesAndAspectImage()
        {
            using (var canvas = new Bitmap(60, 60))
            using (var g = Graphics.FromImage(canvas))
            {
                // A corner radius of 15 leaves the corner pixel of the 60x60 fill transparent
                // while the centre is filled.
                ExtendedGraphics.FillRoundRectangle(g, Brushes.Red, 0, 0, 60, 60, 15);
                Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(30, 30).ToArgb());
                Assert.Equal(0, canvas.GetPixel(0, 0).A);
                // The rounded path keeps the full 40x20 bounds of its rectangle.
                var path = ExtendedGraphics.GetRoundedRect(new RectangleF(0, 0, 40, 20), 5);
                Assert.Equal(new Rectangle(0, 0, 40, 20), Rectangle.Round(path.GetBounds()));
                // The 2-pixel box changes the left edge at (0, 30) away from the red fill.
                ExtendedGraphics.DrawBox(g, new Rectangle(0, 0, 60, 60), 2);
                Assert.NotEqual(Color.Red.ToArgb(), canvas.GetPixel(0, 30).ToArgb());
                Assert.Throws<ArgumentNullException>(() => ExtendedGraphics.Draw3DBox(null, Border3DStyle.Raised, 5, 5, 1));
            }
            using (var wide = new Bitmap(40, 10))
            {
                using (var g = Graphics.FromImage(wide)) g.Clear(Color.Red);
                // The 40x10 image keeps its 4:1 aspect at scale 1 in both cases: in 40x40 it forms
                // a band at y 15 to 25, so y = 20 is red and y = 2 empty; in 80x10 it spans x 20
                // to 60, so x = 40 is red and x = 5 empty.
                var fitted = (Bitmap)ExtendedGraphics.CreateAspectProperImage(wide, new Size(40, 40));
                Assert.Equal(Color.Red.ToArgb(), fitted.GetPixel(20, 20).ToArgb());
                Assert.Equal(0, fitted.GetPixel(20, 2).A);
                fitted = (Bitmap)ExtendedGraphics.CreateAspectProperImage(wide, new Size(80, 10));
                Assert.Equal(Color.Red.ToArgb(), fitted.GetPixel(40, 5).ToArgb());
                Assert.Equal(0, fitted.GetPixel(5, 5).A);
            }
        }

        [Fact]
        public void EnumBitRectangleAndReadOnlyChecks()
        {
            // The third row shows that a value between the given minimum and maximum can still be
            // reported invalid, depending on the last argument.
            Assert.True(GeneralUtilities.IsEnumValid(ControlButtonState.Hover, ControlButtonState.Up, ControlButtonState.Hover, 1));
            Assert.False(GeneralUtilities.IsEnumValid((ControlButtonState)3, ControlButtonState.Up, ControlButtonState.Hover, 2));
            Assert.False(GeneralUtilities.IsEnumValid((ImageButtonStyle)3, ImageButtonStyle.Button, (ImageButtonStyle)7, 1));
            // 12 is binary 1100, so two bits are set.
            Assert.Equal(2, GeneralUtilities.GetBitCount(12));
            // Negative sizes are flipped, (10, 10, -4, -6) becoming (6, 4, 4, 6); two points give
            // the rectangle spanning them, (30, 5) and (10, 20) giving (10, 5, 20, 15).
            Assert.Equal(new Rectangle(6, 4, 4, 6), GeneralUtilities.NormalizeRectangle(new Rectangle(10, 10, -4, -6)));
            Assert.Equal(new Rectangle(10, 5, 20, 15), GeneralUtilities.NormalizeRectangle(new Point(30, 5), new Point(10, 20)));

            string file = Path.GetTempFileName();
            Assert.False(GeneralUtilities.IsReadOnly(file));
            File.SetAttributes(file, FileAttributes.ReadOnly);
            Assert.True(GeneralUtilities.IsReadOnly(file));
            // File.Delete throws on a read-only file, so the attribute is cleared first.
            File.SetAttributes(file, FileAttributes.Normal);
            File.Delete(file);
            // A file that no longer exists reports false.
            Assert.False(GeneralUtilities.IsReadOnly(file));

            var strip = new ToolStrip();
            strip.Items.Add("a");
            // Disabling the submenu disables the strip's items.
            GeneralUtilities.SetSubmenuEnabled(strip, false);
            Assert.False(strip.Items[0].Enabled);
        }

        [Fact]
        public void AppSettingsFallBackToDefaults()
        {
            // These checks expect entries named Flag, Tint, Count and List in the test project's
            // configuration; a missing key returns the supplied default, or null from
            // GetAppSettingAsArray.
            Assert.True(ApplicationSettings.GetAppSetting("Flag", false));
            Assert.True(ApplicationSettings.GetAppSetting("BadFlag", true));
            Assert.Equal(Color.FromArgb(255, 128, 0), ApplicationSettings.GetAppSetting("Tint", Color.Empty));
            Assert.Equal(42, ApplicationSettings.GetAppSetting("Count", 0));
            Assert.Equal(9, ApplicationSettings.GetAppSetting("Missing", 9));
            Assert.Equal(new[] { "a", "b", "c" }, ApplicationSettings.GetAppSettingAsArray("List", ';'));
            Assert.Null(ApplicationSettings.GetAppSettingAsArray("Missing", ';'));
            Assert.Equal("x", ApplicationSettings.GetAppSettingValue("Missing", "x"));
        }

        [Fact]
        public void RegistryValuesRoundTrip()
        {
            // A GUID-named subkey under the current user keeps runs apart; the whole tree is
            // deleted at the end.
            string subkey = @"Software\CESecureTests\" + Guid.NewGuid().ToString("N");
            ApplicationSettings.CreateAndSetRegistryKeys(Registry.CurrentUser, subkey,
                new Dictionary<string, object> { { "Name", "vault" }, { "Size", 12 }, { "On", "true" } });
            using (RegistryKey key = ApplicationSettings.OpenRegistryKey(Registry.CurrentUser, subkey, false))
            {
                Assert.Equal("vault", ApplicationSettings.GetRegistryValue(key, "Name", "none"));
                Assert.Equal(12, ApplicationSettings.GetRegistryValue(key, "Size", 0));
                Assert.True(ApplicationSettings.GetRegistryValue(key, "On", false));
                Assert.Equal(5, ApplicationSettings.GetRegistryValue(key, "Missing", 5));
                // Asking for Size with a string default yields the default, so the default's type
                // decides how the stored value is read.
                Assert.Equal("none", ApplicationSettings.GetRegistryValue(key, "Size", "none"));
            }
            Assert.Null(ApplicationSettings.OpenRegistryKey(Registry.CurrentUser, subkey + @"\Absent", false));
            // An empty subkey name is rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => ApplicationSettings.CreateAndSetRegistryKey(Registry.CurrentUser, "", "a", 1));
            using (RegistryKey parent = Registry.CurrentUser.CreateSubKey(subkey))
            {
                // The value goes into the Child subkey, leaving the parent's Size at 12.
                ApplicationSettings.CreateAndSetRegistryKey(parent, "Child", "Size", 7);
                Assert.Equal(12, ApplicationSettings.GetRegistryValue(parent, "Size", 0));
            }
            Registry.CurrentUser.DeleteSubKeyTree(subkey);
        }

        public class Sample
        {
            public string Name;
            public int Size;
        }

        [Fact]
        public void XmlSerializesToFileAndString()
        {
            var sample = new Sample { Name = "vault", Size = 3 };
            string file = Path.GetTempFileName();
            XmlSerialize.Serialize(file, sample);
            var back = (Sample)XmlSerialize.Deserialize(file, typeof(Sample));
            File.Delete(file);
            Assert.Equal("vault", back.Name);
            string text = XmlSerialize.Serialize(sample);
            Assert.Equal(3, ((Sample)XmlSerialize.DeserializeString(text, typeof(Sample))).Size);
            // A null object is rejected with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => XmlSerialize.Serialize(file, (object)null));
        }

        [Fact]
        public void ParameterChecks()
        {
            // The checks return their argument so they can be used inline, and the exception
            // carries the parameter name.
            Assert.Equal("a", ParameterCheck.NullParameterCheck("a", "p"));
            Assert.Equal("p", Assert.Throws<ArgumentNullException>(() => ParameterCheck.NullParameterCheck((object)null, "p")).ParamName);
            Assert.Throws<ArgumentNullException>(() => ParameterCheck.EmptyStringCheck("", "p"));
            // With trimming on, " a " comes back trimmed and whitespace-only text throws
            // ArgumentException; with trimming off it is returned unchanged.
            Assert.Equal("a", ParameterCheck.EmptyStringCheck(" a ", "p", true));
            Assert.Throws<ArgumentException>(() => ParameterCheck.EmptyStringCheck("  ", "p", true));
            Assert.Equal("  ", ParameterCheck.EmptyStringCheck("  ", "p", false));
        }
    }

    public class EventTests
    {
        [Fact]
        public void EventsReachTheirHandlers()
        {
            var got = new List<object>();
            EventHandler handler = (s, e) => got.Add(s);
            // InvokeEvent calls the delegate with the given sender and args; a null delegate does
            // nothing.
            handler.InvokeEvent("sender", EventArgs.Empty);
            Assert.Equal(new object[] { "sender" }, got);
            ((Delegate)null).InvokeEvent(this, EventArgs.Empty);

            using (var raised = new ManualResetEvent(false))
            {
                int thread = Thread.CurrentThread.ManagedThreadId, other = 0;
                EventHandler later = (s, e) => { other = Thread.CurrentThread.ManagedThreadId; raised.Set(); };
                // The handler is expected to run on another thread; the five-second wait makes a
                // lost event fail the test instead of hanging it.
                EventUtilities.RaiseEventAsynchronously(this, later, EventArgs.Empty);
                Assert.True(raised.WaitOne(5000));
                Assert.NotEqual(thread, other);
            }

            // An exception from a handler reaches the caller with its own type and message, and a
            // delegate whose parameters do not match fails with TargetParameterCountException.
            EventHandler failing = (s, e) => { throw new InvalidOperationException("handler"); };
            Assert.Equal("handler", Assert.Throws<InvalidOperationException>(() => failing.InvokeEvent(this, EventArgs.Empty)).Message);
            Action<int> mismatched = i => { };
            Assert.Throws<System.Reflection.TargetParameterCountException>(() => mismatched.InvokeEvent(this, EventArgs.Empty));
        }
    }

    public class RemoteTraceTests
    {
        /// <summary>
        /// Remote endpoint that adds each traced message to a static list, locking it because
        /// remoting calls can arrive on other threads.
        /// </summary>
        public class View : MarshalByRefObject, IRemoteTraceView
        {
            public static readonly List<string> Lines = new List<string>();
            public void TraceStatus(string message) { lock (Lines) Lines.Add(message); }
        }

        [Fact]
        public void TraceLinesReachTheRemoteView()
        {
            string port = "CESecureTests" + Guid.NewGuid().ToString("N");
            // The channel listens on the listener's ChannelName port, and the view is published
            // under the same unique string that the listener is given.
            var channel = new IpcChannel(new Dictionary<string, object> { { "portName", RemoteTraceListener.ChannelName }, { "name", port } }, null, null);
            ChannelServices.RegisterChannel(channel, false);
            try
            {
                var view = new View();
                RemotingServices.Marshal(view, port);
                var listener = new RemoteTraceListener(port);
                Trace.Listeners.Add(listener);
                Trace.WriteLine("vault unlocked");
                // The listener is removed straight after writing, so later trace output does not
                // reach this view.
                Trace.Listeners.Remove(listener);
                Assert.Contains("vault unlocked", View.Lines);
                // The string given to the constructor is exposed through the static PortName.
                Assert.Equal(port, RemoteTraceListener.PortName);
                RemotingServices.Disconnect(view);
            }
            finally
            {
                // Unregistering in finally frees the IPC port even if an assertion fails.
                ChannelServices.UnregisterChannel(channel);
            }
        }
    }
}

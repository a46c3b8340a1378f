/*
 * Example host for the GarteTra wizard: a WizardHostBase with two pages. The first asks for a
 * file with a FilePathTextBox under a GraphicLabel; the second rates a pass phrase as it is
 * typed with a PasswordStrengthIndicator.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MeltaZo.GarteTra;
using MeltaZo.GarteTra.Controls;

namespace GarteTraExample
{
    class FilePage : WizardPageBase
    {
        public FilePage() : base("Choose a file")
        {
            Description = "Type the path of the file to protect.";
            // The label spans x 8 to 68 and the text box starts at 72, leaving a 4-pixel gap; the
            // 400-pixel box ends at x 472.
            var label = new GraphicLabel { Text = "File:", Location = new Point(8, 60), Size = new Size(60, 20), BackColor = Color.LightSteelBlue };
            var path = new FilePathTextBox { Location = new Point(72, 58), Size = new Size(400, 20), AbbreviationMode = FilePathTextBoxAbbreviationMode.Path };
            Controls.Add(label);
            Controls.Add(path);
        }
    }

    class PassPhrasePage : WizardPageBase
    {
        public PassPhrasePage() : base("Choose a pass phrase")
        {
            Description = "Type a pass phrase; the indicator rates it as you type.";
            // UseSystemPasswordChar shows every typed character as the system's password
            // character.
            var passPhrase = new MaskedTextBox { Name = "passPhrase", UseSystemPasswordChar = true, Location = new Point(8, 60), Size = new Size(240, 20) };
            var indicator = new PasswordStrengthIndicator { Name = "indicator", Location = new Point(256, 58), Size = new Size(120, 24) };
            // On every text change, clearing to empty included, a new Password is built from the
            // whole current text and its Strength is shown. The lambda captures both local
            // controls, so the page needs no fields for them.
            passPhrase.TextChanged += (sender, e) => indicator.PasswordStrength = new Password(passPhrase.Text).Strength;
            Controls.Add(passPhrase);
            Controls.Add(indicator);
        }
    }

    class ExampleWizard : WizardHostBase
    {
        public ExampleWizard()
        {
            DefaultTitle = "GarteTra example";
            NextButtonText = "Next >";
            PreviousButtonText = "< Back";
            CancelButtonText = "Cancel";
            CloseButtonText = "Close";
            FinishButtonText = "Finish";
            // The pages are added in the constructor, FilePage first.
            AddPage(new FilePage());
            AddPage(new PassPhrasePage());
        }
    }

    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on its UI thread for things such as the
        /// clipboard, drag and drop and common dialogs.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // This must run before any control is created to take effect. Run then blocks until
            // the wizard closes.
            Application.EnableVisualStyles();
            Application.Run(new ExampleWizard());
        }
    }
}

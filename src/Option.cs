/*
 * Builds a small dialog over a settings object: the text box and check box start from its values,
 * and only the OK button's click writes them back into that same object and saves it through
 * ConfigurationManager. Cancel, Escape or closing the window leave both the object and the saved
 * file as they were.
 */
using System.Windows.Forms;

namespace SaverXBMC
{
    /// <summary>
    /// Options dialog of the add-in
    /// </summary>
    public class Option : Form
    {
        public Option(ConfigurationAddIn configurationAddIn)
        {
            var actorPath = new TextBox { Text = configurationAddIn.ActorPathImagesByName, Left = 10, Top = 30, Width = 360 };
            var extraFanArt = new CheckBox { Text = "Extra fan art", Checked = configurationAddIn.UseExtraFanArt, Left = 10, Top = 60, Width = 360 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 210, Top = 95 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 295, Top = 95 };

            // This runs on the click itself, before the button's DialogResult closes the form.
            ok.Click += (sender, e) =>
            {
                configurationAddIn.ActorPathImagesByName = actorPath.Text;
                configurationAddIn.UseExtraFanArt = extraFanArt.Checked;
                ConfigurationManager.Serialize(configurationAddIn);
            };

            Text = "XBMC Saver";
            ClientSize = new System.Drawing.Size(380, 130);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { new Label { Text = "Actor pictures folder", Left = 10, Top = 10, Width = 360 }, actorPath, extraFanArt, ok, cancel });
        }
    }
}

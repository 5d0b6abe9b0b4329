using System.Drawing;
using System.Windows.Forms;

namespace IsotropicLightingModels
{
    /// <summary>
    /// The form the program runs in when windowed; it shows a notice while the content loads.
    /// </summary>
    class Window : Form
    {
        readonly Label notice = new Label
        {
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.MiddleCenter,
            Text = "Compiling the shader... The window may not respond until it is done; please be patient.",
        };

        public Window()
        {
            Text = "Isotropic Lighting Models";
            ClientSize = new Size(800, 600);
            Controls.Add(notice);
        }

        /// <summary>
        /// Takes the notice away once the content is loaded.
        /// </summary>
        public void RemoveNotice()
        {
            Controls.Remove(notice);
            notice.Dispose();
        }
    }
}

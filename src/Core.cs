/*
 * Asks by message box whether to run fullscreen or windowed, then runs the engine with matching
 * settings; Cancel exits without running. Initialization sets the content folder and radian
 * angles, and in windowed mode it pumps window messages before base initialization and removes the
 * window's notice after it.
 */
using System;
using ComponentFramework;
using System.Windows.Forms;

namespace IsotropicLightingModels
{
    class Core : ComponentFramework.Core
    {
        /// <summary>
        /// Assigned only on the windowed path, so Initialize touches it only when not fullscreen.
        /// </summary>
        static Window window;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            DialogResult result = MessageBox.Show("Run in fullscreen mode?\n\nNote: Compiling the shader takes a long time and the application will " +
                "appear to freeze; please be patient.", "Choose Display Mode", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            if (result == DialogResult.Yes) // full-screen
                new Core().Run(new EngineSettings { Fullscreen = true });
            else if (result == DialogResult.No) // windowed
                new Core().Run(new EngineSettings { WindowedForm = window = new Window() });
        }

        protected override void Initialize()
        {
            Engine.SetSearchDirectory("Content");
            Engine.SetAngleSystem(MTV3D65.CONST_TV_ANGLE.TV_ANGLE_RADIAN);

            if (!Settings.Fullscreen)
                Application.DoEvents();

            base.Initialize();
            
            if(!Settings.Fullscreen)
                window.RemoveNotice();
        }
    }
}

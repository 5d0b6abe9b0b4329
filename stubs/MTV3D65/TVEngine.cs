// A plain stand-in for TrueVision3D 6.5, which no registry serves and which needs Windows
// and Direct3D. It draws no 3D: each frame is a black picture of the window's size that
// shows the 2D text and boxes drawn on it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MTV3D65
{
    public class TVEngine
    {
        /// <summary>
        /// The engine the other objects work with, as the one engine of the program.
        /// </summary>
        internal static TVEngine Current;

        internal Form Form;
        internal bool Fullscreen;
        internal string SearchDirectory;
        internal CONST_TV_ANGLE AngleSystem;
        internal readonly TVCamera Camera = new TVCamera();

        internal Bitmap Frame;
        internal Graphics Graphics;
        internal int Frames;
        internal readonly List<string> Texts = new List<string>();
        internal readonly Dictionary<int, RectangleF> Boxes = new Dictionary<int, RectangleF>();

        public void Init3DWindowed(IntPtr handle)
        {
            Form = (Form)Control.FromHandle(handle);
            Current = this;
        }

        public void Init3DFullscreen(int width, int height, IntPtr handle)
        {
            Init3DWindowed(handle);
            Fullscreen = true;
        }

        public void SetSearchDirectory(string directory)
        {
            SearchDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, directory);
        }

        public void SetAngleSystem(CONST_TV_ANGLE angleSystem)
        {
            AngleSystem = angleSystem;
        }

        public void Clear()
        {
            if (Frame == null || Frame.Size != Form.ClientSize)
            {
                Frame = new Bitmap(Math.Max(1, Form.ClientSize.Width), Math.Max(1, Form.ClientSize.Height));
                Graphics = Graphics.FromImage(Frame);
            }
            Graphics.Clear(Color.Black);
            Texts.Clear();
            Boxes.Clear();
        }

        public void RenderToScreen()
        {
            using (Graphics screen = Form.CreateGraphics())
                screen.DrawImageUnscaled(Frame, 0, 0);
            Frames++;
        }

        /// <summary>
        /// The path of a file in the search directory, or null when there is none.
        /// </summary>
        internal static string Find(string file)
        {
            string path = Path.Combine(Current.SearchDirectory, file);
            return File.Exists(path) ? path : null;
        }
    }
}

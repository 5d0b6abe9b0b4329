// A plain stand-in for TrueVision3D 6.5, which no registry serves and which needs Windows
// and Direct3D. Keyboard and mouse input come from the engine's window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MTV3D65
{
    public class TVInputEngine
    {
        readonly List<TV_KEYDATA> keys = new List<TV_KEYDATA>();
        readonly HashSet<Keys> held = new HashSet<Keys>();
        Point mouse;
        int dx, dy, wheel;
        MouseButtons buttons;

        public TVInputEngine()
        {
            Form form = TVEngine.Current.Form;
            form.KeyDown += (sender, e) =>
            {
                if (held.Add(e.KeyCode))
                    keys.Add(new TV_KEYDATA { Key = (int)e.KeyCode, Pressed = 1 });
            };
            form.KeyUp += (sender, e) =>
            {
                held.Remove(e.KeyCode);
                keys.Add(new TV_KEYDATA { Key = (int)e.KeyCode, Released = 1 });
            };
            form.MouseMove += (sender, e) =>
            {
                dx += e.X - mouse.X;
                dy += e.Y - mouse.Y;
                mouse = e.Location;
            };
            form.MouseDown += (sender, e) => buttons |= e.Button;
            form.MouseUp += (sender, e) => buttons &= ~e.Button;
            form.MouseWheel += (sender, e) => wheel += e.Delta;
        }

        /// <summary>
        /// The keys pressed and released since the last call, in order.
        /// </summary>
        public void GetKeyBuffer(TV_KEYDATA[] buffer, ref int count)
        {
            count = Math.Min(buffer.Length, keys.Count);
            keys.CopyTo(0, buffer, 0, count);
            keys.Clear();
        }

        /// <summary>
        /// The mouse's movement and the wheel's turn since the last call, and the buttons held.
        /// </summary>
        public void GetMouseState(ref int dx, ref int dy, ref bool button1, ref bool button2, ref bool button3, ref bool button4, ref int wheel)
        {
            dx = this.dx;
            dy = this.dy;
            wheel = this.wheel;
            this.dx = this.dy = this.wheel = 0;
            button1 = (buttons & MouseButtons.Left) != 0;
            button2 = (buttons & MouseButtons.Right) != 0;
            button3 = (buttons & MouseButtons.Middle) != 0;
            button4 = (buttons & MouseButtons.XButton1) != 0;
        }
    }
}

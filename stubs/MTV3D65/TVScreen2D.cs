// A plain stand-in for TrueVision3D 6.5, which no registry serves and which needs Windows
// and Direct3D. 2D text and boxes are drawn on the engine's frame and kept for the frame.
using System;
using System.Drawing;

namespace MTV3D65
{
    public class TVScreen2DImmediate
    {
        public void Action_Begin2D()
        {
        }

        public void Action_End2D()
        {
        }

        public void Draw_FilledBox(float x1, float y1, float x2, float y2, int color)
        {
            TVEngine engine = TVEngine.Current;
            RectangleF box = RectangleF.FromLTRB(x1, y1, x2, y2);
            using (Brush brush = new SolidBrush(Color.FromArgb(color)))
                engine.Graphics.FillRectangle(brush, box);
            engine.Boxes[color] = box;
        }

        /// <summary>
        /// Projects a point through camera 0 onto the window; false for a point behind the camera.
        /// The last argument is not used here.
        /// </summary>
        public bool Math_3DPointTo2D(TV_3DVECTOR point, ref float x, ref float y, bool clip)
        {
            TVCamera camera = TVEngine.Current.Camera;
            Size size = TVEngine.Current.Form.ClientSize;
            TV_3DVECTOR forward = TVMathLibrary.Normalized(TVMathLibrary.Subtract(camera.LookAt, camera.Position));
            TV_3DVECTOR right = TVMathLibrary.Normalized(TVMathLibrary.Cross(new TV_3DVECTOR(0, 1, 0), forward));
            TV_3DVECTOR up = TVMathLibrary.Cross(forward, right);
            TV_3DVECTOR offset = TVMathLibrary.Subtract(point, camera.Position);

            float depth = TVMathLibrary.Dot(offset, forward);
            if (depth < camera.NearPlane)
                return false;
            float scale = (float)(1 / Math.Tan(camera.FieldOfView * Math.PI / 360)) / depth;
            x = size.Width / 2f + TVMathLibrary.Dot(offset, right) * scale * size.Height / 2f;
            y = size.Height / 2f * (1 - TVMathLibrary.Dot(offset, up) * scale);
            return true;
        }
    }

    public class TVScreen2DText
    {
        static readonly Font font = new Font(FontFamily.GenericSansSerif, 9);

        public void Action_BeginText()
        {
        }

        public void Action_EndText()
        {
        }

        public void TextureFont_DrawText(string text, float x, float y, int color)
        {
            TVEngine engine = TVEngine.Current;
            using (Brush brush = new SolidBrush(Color.FromArgb(color)))
                engine.Graphics.DrawString(text, font, brush, x, y);
            engine.Texts.Add(text);
        }
    }
}

// A plain stand-in for TrueVision3D 6.5, which no registry serves and which needs Windows
// and Direct3D. The lights are kept, with whether each is on; nothing is lit.
using System.Collections.Generic;

namespace MTV3D65
{
    public class TVLightEngine
    {
        internal readonly List<TV_LIGHT> Lights = new List<TV_LIGHT>();
        internal readonly List<bool> Enabled = new List<bool>();

        public int CreateLight(ref TV_LIGHT light)
        {
            Lights.Add(light);
            Enabled.Add(false);
            return Lights.Count - 1;
        }

        public void EnableLight(int light, bool enable)
        {
            Enabled[light] = enable;
        }

        public void SetLight(int light, ref TV_LIGHT settings)
        {
            Lights[light] = settings;
        }
    }
}

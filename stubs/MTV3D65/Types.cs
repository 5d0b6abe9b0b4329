// A plain stand-in for TrueVision3D 6.5, which no registry serves and which needs Windows
// and Direct3D: the structures and constants the program uses.
using System.Windows.Forms;

namespace MTV3D65
{
    public struct TV_2DVECTOR
    {
        public float x, y;
    }

    public struct TV_3DVECTOR
    {
        public float x, y, z;

        public TV_3DVECTOR(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct TV_COLOR
    {
        public float r, g, b, a;

        public TV_COLOR(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct TV_LIGHT
    {
        public CONST_TV_LIGHTTYPE type;
        public TV_COLOR diffuse;
        public TV_3DVECTOR position;
        public TV_3DVECTOR direction;
        public float range;
        public bool bManaged;
    }

    public struct TV_KEYDATA
    {
        public int Key;
        public int Pressed;
        public int Released;
    }

    public enum CONST_TV_ANGLE
    {
        TV_ANGLE_RADIAN,
    }

    public enum CONST_TV_LIGHTTYPE
    {
        TV_LIGHT_DIRECTIONAL,
        TV_LIGHT_POINT,
    }

    public enum CONST_TV_FOG
    {
        TV_FOG_PIXEL,
    }

    public enum CONST_TV_FOGTYPE
    {
        TV_FOG_EXP,
    }

    public enum CONST_TV_TEXTUREFILTER
    {
        TV_FILTER_ANISOTROPIC,
    }

    public enum CONST_TV_LIGHTINGMODE
    {
        TV_LIGHTING_MANAGED,
    }

    /// <summary>
    /// Texture layers, as the effect file's texture registers.
    /// </summary>
    public enum CONST_TV_LAYER
    {
        TV_LAYER_BASETEXTURE = 0,
        TV_LAYER_NORMALMAP = 1,
        TV_LAYER_HEIGHTMAP = 2,
        TV_LAYER_EMISSIVE = 3,
    }

    /// <summary>
    /// Keys, with the values of System.Windows.Forms.Keys.
    /// </summary>
    public enum CONST_TV_KEY
    {
        /// <summary>
        /// The engine's own key constants are DirectInput scan codes, but here they take Windows
        /// Forms values because the stub's input engine stores e.KeyCode as the key number, so the
        /// two compare directly.
        /// </summary>
        TV_KEY_ESCAPE = Keys.Escape,
        TV_KEY_1 = Keys.D1,
        TV_KEY_2 = Keys.D2,
        TV_KEY_3 = Keys.D3,
        TV_KEY_4 = Keys.D4,
        TV_KEY_5 = Keys.D5,
        TV_KEY_6 = Keys.D6,
        TV_KEY_7 = Keys.D7,
        TV_KEY_8 = Keys.D8,
        TV_KEY_9 = Keys.D9,
        TV_KEY_F1 = Keys.F1,
        TV_KEY_F2 = Keys.F2,
        TV_KEY_F3 = Keys.F3,
        TV_KEY_F4 = Keys.F4,
        TV_KEY_Q = Keys.Q,
        TV_KEY_W = Keys.W,
        TV_KEY_E = Keys.E,
        TV_KEY_R = Keys.R,
        TV_KEY_T = Keys.T,
        TV_KEY_A = Keys.A,
        TV_KEY_S = Keys.S,
        TV_KEY_D = Keys.D,
        TV_KEY_F = Keys.F,
        TV_KEY_Z = Keys.Z,
        TV_KEY_X = Keys.X,
        TV_KEY_C = Keys.C,
    }
}

// A plain stand-in for TrueVision3D 6.5, which no registry serves and which needs Windows
// and Direct3D. Fog, materials and textures are kept as handed; textures are found, not read.
using System.Collections.Generic;
using System.Drawing;

namespace MTV3D65
{
    public class TVAtmosphere
    {
        internal bool FogEnabled;
        /// <summary>
        /// Fixed at 1 in this stub, whatever the hardware; the engine itself reads this limit from
        /// the graphics device.
        /// </summary>
        internal TV_COLOR FogColor;
        internal float FogStart, FogEnd, FogDensity;
        internal CONST_TV_FOG FogAlgorithm;
        internal CONST_TV_FOGTYPE FogType;

        public void Fog_Enable(bool enable)
        {
            FogEnabled = enable;
        }

        public void Fog_SetColor(float r, float g, float b)
        {
            FogColor = new TV_COLOR(r, g, b, 1);
        }

        public void Fog_SetParameters(float start, float end, float density)
        {
            FogStart = start;
            FogEnd = end;
            FogDensity = density;
        }

        public void Fog_SetType(CONST_TV_FOG algorithm, CONST_TV_FOGTYPE type)
        {
            FogAlgorithm = algorithm;
            FogType = type;
        }
    }

    public class TVMaterialFactory
    {
        internal class Material
        {
            public TV_COLOR Diffuse, Ambient, Specular, Emissive;
            public float Opacity, Power;
        }

        internal readonly List<Material> Materials = new List<Material>();

        public int CreateMaterial()
        {
            Materials.Add(new Material());
            return Materials.Count - 1;
        }

        public void SetDiffuse(int material, float r, float g, float b, float a)
        {
            Materials[material].Diffuse = new TV_COLOR(r, g, b, a);
        }

        public void SetAmbient(int material, float r, float g, float b, float a)
        {
            Materials[material].Ambient = new TV_COLOR(r, g, b, a);
        }

        public void SetSpecular(int material, float r, float g, float b, float a)
        {
            Materials[material].Specular = new TV_COLOR(r, g, b, a);
        }

        public void SetEmissive(int material, float r, float g, float b, float a)
        {
            Materials[material].Emissive = new TV_COLOR(r, g, b, a);
        }

        public void SetOpacity(int material, float opacity)
        {
            Materials[material].Opacity = opacity;
        }

        public void SetPower(int material, float power)
        {
            Materials[material].Power = power;
        }
    }

    public class TVTextureFactory
    {
        /// <summary>
        /// The files of the loaded textures, by texture id.
        /// </summary>
        internal readonly List<string> Files = new List<string>();

        public int LoadTexture(string file)
        {
            string path = TVEngine.Find(file);
            if (path == null)
                return -1;
            Files.Add(path);
            return Files.Count - 1;
        }
    }

    public class TVDeviceInfo
    {
        /// <summary>
        /// There is no device here: no anisotropic filtering beyond 1.
        /// </summary>
        public int GetMaxAnisotropy()
        {
            return 1;
        }
    }

    public class TVGlobals
    {
        public int RGBA(float r, float g, float b, float a)
        {
            return Color.FromArgb((int)(a * 255), (int)(r * 255), (int)(g * 255), (int)(b * 255)).ToArgb();
        }
    }
}

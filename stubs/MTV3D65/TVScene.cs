// A plain stand-in for TrueVision3D 6.5, which no registry serves and which needs Windows
// and Direct3D. The scene and its meshes and shaders keep what they are handed; nothing is drawn.
using System.Collections.Generic;

namespace MTV3D65
{
    public class TVScene
    {
        internal readonly List<TVMesh> Meshes = new List<TVMesh>();
        internal readonly List<TVShader> Shaders = new List<TVShader>();
        internal CONST_TV_TEXTUREFILTER TextureFilter;
        internal int MaxAnisotropy;

        public TVMesh CreateMeshBuilder()
        {
            TVMesh mesh = new TVMesh();
            Meshes.Add(mesh);
            return mesh;
        }

        public TVShader CreateShader()
        {
            TVShader shader = new TVShader();
            Shaders.Add(shader);
            return shader;
        }

        public void SetTextureFilter(CONST_TV_TEXTUREFILTER filter)
        {
            TextureFilter = filter;
        }

        public void SetMaxAnisotropy(int maxAnisotropy)
        {
            MaxAnisotropy = maxAnisotropy;
        }

        /// <summary>
        /// Empty in this stub, so nothing is drawn; in TrueVision3D this renders the scene's
        /// meshes.
        /// </summary>
        public void RenderAll(bool forceAll)
        {
        }
    }

    public class TVMesh
    {
        internal TV_3DVECTOR Position;
        internal TV_3DVECTOR Scale = new TV_3DVECTOR(1, 1, 1);
        internal float RotationY;
        internal int Material;
        internal int MeshFormat;
        internal CONST_TV_LIGHTINGMODE LightingMode;
        internal readonly Dictionary<int, int> Textures = new Dictionary<int, int>();

        public void AddFloorGrid(int texture, float x1, float z1, float x2, float z2, int tilesX, int tilesZ, float altitude, float tileU, float tileV)
        {
        }

        /// <summary>
        /// Builds no geometry in this stub, unlike the library, which fills the mesh with a sphere.
        /// </summary>
        public void CreateSphere(float radius, int slices, int stacks)
        {
        }

        public void ComputeNormals()
        {
        }

        public void SetLightingMode(CONST_TV_LIGHTINGMODE mode)
        {
            LightingMode = mode;
        }

        public void SetMeshFormat(int format)
        {
            MeshFormat = format;
        }

        public void SetMaterial(int material)
        {
            Material = material;
        }

        public void SetPosition(float x, float y, float z)
        {
            Position = new TV_3DVECTOR(x, y, z);
        }

        public void SetScale(float x, float y, float z)
        {
            Scale = new TV_3DVECTOR(x, y, z);
        }

        public void RotateY(float angle, bool relative)
        {
            RotationY = relative ? RotationY + angle : angle;
        }

        public void SetTextureEx(int layer, int texture)
        {
            Textures[layer] = texture;
        }
    }

    public class TVShader
    {
        internal readonly Dictionary<string, string> Defines = new Dictionary<string, string>();
        internal string File;
        internal string Technique;
        internal bool Global;

        public void AddDefine(string name, string value)
        {
            Defines[name] = value;
        }

        /// <summary>
        /// Only locates the file and reports whether it was found; the library compiles the effect,
        /// and a compile error also gives false.
        /// </summary>
        public bool CreateFromEffectFile(string file)
        {
            File = TVEngine.Find(file);
            return File != null;
        }

        public void SetAsGlobal(bool global)
        {
            Global = global;
        }

        public void SetTechnique(string technique)
        {
            Technique = technique;
        }
    }
}

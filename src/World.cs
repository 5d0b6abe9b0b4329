/*
 * Builds the scene: black exponential fog, one shared material, a textured floor grid and a sphere
 * above it. Option changes are wired to the material's specular power, its emissive color, and a
 * switch between content textures and blank ones. Both meshes use the same material id, so every
 * material change affects both. Update spins the floor and pulses the sphere's scale while dynamic
 * objects are on, and Draw renders the whole scene.
 */
using System;
using System.Collections.Generic;
using MTV3D65;
using ComponentFramework;

namespace IsotropicLightingModels
{
    /// <summary>
    /// Represents the shader application to this component.
    /// </summary>
    [AutoLoad]
    class World : Component
    {
        /// <summary>
        /// Gets the main object.
        /// </summary>
        TVMesh MainMesh;

        /// <summary>
        /// Gets the playing field surface.
        /// </summary>
        TVMesh Floor;
        /// <summary>
        /// Set in Initialize and read later by the option handlers, so the handlers depend on
        /// Initialize running first.
        /// </summary>
        int materialId;
        const float Diffuse = 0.95f;
        const float Specular = 1.0f;
        const float Opacity = 1.0f;

        /// <summary>
        /// Gets a dictionary of the identifiers for all textures used in the shader
        /// (except impostor textures). The first key is the texture layer; the second
        /// key is a boolean value that indicates whether an actual content texture is
        /// being used (true) or a blank substitute (false).
        /// </summary>
        Dictionary<CONST_TV_LAYER, Dictionary<bool, int>> Textures;

        /// <summary>
        /// Used for dynamic animation.
        /// </summary>
        TimeSpan accumulatedTime = TimeSpan.Zero;

        public World(ICore core)
            : base(core)
        {
        }

        public override void Initialize()
        {
            this.Atmosphere.Fog_Enable(true);
            this.Atmosphere.Fog_SetColor(0.0f, 0.0f, 0.0f);
            // With exponential fog, the density 0.005 is the value that matters, and the black fog
            // color fades distant geometry to black.
            this.Atmosphere.Fog_SetParameters(0.0f, 0.0f, 0.005f);
            this.Atmosphere.Fog_SetType(CONST_TV_FOG.TV_FOG_PIXEL, CONST_TV_FOGTYPE.TV_FOG_EXP);

            // Set up material for the use with our lighting
            materialId = MaterialFactory.CreateMaterial();
            MaterialFactory.SetDiffuse(materialId, Diffuse, Diffuse, Diffuse, 1.0f);
            // Ambient is the remainder of diffuse: 1 - 0.95 = 0.05 for each channel.
            MaterialFactory.SetAmbient(materialId, 1.0f - Diffuse, 1.0f - Diffuse, 1.0f - Diffuse, 1.0f);
            MaterialFactory.SetSpecular(materialId, Specular, Specular, Specular, 1.0f);
            MaterialFactory.SetOpacity(materialId, Opacity);

            Scene.SetTextureFilter(CONST_TV_TEXTUREFILTER.TV_FILTER_ANISOTROPIC);
            // Sets anisotropic filtering to the highest level the device reports.
            Scene.SetMaxAnisotropy(DeviceInfo.GetMaxAnisotropy());

            // Load shader-related textures.
            int diffuseTexture = TextureFactory.LoadTexture("Diffuse.dds");
            int heightTexture = TextureFactory.LoadTexture("Height.dds");
            int normalTexture = TextureFactory.LoadTexture("NormalSpec.dds");
            int flatTexture = TextureFactory.LoadTexture("Flat.dds");
            int whiteTexture = TextureFactory.LoadTexture("White.dds");
            int emissiveTexture = TextureFactory.LoadTexture("Emissive.dds");

            // Keying the inner dictionary by bool lets the UseTextures handler look up its new
            // value directly: true picks the content texture and false the blank one. Flat.dds
            // stands in for both the normal map and the height map, and White.dds for both the
            // base and emissive layers.
            this.Textures = new Dictionary<CONST_TV_LAYER, Dictionary<bool, int>>
            {
                { CONST_TV_LAYER.TV_LAYER_BASETEXTURE, new Dictionary<bool, int> { { true, diffuseTexture }, { false, whiteTexture } } },
                { CONST_TV_LAYER.TV_LAYER_NORMALMAP, new Dictionary<bool, int> { { true, normalTexture }, { false, flatTexture } } },
                { CONST_TV_LAYER.TV_LAYER_HEIGHTMAP, new Dictionary<bool, int> { { true, heightTexture }, { false, flatTexture } } },
                { CONST_TV_LAYER.TV_LAYER_EMISSIVE, new Dictionary<bool, int> { { true, emissiveTexture }, { false, whiteTexture } } },
            };

            // Build the playing surface
            Floor = Scene.CreateMeshBuilder();
            Floor.AddFloorGrid(0, -100.0f, -100.0f, 100.0f, 100.0f, 32, 32, 0, 2, 2);
            // Normals are computed because both meshes use managed lighting, which lights them by
            // the engine lights created elsewhere.
            Floor.ComputeNormals();
            Floor.SetLightingMode(CONST_TV_LIGHTINGMODE.TV_LIGHTING_MANAGED);
            Floor.SetMeshFormat(17);
            Floor.SetMaterial(materialId);

            // Build the object
            MainMesh = Scene.CreateMeshBuilder();
            // Radius 25 at height 50 puts the bottom of the sphere at y = 25, above the floor
            // grid.
            MainMesh.CreateSphere(25.0f, 64, 64);
            MainMesh.SetPosition(0.0f, 50.0f, 0.0f);
            MainMesh.SetLightingMode(CONST_TV_LIGHTINGMODE.TV_LIGHTING_MANAGED);
            MainMesh.SetMeshFormat(17);
            MainMesh.SetMaterial(materialId);

            Options.SpecularPower.Changed += (_, newValue) => MaterialFactory.SetPower(materialId, newValue);
            Options.UseTextures.Changed += (_, newValue) =>
            {
                foreach (CONST_TV_LAYER layer in Textures.Keys)
                {
                    // Each layer gets the same texture on both meshes, so the floor and the sphere
                    // always switch together.
                    Floor.SetTextureEx((int)layer, Textures[layer][newValue]);
                    MainMesh.SetTextureEx((int)layer, Textures[layer][newValue]);
                }
            };
            Options.UseEmissive.Changed += (_, newValue) =>
            {
                // Emissive is either full white (1, 1, 1) or black, with no value in between.
                int e = Options.UseEmissive ? 1 : 0;
                MaterialFactory.SetEmissive(materialId, e, e, e, 1.0f);
            };
        }

        [ServiceDependency]
        IOptionsService Options { get; set; }

        public override void Update(TimeSpan elapsedTime)
        {
            if (Options.DynamicObjects)
            {
                // Time only adds up while dynamic objects are on, so the pulsing resumes from
                // where it paused.
                accumulatedTime += elapsedTime;
                // Passes -0.25 times the elapsed seconds each frame, so the floor turns at a
                // steady rate no matter the frame rate.
                Floor.RotateY((float)-elapsedTime.TotalSeconds / 4f, true);
                var sine = (float)Math.Sin(accumulatedTime.TotalSeconds);
                var cosine = (float)Math.Cos(accumulatedTime.TotalSeconds);
                // The X and Z scales follow the sine and Y follows the cosine, each staying
                // between 0.5 and 1.5. At t = 0 the scale is (1, 1.5, 1), and when X and Z peak at
                // 1.5, Y is back to 1.
                MainMesh.SetScale(sine / 2 + 1.0f, cosine / 2 + 1.0f, sine / 2 + 1.0f);
            }
        }

        public override void Draw()
        {
            // Renders every mesh in the scene, which draws both the floor and the sphere.
            Scene.RenderAll(false);
        }
    }
}

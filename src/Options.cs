/*
 * Holds the demo's rendering options, turns key presses into changes to them, and draws a status
 * and help overlay. Each call to Update polls the keyboard service and writes new option values,
 * and PostDraw then reads the same state to render text. Most options are wrapped in Eventful
 * objects so other code can observe them. DynamicLights, DynamicObjects and ShowConsole are plain
 * properties. Other components see the options through IOptionsService, which offers only getters.
 */
using System;
using System.Drawing;
using ComponentFramework;
using MTV3D65;

namespace IsotropicLightingModels
{
    /// <summary>
    /// Keeps track of the application options.
    /// </summary>
    [AutoLoad]
    class Options : Component, IOptionsService
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="core">The core from which the component gets its services.</param>
        public Options(ICore core)
            : base(core)
        {
            // Assigning plain values such as 32 or ReflectionModel.Phong to Eventful properties
            // relies on an implicit conversion to the Eventful type, which the setter then hands
            // to Set on the existing field. CurrentTechnique and UseEmissive get no value here, so
            // they start as whatever a new Eventful holds.
            DynamicLights = true;
            DynamicObjects = true;
            SpecularPower = 32;
            CurrentModel = ReflectionModel.Phong;
            UseTextures = true;
            // Four entries, index 0 to 3, match keys F1 to F4 in Update, and only the first point
            // light starts on. Update indexes up to 3 without a bounds check, so a shorter array
            // assigned later would throw there.
            PointLightEnabled = new bool[]
            {
                true,
                false,
                false,
                false,
            };
        }

        /// <summary>
        /// Show or hide the console.
        /// </summary>
        private bool ShowConsole
        {
            // Flipped by Escape in Update and read only by PostDraw, to choose between the full
            // help and a one-line hint.
            get;
            set;
        }

        /// <summary>
        /// Use static or dynamic lights.
        /// </summary>
        public bool DynamicLights
        {
            // A plain auto-property, so a change from the A key goes through no Eventful and
            // readers see it only when they next read the value.
            get;
            set;
        }

        /// <summary>
        /// Use static or dynamic objects.
        /// </summary>
        public bool DynamicObjects
        {
            get;
            set;
        }

        /// <summary>
        /// Readonly, so the setter below never swaps this object: code that kept a reference to
        /// SpecularPower keeps the same instance, and assignments reach it through Set.
        /// </summary>
        private readonly Eventful<float> specularPower = new Eventful<float>();

        /// <summary>
        /// The power of the specular highlight.
        /// </summary>
        public Eventful<float> SpecularPower
        {
            get { return specularPower; }
            set { specularPower.Set(value); }
        }
        
        private readonly Eventful<ReflectionModel> currentModel = new Eventful<ReflectionModel>();
        
        /// <summary>
        /// Current lighting model.
        /// </summary>
        public Eventful<ReflectionModel> CurrentModel
        {
            get { return currentModel; }
            set { currentModel.Set(value); }
        }

        private readonly Eventful<Technique> currentTechnique = new Eventful<Technique>();

        /// <summary>
        /// Current technique.
        /// </summary>
        public Eventful<Technique> CurrentTechnique
        {
            get { return currentTechnique; }
            set { currentTechnique.Set(value); }
        }

        private readonly Eventful<bool> useTextures = new Eventful<bool>();

        /// <summary>
        /// Whether to use textures when rendering.
        /// </summary>
        public Eventful<bool> UseTextures
        {
            get { return useTextures; }
            set { useTextures.Set(value); }
        }

        private readonly Eventful<bool> useEmissive = new Eventful<bool>();

        /// <summary>
        /// Whether to use material emissive values.
        /// </summary>
        public Eventful<bool> UseEmissive
        {
            get { return useEmissive; }
            set { useEmissive.Set(value); }
        }

        private readonly Eventful<bool[]> pointLightEnabled = new Eventful<bool[]>();

        /// <summary>
        /// Whether to enable each of the point lights.
        /// </summary>
        public Eventful<bool[]> PointLightEnabled
        {
            get { return pointLightEnabled; }
            set { pointLightEnabled.Set(value); }
        }

        /// <summary>
        /// Keyboard service.
        /// </summary>
        [ServiceDependency]
        private IKeyboardService Keyboard { get; set; }

        /// <summary>
        /// Checks every bound key once per call in a fixed order and acts only on KeyState.Pressed.
        /// The checks are independent ifs, so when two keys of one group are pressed in the same
        /// frame the later one wins: 1 and 9 together leave SpecularPower at 256. Keyboard is used
        /// without a null check, so it must be assigned before the first Update.
        /// </summary>
        public override void Update(TimeSpan elapsedTime)
        {
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_ESCAPE) == KeyState.Pressed)
                ShowConsole = !ShowConsole;
            // Digit key n sets the power to 2 to the power n-1: key 1 gives 1, key 5 gives 16, key
            // 9 gives 256.
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_1) == KeyState.Pressed)
                SpecularPower = 1;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_2) == KeyState.Pressed)
                SpecularPower = 2;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_3) == KeyState.Pressed)
                SpecularPower = 4;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_4) == KeyState.Pressed)
                SpecularPower = 8;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_5) == KeyState.Pressed)
                SpecularPower = 16;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_6) == KeyState.Pressed)
                SpecularPower = 32;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_7) == KeyState.Pressed)
                SpecularPower = 64;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_8) == KeyState.Pressed)
                SpecularPower = 128;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_9) == KeyState.Pressed)
                SpecularPower = 256;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_F1) == KeyState.Pressed)
            {
                // Flipping an element changes the array in place and passes through no setter, so
                // OnChanged is called explicitly afterwards; pressing F1 twice restores the first
                // light's original state.
                PointLightEnabled.Value[0] = !PointLightEnabled.Value[0];
                PointLightEnabled.OnChanged(null);
            }
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_F2) == KeyState.Pressed)
            {
                PointLightEnabled.Value[1] = !PointLightEnabled.Value[1];
                PointLightEnabled.OnChanged(null);
            }
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_F3) == KeyState.Pressed)
            {
                PointLightEnabled.Value[2] = !PointLightEnabled.Value[2];
                PointLightEnabled.OnChanged(null);
            }
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_F4) == KeyState.Pressed)
            {
                PointLightEnabled.Value[3] = !PointLightEnabled.Value[3];
                PointLightEnabled.OnChanged(null);
            }
            // No key selects ReflectionModel.NoShader; only these five models can be reached from
            // the keyboard.
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_Q) == KeyState.Pressed)
                CurrentModel = ReflectionModel.Phong;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_W) == KeyState.Pressed)
                CurrentModel = ReflectionModel.Blinn_Phong;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_E) == KeyState.Pressed)
                CurrentModel = ReflectionModel.Lyon;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_R) == KeyState.Pressed)
                CurrentModel = ReflectionModel.Trowbridge_Reitz;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_T) == KeyState.Pressed)
                CurrentModel = ReflectionModel.Torrance_Sparrow;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_A) == KeyState.Pressed)
                DynamicLights = !DynamicLights;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_S) == KeyState.Pressed)
                DynamicObjects = !DynamicObjects;
            // The ! operator works on the Eventful's value through a conversion to bool, and the
            // result goes back through the setter and Set, unlike the plain A and S toggles above.
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_D) == KeyState.Pressed)
                UseTextures = !UseTextures;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_F) == KeyState.Pressed)
                UseEmissive = !UseEmissive;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_Z) == KeyState.Pressed)
                CurrentTechnique = Technique.FiveLightsBranching;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_X) == KeyState.Pressed)
                CurrentTechnique = Technique.FiveLights;
            if (Keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_C) == KeyState.Pressed)
                CurrentTechnique = Technique.ThreeLights;
        }

        /// <summary>
        /// Computed once as a packed ARGB int, the colour form that TextureFont_DrawText takes.
        /// </summary>
        private static readonly int TextColor = Color.White.ToArgb();

        public override void PostDraw()
        {
            // Y is the vertical position of the next text line: each line advances it by 15, and a
            // second += 15 leaves a blank row between groups. With help shown, its first line
            // lands at 30 + 4 × 15 = 90.
            int Y = 30;
            // All drawing happens between Action_BeginText and Action_EndText, and both branches
            // below stay inside that pair.
            Screen2DText.Action_BeginText();
            Screen2DText.TextureFont_DrawText("Specular power : " + SpecularPower, 8, Y, TextColor);
            Y += 15;
            // Swaps underscores for hyphens in the displayed text, so an enum name such as
            // Trowbridge_Reitz would read Trowbridge-Reitz.
            Screen2DText.TextureFont_DrawText("Current lighting model : " + CurrentModel.ToString().Replace('_', '-'), 8, Y, TextColor);
            Y += 15;
            Screen2DText.TextureFont_DrawText("Current technique : " + CurrentTechnique, 8, Y, TextColor);
            Y += 15;
            Y += 15;
            if (ShowConsole)
            {
                Screen2DText.TextureFont_DrawText("Press Escape to hide help.", 8, Y, TextColor);
                Y += 15;
                Y += 15;
                Screen2DText.TextureFont_DrawText("F1 to F4 : Toggle point light 1-4", 8, Y, TextColor);
                Y += 15;
                Y += 15;
                Screen2DText.TextureFont_DrawText("1 to 9 : Change specular power", 8, Y, TextColor);
                Y += 15;
                Y += 15;
                Screen2DText.TextureFont_DrawText("q : Switch to the Phong reflection model", 8, Y, TextColor);
                Y += 15;
                Screen2DText.TextureFont_DrawText("w : Switch to the Blinn D1 (Phong) specular distribution, a.k.a. Blinn-Phong", 8, Y, TextColor);
                Y += 15;
                Screen2DText.TextureFont_DrawText("e : Switch to the Lyon/Blinn halfway method 1", 8, Y, TextColor);
                Y += 15;
                Screen2DText.TextureFont_DrawText("r : Switch to the Blinn D3 (Trowbridge-Reitz) specular distribution", 8, Y, TextColor);
                Y += 15;
                Screen2DText.TextureFont_DrawText("t : Switch to the Blinn D2 (Torrance-Sparrow) specular distribution", 8, Y, TextColor);
                Y += 15;
                Y += 15;
                Screen2DText.TextureFont_DrawText("a : Toggle dynamic lights", 8, Y, TextColor);
                Y += 15;
                Screen2DText.TextureFont_DrawText("s : Toggle dynamic objects", 8, Y, TextColor);
                Y += 15;
                Screen2DText.TextureFont_DrawText("d : Toggle textures (diffuse + normal + specular + emissive mapping)", 8, Y, TextColor);
                Y += 15;
                Screen2DText.TextureFont_DrawText("f : Toggle material emissive", 8, Y, TextColor);
                Y += 15;
                Y += 15;
                Screen2DText.TextureFont_DrawText("z : Switch to 5 lights (branching)", 8, Y, TextColor);
                Y += 15;
                Screen2DText.TextureFont_DrawText("x : Switch to 5 lights (no branching)", 8, Y, TextColor);
                Y += 15;
                Screen2DText.TextureFont_DrawText("c : Switch to 3 lights", 8, Y, TextColor);
                Y += 15;
                Y += 15;
                Screen2DText.TextureFont_DrawText("Mouse left button + drag : Rotate around origin point", 8, Y, TextColor);
                Y += 15;
                Screen2DText.TextureFont_DrawText("Mouse scrollwheel : Change zoom", 8, Y, TextColor);
                Y += 15;
                Y += 15;
                Screen2DText.TextureFont_DrawText("ALT+F4 : Quit application", 8, Y, TextColor);
            }
            else
            {
                Screen2DText.TextureFont_DrawText("Press Escape for help on controls.", 8, Y, TextColor);
            }
            Screen2DText.Action_EndText();
        }
    }

    /// <summary>
    /// Read-only view of Options for other components: it has no setters and leaves out ShowConsole
    /// and the key handling.
    /// </summary>
    interface IOptionsService : IService
    {
        /// <summary>
        /// Use static or dynamic lights.
        /// </summary>
        bool DynamicLights { get; }

        /// <summary>
        /// Use static or dynamic objects.
        /// </summary>
        bool DynamicObjects { get; }

        /// <summary>
        /// The power of the specular highlight.
        /// </summary>
        Eventful<float> SpecularPower { get; }

        /// <summary>
        /// Current lighting model.
        /// </summary>
        Eventful<ReflectionModel> CurrentModel { get; }

        /// <summary>
        /// Current technique.
        /// </summary>
        Eventful<Technique> CurrentTechnique { get; }

        /// <summary>
        /// Whether to use textures when rendering.
        /// </summary>
        Eventful<bool> UseTextures { get; }

        /// <summary>
        /// Whether to use material emissive values.
        /// </summary>
        Eventful<bool> UseEmissive { get; }

        /// <summary>
        /// Whether to enable each of the point lights.
        /// </summary>
        Eventful<bool[]> PointLightEnabled { get; }
    }

    /// <summary>
    /// Update maps Q, W, E, R and T to the last five members, and PostDraw shows the name with
    /// underscores turned into hyphens.
    /// </summary>
    public enum ReflectionModel
    {
        NoShader,
        Phong,
        Blinn_Phong,
        Lyon,
        Trowbridge_Reitz,
        Torrance_Sparrow,
    }

    /// <summary>
    /// Chosen with Z, X and C in Update.
    /// </summary>
    public enum Technique
    {
        FiveLightsBranching,
        FiveLights,
        ThreeLights,
    }

    interface IKeyboardService : IService
    {
        /// <summary>
        /// Options calls this once per bound key on each Update and acts only when it returns
        /// Pressed.
        /// </summary>
        KeyState GetKeyState(CONST_TV_KEY key);
    }

    /// <summary>
    /// Update reacts only to Pressed; Up, Released and Down change nothing in Options.
    /// </summary>
    public enum KeyState
    {
        Up,
        Pressed,
        Released,
        Down,
    }
}

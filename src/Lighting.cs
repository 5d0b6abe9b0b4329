/*
 * Creates one directional light and four point lights in the engine, and compiles one shader per
 * reflection model from a single effect file. It then hooks option changes so that the chosen
 * model's shader becomes global, the selected technique is applied to every shader, and point
 * lights are switched on or off. Update moves the point lights in an orbit while dynamic lights
 * are on. PostDraw marks each enabled point light on screen with a small colored square.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MTV3D65;
using ComponentFramework;

namespace IsotropicLightingModels
{
    [AutoLoad]
    class Lighting : Component
    {
        [ServiceDependency]
        IOptionsService Options { get; set; }

        /// <summary>
        /// Index is the engine handle returned by CreateLight. Settings is kept here so Update can
        /// change the position and send it back with SetLight.
        /// </summary>
        struct Light
        {
            public int Index;
            public bool Enabled;
            public TV_LIGHT Settings;
        }

        Light DirectionalLight;
        readonly Light[] PointLights = new Light[4];

        TimeSpan accumulatedTime = TimeSpan.Zero;

        readonly Dictionary<ReflectionModel, TVShader> ReflectionShaders =
            new Dictionary<ReflectionModel, TVShader>();

        public Lighting(ICore core)
            : base(core)
        {
        }

        public override void Initialize()
        {
            DirectionalLight = new Light
            {
                Enabled = true,
                Settings = new TV_LIGHT
                {
                    direction = new TV_3DVECTOR(0.7f, -0.3f, 0.4f),
                    diffuse = new TV_COLOR(1, 1, 1, 1),
                    range = 1000,
                    bManaged = true,
                    type = CONST_TV_LIGHTTYPE.TV_LIGHT_DIRECTIONAL,
                }
            };

            // Normalizes the direction in place. For example, (0.7, -0.3, 0.4) has length about
            // 0.86 before this call and length 1 after it.
            MathLibrary.TVVec3Normalize(ref DirectionalLight.Settings.direction, DirectionalLight.Settings.direction);

            DirectionalLight.Index = LightEngine.CreateLight(ref DirectionalLight.Settings);
            LightEngine.EnableLight(DirectionalLight.Index, true);

            // set our point lights
            for (int i = 0; i < PointLights.Length; ++i)
            {
                // Lights 0, 1 and 2 get pure red, green and blue with alpha 1, and the last light
                // gets (1, 0, 1, 0). None of the point lights is enabled in this loop; the
                // PointLightEnabled handler does that.
                PointLights[i] = new Light
                {
                    Enabled = true,
                    Settings = new TV_LIGHT
                    {
                        bManaged = true,
                        range = 1000,
                        type = CONST_TV_LIGHTTYPE.TV_LIGHT_POINT
                    }
                };

                // set up color for each point light (the 4th is for controlling dynamic lights)
                if (i == PointLights.Length - 1)
                    PointLights[i].Settings.diffuse = new TV_COLOR(1.0f, 0, 1.0f, 0);
                else
                    PointLights[i].Settings.diffuse = new TV_COLOR(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0, 1.0f);

                // create the light
                PointLights[i].Index = LightEngine.CreateLight(ref PointLights[i].Settings);
            }

            // load shaders
            foreach (ReflectionModel model in Enum.GetValues(typeof(ReflectionModel)))
            {
                // skip NoShader
                if (model == ReflectionModel.NoShader)
                    continue;

                TVShader shader = Scene.CreateShader();
                // Each shader gets a define named after its model in upper case, so the same
                // effect file builds a different variant for each model.
                shader.AddDefine(model.ToString().ToUpper(), String.Empty);
                shader.CreateFromEffectFile("IsotropicLighting.fx");

                // NoShader gets no entry in this dictionary, which is why the handler below checks
                // for it before looking up the old value.
                ReflectionShaders.Add(model, shader);
            }

            this.Options.CurrentModel.Changed += (oldValue, newValue) =>
            {
                // The old shader is made non-global before the new one is set, so only one shader
                // is global at a time.
                if (oldValue != ReflectionModel.NoShader)
                    ReflectionShaders[oldValue].SetAsGlobal(false);
                ReflectionShaders[newValue].SetAsGlobal(true);
            };
            this.Options.CurrentTechnique.Changed += (_, newValue) =>
            {
                // A technique value T selects the effect technique named T_SM3 on every model's
                // shader.
                foreach (TVShader shader in ReflectionShaders.Values)
                    shader.SetTechnique(newValue + "_SM3");
            };
            this.Options.PointLightEnabled.Changed += (_, newValue) =>
            {
                // The assignment inside the call stores newValue[i] in Enabled and passes the same
                // value to the engine, so PostDraw matches the engine's state. newValue needs at
                // least four entries.
                for (int i = 0; i < PointLights.Length; ++i)
                    LightEngine.EnableLight(PointLights[i].Index, PointLights[i].Enabled = newValue[i]);
            };
        }

        public override void Update(TimeSpan elapsedTime)
        {
            if (!Options.DynamicLights)
                return;

            // Time only adds up while dynamic lights are on, so turning them off freezes the
            // lights in place.
            accumulatedTime += elapsedTime;
            float seconds = (float)accumulatedTime.TotalSeconds;

            for (int i = 0; i < PointLights.Length; ++i)
            {
                // The angle grows with elapsed seconds and is offset by HalfPi for each index, so
                // the four lights stay a quarter turn apart around (0, 20, 0), with 100 passed as
                // the distance.
                PointLights[i].Settings.position = MathLibrary.MoveAroundPoint(new TV_3DVECTOR(0, 20, 0), 100, seconds + MathHelper.HalfPi * i, 0);
                LightEngine.SetLight(PointLights[i].Index, ref PointLights[i].Settings);
            }
        }

        public override void PostDraw()
        {
            float x = 0, y = 0;
            // Lights that fail to project to the screen are skipped. Each marker is a 5 by 5 box
            // drawn with alpha 1, so the last light's zero diffuse alpha does not hide it.
            Screen2DImmediate.Action_Begin2D();
            foreach (Light light in PointLights)
                if (light.Enabled)
                    if (Screen2DImmediate.Math_3DPointTo2D(light.Settings.position, ref x, ref y, true))
                        Screen2DImmediate.Draw_FilledBox(x, y, x + 5, y + 5, Globals.RGBA(light.Settings.diffuse.r, light.Settings.diffuse.g, light.Settings.diffuse.b, 1));
            Screen2DImmediate.Action_End2D();
        }
    }
}

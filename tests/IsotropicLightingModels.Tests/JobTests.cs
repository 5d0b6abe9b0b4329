/*
 * Each test starts the program full screen through the Program harness and passes steps that run a
 * few frames apart: key taps and mouse events go through the window's own handlers, and the test
 * captures the stub engine's state between steps. Assertions then read what that engine recorded,
 * such as the frame's texts and boxes, the scene's shaders, the lights, the materials and the
 * texture files. Checks made after Run see the state from the last frames before the window
 * closed, which come FramesPerStep frames after the last step.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MTV3D65;
using Xunit;

namespace IsotropicLightingModels.Tests
{
    /// <summary>
    /// One test for each job of the program, through its Core and its window's input.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own Core and window.
        /// </summary>
        readonly Program program = new Program();

        string[] Texts()
        {
            // Texts is emptied by each Clear, so this gives only what the latest frame drew.
            return program.Core.Engine.Texts.ToArray();
        }

        string[] GlobalShaders()
        {
            // Single throws unless a global shader has exactly one define, so a second define
            // would fail the test rather than go unnoticed.
            return program.Core.Scene.Shaders.Where(s => s.Global).Select(s => s.Defines.Keys.Single()).ToArray();
        }

        TV_3DVECTOR[] PointLights()
        {
            // Lights are kept in creation order; skipping the first leaves the four lights whose
            // circling the dynamic-lights test checks.
            return program.Core.LightEngine.Lights.Skip(1).Select(l => l.position).ToArray();
        }

        string[] Layers(TVMesh mesh)
        {
            // Layers 0 to 3 are base, normal, height and emissive as in CONST_TV_LAYER, and Files
            // is indexed by texture id, so each id maps to its file name.
            return Enumerable.Range(0, 4).Select(layer => Path.GetFileName(program.Core.TextureFactory.Files[mesh.Textures[layer]])).ToArray();
        }

        static float Distance(TV_3DVECTOR a, float x, float y, float z)
        {
            return (float)Math.Sqrt((a.x - x) * (a.x - x) + (a.y - y) * (a.y - y) + (a.z - z) * (a.z - z));
        }

        [Fact]
        public void StartSetsUpTheSceneAndShowsTheHud()
        {
            program.Run();

            Assert.Equal(new[] { "Specular power : 32", "Current lighting model : Phong", "Current technique : FiveLightsBranching",
                "Press Escape for help on controls." }, Texts());
            Assert.Equal(new[] { "PHONG" }, GlobalShaders());
            Assert.Equal(5, program.Core.Scene.Shaders.Count);
            Assert.All(program.Core.Scene.Shaders, s => Assert.Equal("FiveLightsBranching_SM3", s.Technique));
            Assert.All(program.Core.Scene.Shaders, s => Assert.NotNull(s.File));
            // Of the five lights, only the first two are on at start.
            Assert.Equal(new[] { true, true, false, false, false }, program.Core.LightEngine.Enabled);
            Assert.Equal(6, program.Core.TextureFactory.Files.Count);
        }

        [Fact]
        public void EscapeShowsAndHidesTheHelp()
        {
            string[] help = null;
            // The help is captured in the middle step, while it is shown; the final Texts come
            // from frames after the second Escape has hidden it.
            program.Run(program.Tap(Keys.Escape), delegate { help = Texts(); }, program.Tap(Keys.Escape));

            Assert.Contains("ALT+F4 : Quit application", help);
            Assert.DoesNotContain("Press Escape for help on controls.", help);
            Assert.Contains("Press Escape for help on controls.", Texts());
            Assert.DoesNotContain("ALT+F4 : Quit application", Texts());
        }

        [Fact]
        public void NumberKeysSetTheSpecularPower()
        {
            // The 9 key gives power 256, which must show both in the HUD and on material 0.
            program.Run(program.Tap(Keys.D9));

            Assert.Contains("Specular power : 256", Texts());
            Assert.Equal(256, program.Core.MaterialFactory.Materials[0].Power);
        }

        [Fact]
        public void LetterKeysSwitchTheReflectionModel()
        {
            // The HUD and the one global define follow the last key tapped, T, not W.
            program.Run(program.Tap(Keys.W), program.Tap(Keys.T));

            Assert.Contains("Current lighting model : Torrance-Sparrow", Texts());
            Assert.Equal(new[] { "TORRANCE_SPARROW" }, GlobalShaders());
        }

        [Fact]
        public void LetterKeysSwitchTheTechnique()
        {
            program.Run(program.Tap(Keys.C));

            Assert.Contains("Current technique : ThreeLights", Texts());
            Assert.All(program.Core.Scene.Shaders, s => Assert.Equal("ThreeLights_SM3", s.Technique));
        }

        [Fact]
        public void FunctionKeysTogglePointLightsAndTheirMarks()
        {
            int[] marked = null;
            // Boxes is keyed by ARGB colour and emptied by each Clear, so its keys are the colours
            // of the marks drawn in the latest frame.
            program.Run(
                delegate { program.Mouse("OnMouseWheel", MouseButtons.None, 0, 0, -8000); },
                program.Tap(Keys.F2),
                delegate { marked = program.Core.Engine.Boxes.Keys.ToArray(); },
                program.Tap(Keys.F1));

            Assert.Equal(new[] { Color.Red.ToArgb(), Color.Lime.ToArgb() }, marked);
            Assert.Equal(new[] { Color.Lime.ToArgb() }, program.Core.Engine.Boxes.Keys);
            // Traced from start [on, on, off, off, off]: F2 turns light 2 on, so both red and lime
            // marks show, then F1 turns light 1 off, and only lime remains.
            Assert.Equal(new[] { true, false, true, false, false }, program.Core.LightEngine.Enabled);
        }

        [Fact]
        public void DynamicLightsCircleUntilTurnedOff()
        {
            // Before and after are one step, three frames, apart, so a change shows that the
            // lights move on their own.
            TV_3DVECTOR[] before = null, after = null, stopped = null;
            program.Run(delegate { before = PointLights(); }, delegate { after = PointLights(); },
                program.Tap(Keys.A), delegate { stopped = PointLights(); });

            Assert.NotEqual(before[0], after[0]);
            for (int i = 0; i < 4; ++i)
            {
                TV_3DVECTOR next = after[(i + 1) % 4];
                // Each light lies 100 from (0, 20, 0) at height 20, on a circle of radius 100.
                Assert.Equal(100, Distance(after[i], 0, 20, 0), 2);
                Assert.Equal(20, after[i].y, 3);
                // A near-zero horizontal dot product with the next light means neighbours sit 90
                // degrees apart, as (100, 20, 0) and (0, 20, 100) would.
                Assert.Equal(0, after[i].x * next.x + after[i].z * next.z, 1);
            }
            // After A, the positions stay as they were one step after the tap, through the last
            // frames.
            Assert.Equal(stopped, PointLights());
        }

        [Fact]
        public void DynamicObjectsMoveUntilTurnedOff()
        {
            TVMesh floor = null, sphere = null;
            float turn = 0, stoppedTurn = 0;
            TV_3DVECTOR scale = default(TV_3DVECTOR), stoppedScale = default(TV_3DVECTOR);
            // The assertions inside the second step throw inside the timer handler, and Run
            // rethrows them after the window closes.
            program.Run(
                delegate { floor = program.Core.Scene.Meshes[0]; sphere = program.Core.Scene.Meshes[1]; turn = floor.RotationY; scale = sphere.Scale; },
                delegate { Assert.NotEqual(turn, floor.RotationY); Assert.NotEqual(scale, sphere.Scale); },
                program.Tap(Keys.S),
                delegate { stoppedTurn = floor.RotationY; stoppedScale = sphere.Scale; });

            Assert.Equal(stoppedTurn, floor.RotationY);
            Assert.Equal(stoppedScale, sphere.Scale);
        }

        [Fact]
        public void TexturesSwitchBetweenContentAndSubstitutes()
        {
            string[] content = null;
            program.Run(delegate { content = Layers(program.Core.Scene.Meshes[1]); }, program.Tap(Keys.D));

            Assert.Equal(new[] { "Diffuse.dds", "NormalSpec.dds", "Height.dds", "Emissive.dds" }, content);
            // After D, the floor's layers switch to substitute files in place of the content
            // textures.
            Assert.Equal(new[] { "White.dds", "Flat.dds", "Flat.dds", "White.dds" }, Layers(program.Core.Scene.Meshes[0]));
        }

        [Fact]
        public void EmissiveSwitchesOn()
        {
            // -1 as the starting value makes sure that the first step really read the emissive
            // red.
            float before = -1;
            program.Run(delegate { before = program.Core.MaterialFactory.Materials[0].Emissive.r; }, program.Tap(Keys.F));

            Assert.Equal(0, before);
            Assert.Equal(1, program.Core.MaterialFactory.Materials[0].Emissive.r);
        }

        [Fact]
        public void MouseTurnsAndZoomsTheCamera()
        {
            TVCamera camera = null;
            TV_3DVECTOR start = default(TV_3DVECTOR), turned = default(TV_3DVECTOR);
            program.Run(
                delegate
                {
                    camera = program.Core.CameraFactory.GetCamera(0);
                    start = camera.Position;
                    // This first move only sets the last known mouse point, so the drag below
                    // counts its movement from (100, 100).
                    program.Mouse("OnMouseMove", MouseButtons.None, 100, 100, 0);
                },
                delegate
                {
                    program.Mouse("OnMouseDown", MouseButtons.Left, 100, 100, 0);
                    program.Mouse("OnMouseMove", MouseButtons.Left, 300, 100, 0);
                },
                delegate
                {
                    turned = camera.Position;
                    program.Mouse("OnMouseUp", MouseButtons.Left, 300, 100, 0);
                    program.Mouse("OnMouseWheel", MouseButtons.None, 300, 100, 3200);
                });

            Assert.Equal(150, Distance(start, 0, 25, 0), 3);
            Assert.Equal(150, Distance(turned, 0, 25, 0), 3);
            // For distance 150, vertical angle 0 and horizontal angle 0.5, MoveAroundPoint gives x
            // = 150·cos 0.5; the drag is 200 pixels to the right.
            Assert.Equal(150 * Math.Cos(0.5), turned.x, 3);
            // A wheel delta of 3200 brings the camera from 150 to 50 away from the look-at point.
            Assert.Equal(50, Distance(camera.Position, 0, 25, 0), 3);
            Assert.Equal(new TV_3DVECTOR(0, 25, 0), camera.LookAt);
        }

        [Fact]
        public void EffectDeclaresEveryDefineAndTechniqueThatLightingAsksFor()
        {
            // The effect file is read from the Content folder beside the test binaries.
            string effect = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content", "IsotropicLighting.fx"));

            foreach (ReflectionModel model in Enum.GetValues(typeof(ReflectionModel)))
                if (model != ReflectionModel.NoShader)
                    Assert.Contains("defined(" + model.ToString().ToUpper() + ")", effect);
            foreach (Technique technique in Enum.GetValues(typeof(Technique)))
                Assert.Contains("technique " + technique + "_SM3", effect);
        }
    }
}

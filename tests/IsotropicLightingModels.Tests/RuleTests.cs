/*
 * Checks three rules under the jobs: the four-step cycle of a key's state in Keyboard, when
 * Eventful raises Changed, and how the camera's vertical turn is held short of straight up and
 * straight down. The keyboard and camera tests run inside the Program harness, so their events
 * reach the window that the stub's input engine listens to.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MTV3D65;
using Xunit;

namespace IsotropicLightingModels.Tests
{
    /// <summary>
    /// The rules the jobs rest on: key states, change events and the camera's bounds.
    /// </summary>
    public class RuleTests
    {
        readonly Program program = new Program();

        [Fact]
        public void KeyboardTurnsPressedIntoDownAndReleasedIntoUp()
        {
            List<KeyState> states = new List<KeyState>();
            program.Run(delegate
            {
                Keyboard keyboard = new Keyboard(program.Core);
                program.Raise("OnKeyDown", new KeyEventArgs(Keys.Q));
                for (int i = 0; i < 4; ++i)
                {
                    if (i == 2)
                        program.Raise("OnKeyUp", new KeyEventArgs(Keys.Q));
                    // Traced: the key is down before the first update, which gives Pressed; the
                    // second gives Down; the key is released before the third, which gives
                    // Released; the fourth gives Up.
                    keyboard.Update(TimeSpan.Zero);
                    states.Add(keyboard.GetKeyState(CONST_TV_KEY.TV_KEY_Q));
                }
            });

            Assert.Equal("Pressed Down Released Up", string.Join(" ", states));
        }

        [Fact]
        public void EventfulRaisesChangedOnSubscribeSetAndOnChanged()
        {
            Eventful<int> value = 1;
            List<string> changes = new List<string>();
            // Subscribing reports the current value as a change from default, 0>1; OnChanged(5)
            // reports 5 as the old value while the value stays 2.
            value.Changed += (oldValue, newValue) => changes.Add(oldValue + ">" + newValue);
            value.Set(2);
            value.OnChanged(5);

            Assert.Equal(new[] { "0>1", "1>2", "5>2" }, changes);
        }

        [Fact]
        public void CameraStopsShortOfThePoles()
        {
            List<TV_3DVECTOR> positions = new List<TV_3DVECTOR>();
            program.Run(
                delegate { program.Mouse("OnMouseMove", MouseButtons.None, 0, 0, 0); },
                delegate
                {
                    program.Mouse("OnMouseDown", MouseButtons.Left, 0, 0, 0);
                    // Drags of 100000 pixels up, then down, push the vertical angle against both
                    // of its limits.
                    program.Mouse("OnMouseMove", MouseButtons.Left, 0, -100000, 0);
                },
                delegate
                {
                    positions.Add(program.Core.CameraFactory.GetCamera(0).Position);
                    program.Mouse("OnMouseMove", MouseButtons.Left, 0, 100000, 0);
                },
                delegate { positions.Add(program.Core.CameraFactory.GetCamera(0).Position); });

            // The clamp is 0.01 rad short of each pole, so y = 25 ± 150·cos 0.01 and the
            // horizontal radius is 150·sin 0.01, about 1.5.
            Assert.Equal(25 + 150 * Math.Cos(0.01), positions[0].y, 2);
            Assert.Equal(25 - 150 * Math.Cos(0.01), positions[1].y, 2);
            Assert.All(positions, p => Assert.Equal(150 * Math.Sin(0.01), Math.Sqrt(p.x * p.x + p.z * p.z), 2));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using ComponentFramework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IsotropicLightingModels.Tests
{
    /// <summary>
    /// Runs the program's Core full screen, as Main does on Yes, and gives it input
    /// through its window's events.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Each step waits until the engine has rendered at least three more frames since the step
        /// before, so the program has frames in which to handle what a step raised.
        /// </summary>
        const int FramesPerStep = 3;

        public readonly Core Core = new Core();
        readonly List<Keys> tapped = new List<Keys>();

        /// <summary>
        /// Runs each step a few frames after the one before, then closes the window.
        /// Keys tapped in a step are released before the next step.
        /// </summary>
        public void Run(params Action[] steps)
        {
            // The first step runs at frame 3; later steps run three frames after the tick that ran
            // the one before.
            int step = 0, next = FramesPerStep;
            ExceptionDispatchInfo error = null;
            // A Windows Forms timer ticks on the thread that pumps the window's messages, so its
            // steps run on the window's thread, and only while Core.Run pumps. An interval of 1
            // just polls as often as the loop allows.
            Timer timer = new Timer { Interval = 1 };
            timer.Tick += delegate
            {
                // Ticks come much more often than frames; most of them do nothing.
                if (Core.Engine.Frames < next)
                    return;
                next = Core.Engine.Frames + FramesPerStep;
                try
                {
                    // Keys pressed by Tap in the previous step are released first. This makes each
                    // tap a press on one tick and a release on the next acting tick, after at
                    // least three frames.
                    foreach (Keys key in tapped)
                        Raise("OnKeyUp", new KeyEventArgs(key));
                    tapped.Clear();
                    // One tick after the last step, the window is closed, which ends Core.Run.
                    if (step < steps.Length)
                        steps[step++]();
                    else
                        Core.Engine.Form.Close();
                }
                catch (Exception e)
                {
                    // The exception is kept and rethrown after Core.Run returns. The test then
                    // fails with the original stack trace instead of the exception escaping into
                    // the message loop.
                    error = ExceptionDispatchInfo.Capture(e);
                    Core.Engine.Form.Close();
                }
            };
            timer.Start();
            // Blocks until a tick closes the window.
            Core.Run(new EngineSettings { Fullscreen = true });
            timer.Dispose();
            if (error != null)
                error.Throw();
        }

        /// <summary>
        /// Presses now; Run releases the key before the next step.
        /// </summary>
        public Action Tap(Keys key)
        {
            return delegate
            {
                Raise("OnKeyDown", new KeyEventArgs(key));
                tapped.Add(key);
            };
        }

        /// <summary>
        /// Raises an input event of the window, such as OnMouseMove.
        /// </summary>
        public void Raise(string method, EventArgs e)
        {
            // OnKeyDown, OnMouseMove and the like are protected members of Control. Invoking one
            // by reflection dispatches to the form's override and raises its event as if Windows
            // had sent the input.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Core.Engine.Form, new object[] { e });
        }

        public void Mouse(string method, MouseButtons buttons, int x, int y, int wheel)
        {
            // The click count is always 0. The wheel value is the raw delta, so negative values
            // turn the wheel toward the user.
            Raise(method, new MouseEventArgs(buttons, 0, x, y, wheel));
        }
    }
}

/*
 * Boots the engine and runs the components. Run picks or builds the window, initializes the engine
 * on it and creates one of each engine object, then calls Initialize and loops frames until the
 * window is gone. Initialize finds marked component types in this class's assembly by reflection,
 * maps each service interface to the component that implements it, and fills marked properties
 * from that map before initializing anything. The shared component list fixes the order of every
 * per-component call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using MTV3D65;

namespace ComponentFramework
{
    /// <summary>
    /// Starts the program: creates the engine on its window, the [AutoLoad] components
    /// and their services, then runs the frame loop until the window is closed.
    /// </summary>
    public class Core : ICore
    {
        readonly List<Component> components = new List<Component>();

        public TVEngine Engine { get; private set; }
        public EngineSettings Settings { get; private set; }

        public TVScene Scene { get; private set; }
        public TVInputEngine InputEngine { get; private set; }
        public TVLightEngine LightEngine { get; private set; }
        public TVMathLibrary MathLibrary { get; private set; }
        public TVScreen2DImmediate Screen2DImmediate { get; private set; }
        public TVScreen2DText Screen2DText { get; private set; }
        public TVCameraFactory CameraFactory { get; private set; }
        public TVAtmosphere Atmosphere { get; private set; }
        public TVMaterialFactory MaterialFactory { get; private set; }
        public TVTextureFactory TextureFactory { get; private set; }
        public TVDeviceInfo DeviceInfo { get; private set; }
        public TVGlobals Globals { get; private set; }

        /// <summary>
        /// Runs the program with the given settings; returns when its window is closed.
        /// </summary>
        public void Run(EngineSettings settings)
        {
            Settings = settings;
            Form form = settings.WindowedForm;
            // Fullscreen ignores WindowedForm and builds a borderless form covering the primary
            // screen. Windowed mode needs WindowedForm set, since a null form throws at Show.
            if (settings.Fullscreen)
                form = new Form
                {
                    Text = Application.ProductName,
                    FormBorderStyle = FormBorderStyle.None,
                    StartPosition = FormStartPosition.Manual,
                    Bounds = Screen.PrimaryScreen.Bounds,
                };
            form.Show();

            Engine = new TVEngine();
            if (settings.Fullscreen)
                Engine.Init3DFullscreen(form.Width, form.Height, form.Handle);
            else
                Engine.Init3DWindowed(form.Handle);

            Scene = new TVScene();
            InputEngine = new TVInputEngine();
            LightEngine = new TVLightEngine();
            MathLibrary = new TVMathLibrary();
            Screen2DImmediate = new TVScreen2DImmediate();
            Screen2DText = new TVScreen2DText();
            CameraFactory = new TVCameraFactory();
            Atmosphere = new TVAtmosphere();
            MaterialFactory = new TVMaterialFactory();
            TextureFactory = new TVTextureFactory();
            DeviceInfo = new TVDeviceInfo();
            Globals = new TVGlobals();

            // Runs after every engine object exists, so component constructors and Initialize
            // overrides can already reach them through the core.
            Initialize();

            Stopwatch clock = Stopwatch.StartNew();
            while (form.Created)
            {
                // Each frame gets the time since the previous frame's restart. The first frame's
                // value is near zero, because the stopwatch starts just before the loop.
                TimeSpan elapsedTime = clock.Elapsed;
                clock.Restart();
                foreach (Component component in components)
                    component.Update(elapsedTime);
                // Update runs for all components before the clear, then Draw for all, then
                // PostDraw for all, so every PostDraw follows every Draw of the frame.
                Engine.Clear();
                foreach (Component component in components)
                    component.Draw();
                foreach (Component component in components)
                    component.PostDraw();
                Engine.RenderToScreen();
                // Pumps window messages. Without this the form never handles closing, so Created
                // would not turn false and the loop would not end.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Creates one of each [AutoLoad] component, registers it under its services, hands
        /// each [ServiceDependency] property its service, and initializes the components.
        /// </summary>
        protected virtual void Initialize()
        {
            Dictionary<Type, IService> services = new Dictionary<Type, IService>();
            foreach (Type type in GetType().Assembly.GetTypes())
                if (type.IsDefined(typeof(AutoLoadAttribute), false))
                {
                    // A marked type must be a concrete Component subclass with a constructor
                    // accepting this core, or creation or the cast throws. The attribute is
                    // checked without inheritance, so subclasses need their own mark.
                    Component component = (Component)Activator.CreateInstance(type, this);
                    components.Add(component);
                    // Registers each interface that extends IService, but not IService itself.
                    // When two components share one, the type later in GetTypes order wins.
                    foreach (Type service in type.GetInterfaces())
                        if (service != typeof(IService) && typeof(IService).IsAssignableFrom(service))
                            services[service] = (IService)component;
                }

            // Runs only after all components exist, so dependencies resolve regardless of type
            // order. A marked property whose type no component provides throws
            // KeyNotFoundException.
            foreach (Component component in components)
                foreach (PropertyInfo property in component.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (property.IsDefined(typeof(ServiceDependencyAttribute), true))
                        property.SetValue(component, services[property.PropertyType], null);

            foreach (Component component in components)
                component.Initialize();
        }
    }
}

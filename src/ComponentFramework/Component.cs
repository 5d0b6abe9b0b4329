/*
 * Base class for the parts the core builds and drives. Each component keeps the core it was made
 * with and reads engine objects through it. It overrides the hooks the core calls: Initialize
 * once, after all components exist and their services are set, then Update, Draw and PostDraw each
 * frame in that order.
 */
using System;
using MTV3D65;

namespace ComponentFramework
{
    /// <summary>
    /// A part of the program that the core creates, initializes and runs every frame.
    /// </summary>
    public abstract class Component
    {
        /// <summary>
        /// Serves only the protected properties below. Each getter asks the core again on every
        /// read, so a component sees whatever object the core holds at that moment.
        /// </summary>
        readonly ICore core;

        protected Component(ICore core)
        {
            this.core = core;
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(TimeSpan elapsedTime)
        {
        }

        public virtual void Draw()
        {
        }

        public virtual void PostDraw()
        {
        }

        protected TVScene Scene { get { return core.Scene; } }
        protected TVInputEngine InputEngine { get { return core.InputEngine; } }
        protected TVLightEngine LightEngine { get { return core.LightEngine; } }
        protected TVMathLibrary MathLibrary { get { return core.MathLibrary; } }
        protected TVScreen2DImmediate Screen2DImmediate { get { return core.Screen2DImmediate; } }
        protected TVScreen2DText Screen2DText { get { return core.Screen2DText; } }
        protected TVCameraFactory CameraFactory { get { return core.CameraFactory; } }
        protected TVAtmosphere Atmosphere { get { return core.Atmosphere; } }
        protected TVMaterialFactory MaterialFactory { get { return core.MaterialFactory; } }
        protected TVTextureFactory TextureFactory { get { return core.TextureFactory; } }
        protected TVDeviceInfo DeviceInfo { get { return core.DeviceInfo; } }
        protected TVGlobals Globals { get { return core.Globals; } }
    }
}

using MTV3D65;

namespace ComponentFramework
{
    /// <summary>
    /// What a component reads from its core: the engine objects, one of each.
    /// </summary>
    public interface ICore
    {
        TVScene Scene { get; }
        TVInputEngine InputEngine { get; }
        TVLightEngine LightEngine { get; }
        TVMathLibrary MathLibrary { get; }
        TVScreen2DImmediate Screen2DImmediate { get; }
        TVScreen2DText Screen2DText { get; }
        TVCameraFactory CameraFactory { get; }
        TVAtmosphere Atmosphere { get; }
        TVMaterialFactory MaterialFactory { get; }
        TVTextureFactory TextureFactory { get; }
        TVDeviceInfo DeviceInfo { get; }
        TVGlobals Globals { get; }
    }
}

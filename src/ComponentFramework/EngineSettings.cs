using System.Windows.Forms;

namespace ComponentFramework
{
    /// <summary>
    /// How the core runs: filling the screen, or in the given form.
    /// </summary>
    public class EngineSettings
    {
        public bool Fullscreen { get; set; }
        public Form WindowedForm { get; set; }
    }
}

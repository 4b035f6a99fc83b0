/// <summary>
/// Sorting layer names used as strings. A misspelled or missing layer still compiles, and the
/// mistake only shows up at run time.
/// </summary>
public static class SortingLayerName
{
    public const string BACKGROUND = "Background";
    public const string DEFAULT = "Default";
    public const string SLAMMER = "Slammer";
    public const string UI = "UI";
    public const string UIMODAL = "UIModal";
    public const string PARTICLE = "Particle";
    public const string UIFRONT = "UIFront";
    public const string FRONT_PARTICLE = "FrontParticle";
    public const string SYSTEM_MODAL = "SystemModal";
}

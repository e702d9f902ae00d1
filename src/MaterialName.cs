/// <summary>
/// Shader property names used with Material.SetFloat/GetFloat and the Materials tweens.
/// </summary>
public static class MaterialName
{
    /// <summary>The dissolve/appear progress of the effect shaders, from 0 to 1.</summary>
    public static readonly string _Process = "_Process";
}

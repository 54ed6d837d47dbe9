using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Turns the shader keyword on or off in the material of every renderer on the object and
    /// below it.
    /// </summary>
    public static void ToggleMaterialKeyword(this GameObject gameObject, bool enable, string keyword)
    {
        foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true))
        {
            if (renderer.material == null)
            {
                continue;
            }
            if (enable)
            {
                renderer.material.EnableKeyword(keyword);
            }
            else
            {
                renderer.material.DisableKeyword(keyword);
            }
        }
    }
}

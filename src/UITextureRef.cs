/// <summary>
/// The texture widget of the game's portraits; their art is not shipped, so it draws its size and
/// colour alone. It keeps the path of the art it would show.
/// </summary>
public class UITextureRef : UITexture
{
    public string baseTexturePath;
}

/// <summary>
/// The texture widget of the game's portraits; their art is not shipped, so it draws its size and
/// colour alone.
/// </summary>
public class UITextureRef : UITexture
{
}

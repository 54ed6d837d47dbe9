using UnityEngine;

namespace SOLTALIX.UI.DataBinding
{
    /// <summary>
    /// Shows one property of the data it is given (named by member) on the widget of its object: a
    /// label's text, a sprite's name or a texture's path.
    /// </summary>
    public class SimpleDataBinding : MonoBehaviour
    {
        public string member;

        public void SetData(object data)
        {
            System.Reflection.PropertyInfo property = data.GetType().GetProperty(member);
            object value = property != null ? property.GetValue(data) : null;
            string text = value != null ? value.ToString() : string.Empty;
            UILabel label = GetComponent<UILabel>();
            if (label != null)
            {
                label.text = text;
            }
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = text;
            }
            UITextureRef texture = GetComponent<UITextureRef>();
            if (texture != null)
            {
                texture.baseTexturePath = text;
            }
        }
    }
}

// Stand-in for the Unity engine (UnityEngine.Sprite, Texture, Texture2D): value holders with no
// pixels. A blank placeholder sprite (missing art) has an empty rect.
using System;

namespace UnityEngine
{
    /// <summary>Base of the image assets.</summary>
    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    /// <summary>A texture of a given size; no pixels are kept.</summary>
    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A region of a texture drawn as a 2D image.</summary>
    public class Sprite : Object
    {
        public Sprite()
        {
        }

        /// <summary>The region of the texture, in pixels.</summary>
        public Rect rect { get; private set; }

        public Texture2D texture { get; private set; }

        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; } = 100f;

        /// <summary>Makes a sprite from a region of a texture.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null)
            {
                throw new ArgumentNullException(nameof(texture));
            }
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            sprite.name = texture.name;
            return sprite;
        }
    }
}

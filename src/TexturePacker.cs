/*
 * At Start, packs atlasTextures into a new atlas of at most 8192 pixels with 2-pixel padding and
 * stores each source's UV rect in rects.
 */
using UnityEngine;

public class TexturePacker : MonoBehaviour
{

    #region Variables
    public Texture2D[] atlasTextures;
    public Texture2D atlas;

    public Rect[] rects;
    #endregion

    #region Unity Functions
    // Use this for initialization
    void Start()
    {
        atlas = new Texture2D(8192, 8192);
        rects = atlas.PackTextures(atlasTextures, 2, 8192);
    }
    #endregion

} /** class TexturePacker **/

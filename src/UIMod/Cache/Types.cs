/*
 * Declares the concrete cache classes, each passing itself as UnityCache's third type argument;
 * SpritePivotCache is keyed by SpriteKey instead of string.
 */
using UnityEngine;

namespace UIMod.Cache
{
    public class AudioCache : UnityCache<string, AudioClip, AudioCache> { }

    public class SpriteCache : UnityCache<string, Sprite, SpriteCache> { }
    public class SpritePivotCache : UnityCache<SpriteKey, Sprite, SpritePivotCache> { }

    public class Texture2DCache : UnityCache<string, Texture2D, Texture2DCache> { }

    public class TextAssetCache : UnityCache<string, TextAsset, TextAssetCache> { }
}

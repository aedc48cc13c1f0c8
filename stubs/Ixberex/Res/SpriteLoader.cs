// Stand-in for the Ixberex framework (in-house): SpriteLoader, which hands out blank sprites carrying their names.
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class SpriteLoader : TSingleton<SpriteLoader>
    {
        private readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

        public Sprite GetSpriteByName(string name)
        {
            Sprite sprite;
            if (!m_Sprites.TryGetValue(name, out sprite))
            {
                sprite = new Sprite { name = name };
                m_Sprites.Add(name, sprite);
            }
            return sprite;
        }
    }
}

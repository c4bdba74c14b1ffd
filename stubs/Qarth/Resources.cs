// Stand-in for Qarth's resource loading: ResLoader loads views by name from Resources,
// ResHolder keeps the app's shared loader, SpriteLoader hands out placeholder sprites by name.
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public class ResLoader
    {
        public static ResLoader Allocate(string name = null)
        {
            return new ResLoader();
        }

        /// <summary>
        /// The view of that name, or null when there is none.
        /// </summary>
        public Object LoadSync(string name)
        {
            return Resources.Load(name);
        }

        /// <summary>
        /// Loads the assets queued on this loader; nothing here queues any, so views load on
        /// demand through LoadSync(name).
        /// </summary>
        public void LoadSync()
        {
        }
    }

    public class ResHolder : TSingleton<ResHolder>
    {
        private readonly ResLoader m_Loader = ResLoader.Allocate("ResHolder");

        public ResLoader loader
        {
            get { return m_Loader; }
        }
    }

    public class SpriteLoader : TSingleton<SpriteLoader>
    {
        private readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

        public Sprite GetSpriteByName(string spriteName)
        {
            Sprite sprite;
            if (!m_Sprites.TryGetValue(spriteName, out sprite))
            {
                sprite = new Sprite(spriteName);
                m_Sprites[spriteName] = sprite;
            }
            return sprite;
        }
    }
}

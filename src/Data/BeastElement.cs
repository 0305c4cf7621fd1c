using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A beast's element as the beast panel shows it: a name, an icon and a banner.
    /// </summary>
    public class BeastElement
    {
        public string displayName;
        public Sprite icon;
        public Sprite banner;
    }
}

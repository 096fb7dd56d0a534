// Stand-in for Unity's UI (UnityEngine.UI): the Image that MudScript fills.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;

        /// <summary>Kept between 0 and 1, as Unity does.</summary>
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }
}

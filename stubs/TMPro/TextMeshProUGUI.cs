// Stand-in for TextMeshPro's UI text component: it holds the text it shows.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}

using UnityEngine;

namespace Velterel.Constants
{
    public static class Colors
    {
        public static readonly Color WhiteAlpha0 = new Color(1f, 1f, 1f, 0f);

        public static readonly Color ColorBorder = new Color(1f, 1f, 1f, 1f);
        public static readonly Color ColorShadow = new Color(0f, 0f, 0f, 0.25f);
        public static readonly Color ColorLightShadow = new Color(0f, 0f, 0f, 0.12f);

        public static readonly Color32 ConfirmLanguageBackgorundColor = new Color32(39, 200, 242, 255);
        public static readonly Color32 ConfirmLanguageLoaderColor = new Color32(254, 225, 1, 255);
        public static readonly Color32 GameCoverLoaderColor = new Color32(18, 207, 87, 255);
        public static readonly Color32 ChooseUserBackgorundColor = new Color32(249, 161, 185, 255);
        public static readonly Color32 ChooseUserLoaderColor = new Color32(174, 119, 247, 255);
    }
}

/*
 * Holds nine fully opaque rainbow colors as static Color32 values with byte channels from 0 to
 * 255; the in-between hues such as Orange and Purple use 128 for their half-strength channel.
 */
using UnityEngine;

namespace Palette {
	internal class RainbowColors{
		public static Color32 Red = new Color32 (255, 0, 0, 255);
		public static Color32 Orange = new Color32 (255, 128, 0, 255);
		public static Color32 Yellow = new Color32 (255, 255, 0, 255);
		public static Color32 Lime = new Color32 (128, 255, 0, 255);
		public static Color32 Green = new Color32 (0, 255, 0, 255);
		public static Color32 Cyan = new Color32 (0, 255, 255, 255);
		public static Color32 Blue = new Color32 (0, 0, 255, 255);
		public static Color32 Purple = new Color32 (128, 0, 255, 255);
		public static Color32 Pink = new Color32 (255, 128, 255, 255);
	}
}

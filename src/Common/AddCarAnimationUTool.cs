/*
 * Plain data holder for a camera, two float offsets and an index.
 */
using UnityEngine;

namespace Common
{
    internal class AddCarAnimationUTool
    {
        public Camera targetCamera;
        public float cameraOffset;
        public float cameraHeightOffset;
        public int layirIndex = 0;
    }
}

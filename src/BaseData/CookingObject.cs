/*
 * Plain data pairing an object name with a world start position.
 */
using UnityEngine;

namespace BaseData
{
    public class CookingObject
    {
        public string ObjectName { get; set; }
        public Vector3 StartPosition { get; set; }
    }
}

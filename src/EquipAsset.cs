/*
 * Unity component holding an equipment item's sprite, description text and an int stat value.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class EquipAsset : MonoBehaviour
    {
        public Sprite sprite;
        public string description;
        public int yourStats;
    }
}

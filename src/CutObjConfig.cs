/*
 * Holds per-object settings for a cuttable food item. The values are set in the Unity inspector
 * and can be read or changed from code through matching properties. They cover an initial position
 * offset, an extra force, whether the item should be kinematic, vertex movement and second-UV use
 * with its distance, the food type and the colour for its effects. The component only stores these
 * values and does no work itself.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class CutObjConfig : MonoBehaviour
    {
        [SerializeField]
        private Vector3 m_InitPosOffset = Vector3.zero;

        [SerializeField]
        private Vector3 m_ExtraForce = Vector3.zero;
        [SerializeField]
        private bool NeedVertexMove = false;
        [SerializeField]
        private bool m_UseUV2 = false;
        [SerializeField]
        private float m_UseUV2Distance = 0f;
        [SerializeField]
        private FoodType m_FoodType = FoodType.Normal;
        [SerializeField]
        private Color m_EffectColor = Color.white;

        public Vector3 InitPosOffset
        {
            get { return m_InitPosOffset; }
            set { m_InitPosOffset = value; }
        }

        public Vector3 ExtraForce
        {
            get { return m_ExtraForce; }
            set { m_ExtraForce = value; }
        }

        /// <summary>
        /// A public field that Unity serializes directly, so it is edited without a backing field
        /// or property.
        /// </summary>
        public bool shouldBeKinematic = false;

        public bool NeedVertexMove1
        {
            get {
                return NeedVertexMove;
            }

            set {
                NeedVertexMove = value;
            }
        }

        public bool UseUV2
        {
            get
            {
                return m_UseUV2;
            }

            set
            {
                m_UseUV2 = value;
            }
        }

        public float UseUV2Distance
        {
            get
            {
                return m_UseUV2Distance;
            }

            set
            {
                m_UseUV2Distance = value;
            }
        }

        public FoodType FoodType
        {
            get
            {
                return m_FoodType;
            }

            set
            {
                m_FoodType = value;
            }
        }

        /// <summary>
        /// Despite the Get prefix, this is a read/write property over m_EffectColor, which defaults
        /// to white.
        /// </summary>
        public Color GetEffectColor
        {
            get
            {
                return m_EffectColor;
            }

            set
            {
                m_EffectColor = value;
            }
        }
    }
}

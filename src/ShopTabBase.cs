/*
 * Base class for shop tabs, holding serialized item views, a controller list and an empty virtual
 * Init.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShopTabBase : MonoBehaviour
    {
        [SerializeField]
        protected List<ShopItemView> m_ShopItemViewList = new List<ShopItemView>();

        protected List<ShopItemController> m_ShopItemControllerList = new List<ShopItemController>();

        public virtual void Init()
        {
        }
    }
}

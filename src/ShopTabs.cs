/*
 * Three shop tabs, each building one ShopItemController per view in m_ShopItemViewList with the
 * tab's item type (board, food or knife). Each controller is initialized and kept in
 * m_ShopItemControllerList.
 */
namespace SydaTia.Game
{
    public class BoardTab : ShopTabBase
    {
        public override void Init()
        {
            foreach (var item in m_ShopItemViewList)
            {
                // The constructor can already mark free items as bought, and Init then draws that
                // state.
                ShopItemController controller = new ShopItemController(item, ShopItemType.Board);
                controller.Init();
                m_ShopItemControllerList.Add(controller);
            }
        }
    }

    public class FoodTab : ShopTabBase
    {
        public override void Init()
        {
            foreach (var item in m_ShopItemViewList)
            {
                ShopItemController controller = new ShopItemController(item, ShopItemType.Food);
                controller.Init();
                m_ShopItemControllerList.Add(controller);
            }
        }
    }

    public class KnifeTab : ShopTabBase
    {
        public override void Init()
        {
            foreach (var item in m_ShopItemViewList)
            {
                ShopItemController controller = new ShopItemController(item, ShopItemType.Knife);
                controller.Init();
                m_ShopItemControllerList.Add(controller);
            }
        }
    }
}

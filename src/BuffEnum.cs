/*
 * Lists buff kinds, with None as 0 and so the default value of an unset BuffEnum field.
 */
namespace SydaTia.Game
{
    public enum BuffEnum
    {
        None,
        FoodValueBuff,
        KnifeSpeedBuff,
        KnifeCriticBuff,
        CostDiscountBuff
    }
}

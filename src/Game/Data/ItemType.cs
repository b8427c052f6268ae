/*
 * Lists the three kinds an item can be: consumable, tool or weapon.
 */
namespace Game.Data
{
    public enum ItemType
    {
        Consumable,
        Tool,
        Weapon
    }
}

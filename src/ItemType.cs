/// <summary>
/// Category bounds of the inventory tabs: ArmW..AcceL weapons and armour (0-6), LeftH..Complement
/// shields to food (9-22), T consumables (23), EWeapon and above materials and stones (24-).
/// </summary>
public enum ItemType
{
    ArmW = 0,
    AcceL = 6,
    LeftH = 9,
    Complement = 22,
    T = 23,
    EWeapon = 24
}

/*
 * Holds four integers, equip1, equip2, buff and condition. The first three default to -1 and
 * condition to 0, and copying goes field by field.
 */
using System;

[Serializable]
public class Movement
{
    public int equip1;

    public int equip2;

    public int buff;

    public int condition;

    public Movement()
    {
        equip1 = -1;
        equip2 = -1;
        buff = -1;
        condition = 0;
    }

    public Movement(Movement dat)
    {
        equip1 = dat.equip1;
        equip2 = dat.equip2;
        buff = dat.buff;
        condition = dat.condition;
    }

    public void Set(Movement dat)
    {
        equip1 = dat.equip1;
        equip2 = dat.equip2;
        buff = dat.buff;
        condition = dat.condition;
    }
}

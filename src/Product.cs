/*
 * Serializable product record holding an id and a name, defaulting to id -1 and an empty name.
 */
using UnityEngine;
using System;

/// <summary>
/// 商品クラス
/// </summary>
[Serializable]
public class Product
{
    public int id;                          //! 商品ID
    public string name;                     //! 商品名

    public Product()
    {
        id = -1;                            //! ID
        name = string.Empty;                 //! 名前
    }
    /// <summary>
    /// Copies both fields from dat, so dat must not be null.
    /// </summary>
    public Product(Product dat)
    {
        id = dat.id;                        //! ID
        name = dat.name;                     //! 名前
    }
    /// <summary>
    /// Overwrites this instance in place, unlike the copy constructor, which builds a new one.
    /// </summary>
    public void Set(Product dat)
    {
        id = dat.id;
        name = dat.name;
    }
}

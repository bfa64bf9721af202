/*
 * Holds one recipe: its identifying fields, the product, the material list and an ending
 * Correction. The copy constructor builds new Product and Correction objects from the source,
 * while Set copies into the existing ones through their own Set; in both cases the materials pass
 * through CloneObj.CloneObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CoreSystem;

[Serializable]
public class RecipeDataSet
{
	//レシピＩＤ
	public int index;
	//名前
	public string name;
	//タイプ
	public int type;
	//消費かどうか
	public bool consumption;

	public Product product;
	public List<Material> material;

	//エンディング補正データ
	public Correction correction;

	public RecipeDataSet()
	{
		index = -1;
		name = string.Empty;
		type = 0;
		consumption = false;
		product = new Product ();
		material = new List<Material> ();
		correction = new Correction ();
	}

	public RecipeDataSet(RecipeDataSet dat)
	{
		index = dat.index;
		name = dat.name;
		type = dat.type;
		consumption = dat.consumption;
		product = new Product (dat.product);
		material = CloneObj.CloneObject<List<Material>> (dat.material);
		correction = new Correction (dat.correction);
	}
	/// <summary>
	/// Relies on product and correction being non-null, which both constructors provide.
	/// </summary>
	public void Set(RecipeDataSet dat)
	{
		index = dat.index;
		name = dat.name;
		type = dat.type;
		consumption = dat.consumption;
		product.Set (dat.product);
		material = CloneObj.CloneObject<List<Material>> (dat.material);
		correction.Set (dat.correction);
	}
}

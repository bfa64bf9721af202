/*
 * Identifier holds an ID with the number of times it was obtained: a new identifier starts at id
 * -1 and count 0, and setting an ID resets the count to 1. CheckCountEnd becomes true from a count
 * of 45 onward. IDLevel pairs an ID with a level.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

//識別子構造体
[System.Serializable]
public class Identifier {
	//アイテムなどのID
	public int id;
	//希少度で分けるかもしれないので取得回数をいれる
	public int count;

	/// <summary>
	/// id -1 with count 0 marks an empty entry.
	/// </summary>
	public Identifier(){
		this.id = -1;
		this.count = 0;
	}

	/// <summary>
	/// Creating with an ID counts as the first time it was obtained.
	/// </summary>
	public Identifier(int idno){
		this.id = idno;
		this.count = 1;
	}

	public Identifier(Identifier dat){
		this.id = dat.id;
		this.count = dat.count;
	}
	public void Set(Identifier dat){
		this.id = dat.id;
		this.count = dat.count;
	}
	/// <summary>
	/// Replaces the ID and starts the count again at 1.
	/// </summary>
	public void Set(int idno){
		this.id = idno;
		this.count = 1;
	}
	public int Inc(){
		return this.count = this.count + 1;
	}

	public bool CheckCountEnd(){
		// True from 45 onward; Inc keeps counting past 45.
		return this.count >= 45;
	}
}

/// <summary>
/// Pairs an ID with a level; the parameterless constructor gives id -1 and lv 0.
/// </summary>
[System.Serializable]
public class IDLevel
{
	//アイテムなどのID
	public int id;
	public int lv;

	public IDLevel(){
		this.id = -1;
		this.lv = 0;
	}

	public IDLevel(int idx,int lvx){
		this.id = idx;
		this.lv = lvx;
	}
}

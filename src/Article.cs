/*
 * Serializable record of three integer counters, with a copy constructor and Set that both copy
 * all three from another instance.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Article {

	public int effect;
	public int used;
	public int disposal;

	public Article(){
		this.effect = 0;
		this.used = 0;
		this.disposal = 0;
	}

	public Article(Article dat){
		this.effect = dat.effect;
		this.used = dat.used;
		this.disposal = dat.disposal;
	}

	public void Set(Article dat){
		this.effect = dat.effect;
		this.used = dat.used;
		this.disposal = dat.disposal;
	}
	
}

/*
 * Serializable id/name pair; the default constructor gives id -1 and an empty name, and the copy
 * constructor and Set overloads overwrite both fields.
 */
using System;

[Serializable]
public class Efficacy {
	public int id;
	public string name;
	
	public Efficacy(){
		id = -1;
		name = string.Empty;
	}
	
	public Efficacy(Efficacy dat){
		id = dat.id;
		name = dat.name;
	}
	
	public void Set(Efficacy dat){
		id = dat.id;
		name = dat.name;
	}
	
	public void Set(int datid, string datname){
		id = datid;
		name = datname;
	}
}

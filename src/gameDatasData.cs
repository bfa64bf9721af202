/*
 * A key-value flag store saved to and loaded from one binary file, with an in-memory snapshot of
 * its dictionary. Objects sit in the dictionary under their type's short name as packed bytes,
 * JSON strings or clones. A packed attachment and an image travel alongside in the same file.
 * Getters without a default create and store a fresh instance for a missing key, so reading can
 * also write.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using MsgPack;
using LitJson;

[Serializable]
public class gameDatasData {

	/// <summary>
	/// The serialized payload of one file: the flag dictionary, snapshot bytes, a screenshot and a
	/// packed attachment.
	/// </summary>
	[Serializable]
	public class gameDatasDatas {
		public Dictionary<string,object> flg;
		public byte[] backup;
		public byte[] image;
		public byte[] attache;
		
		public gameDatasDatas() {
			flg = new Dictionary<string, object>();
			backup = null;
			image = null;
			attache = null;
		}
	}

	public gameDatasDatas m_datas;

	public Dictionary<string,object> flg {
		get { return m_datas.flg; }
	}

	/// <summary>
	/// Holds the snapshot while in memory. saveData copies it into the payload and loadData moves
	/// it back out.
	/// </summary>
	public byte[] backup;

	public byte[] image {
		get { return m_datas.image; }
		set { m_datas.image = value; }
	}

	public int Count {
		get { return m_datas.flg.Count; }
	}

	public gameDatasData() {
		m_datas = new gameDatasDatas();
	}

	/// <summary>
	/// Stor and Restor use BinaryFormatter, while StorP and RestorP use the MsgPack packer. A
	/// snapshot has to be restored by the matching pair.
	/// </summary>
	public void Stor() {
		MemoryStream ms = new MemoryStream();
		BinaryFormatter bf = new BinaryFormatter();
		bf.Serialize(ms,m_datas.flg);
		backup = ms.ToArray();
		ms.Close();
	}

	public void StorP() {
		ObjectPacker op = new ObjectPacker();
		backup = op.Pack(m_datas.flg);
	}

	public void Restor() {
		MemoryStream ms = new MemoryStream(backup);
		BinaryFormatter bf = new BinaryFormatter();
		m_datas.flg = bf.Deserialize(ms) as Dictionary<string, object>;
		ms.Close();
	}

	public void RestorP() {
		ObjectPacker op = new ObjectPacker();
		m_datas.flg = op.Unpack<Dictionary<string, object>>(backup);
	}

	/// <summary>
	/// A missing name gives 0. A value stored as another type makes the unboxing cast throw.
	/// </summary>
	public int GetInt(string name) {
		if (m_datas.flg.ContainsKey(name)) {
			return (int)m_datas.flg[name];
		}
		return 0;
	}

	public float GetFloat(string name) {
		if (m_datas.flg.ContainsKey(name)) {
			return (float)m_datas.flg[name];
		}
		return 0.0f;
	}

	public string GetString(string name) {
		if (m_datas.flg.ContainsKey(name)) {
			return (string)m_datas.flg[name];
		}
		return null;
	}

	/// <summary>
	/// If the name is missing, the default is stored and returned, so a later plain GetInt returns
	/// it.
	/// </summary>
	public int GetInt(string name,object value) {
		if (m_datas.flg.ContainsKey(name)) {
			return (int)m_datas.flg[name];
		} else {
			m_datas.flg[name] = value;
		}

		return (int)value;
	}

	public float GetFloat(string name,object value) {
		if (m_datas.flg.ContainsKey(name)) {
			return (float)m_datas.flg[name];
		} else {
			m_datas.flg[name] = value;
		}
		
		return (float)value;
	}

	public string GetString(string name,object value) {
		if (m_datas.flg.ContainsKey(name)) {
			return (string)m_datas.flg[name];
		} else {
			m_datas.flg[name] = value;
		}
		return (string)value;
	}

	public void DelData(string name){
		if (m_datas.flg.ContainsKey(name)) {
			m_datas.flg.Remove(name);
		}
	}

	public void SetData(string name,object value) {
		m_datas.flg[name] = value;
	}

	/// <summary>
	/// Adds a default instance only when no entry exists under the type name. Existing entries are
	/// kept.
	/// </summary>
	public void SetObject<T>() where T :class {
		if (m_datas.flg.ContainsKey (typeof(T).Name) == false) {
			m_datas.flg[typeof(T).Name] = Activator.CreateInstance<T>();
		}
	}

	public void SetObject<T>(T obj) where T :class {
		if (m_datas.flg.ContainsKey (typeof(T).Name) == false) {
			m_datas.flg[typeof(T).Name] = obj;
		}
	}


	public T GetObject<T>() where T :class {
		if (m_datas.flg.ContainsKey (typeof(T).Name) == false) {
			m_datas.flg[typeof(T).Name] = Activator.CreateInstance<T>();
		}

		return (T)m_datas.flg[typeof(T).Name];
	}

	public void DelObject<T>() where T :class {
		if (m_datas.flg.ContainsKey (typeof(T).Name) == true) {
			m_datas.flg.Remove(typeof(T).Name);
		}
	}

	public void SetAttache(object obj) {
		ObjectPacker op = new ObjectPacker();
		m_datas.attache = op.Pack(obj);
	}

	/// <summary>
	/// With no attachment yet, it packs a default instance and returns that instance. Otherwise
	/// each call unpacks a new object, so changes need SetAttache to be kept.
	/// </summary>
	public T GetAttache<T>() where T :class {
		if (m_datas.attache == null) {
			ObjectPacker op = new ObjectPacker();
			T tp = Activator.CreateInstance<T>();
			byte[] b = op.Pack(tp);
			m_datas.attache = b;
			return tp;
		} else {
			ObjectPacker op = new ObjectPacker();
			return op.Unpack<T>(m_datas.attache);
		}
	}

	public void SetJson<T>(T obj) where T :class {
		string fnam = typeof(T).Name;
		if (fnam != null) {
			string jsons = LitJson.JsonMapper.ToJson(obj);
			m_datas.flg[fnam] = jsons;
		}
	}

	public T GetJson<T>() where T :class {
		string fnam = typeof(T).Name;
		if (m_datas.flg.ContainsKey (fnam) == false) {
			T tp = Activator.CreateInstance<T>();
			string jsons = LitJson.JsonMapper.ToJson(tp);
			m_datas.flg[fnam] = jsons;
			return tp;
		} else {
			return LitJson.JsonMapper.ToObject<T>((string)m_datas.flg[fnam]);
		}
	}

	public void SetPack<T>(T obj) where T :class 
	{
		string fnam = typeof(T).Name;
		if (fnam != null) {
			ObjectPacker op = new ObjectPacker();
			m_datas.flg[fnam] = op.Pack(obj);
		}
	}


	public void SetCopy<T>(T obj) where T :class {
		string fnam = typeof(T).Name;
		if (fnam != null) {
			m_datas.flg[fnam] = CloneObj.CloneObject<T>(obj);
		}
	}

	/// <summary>
	/// Each call unpacks a separate object, so changes must go back through SetPack. gameDatas does
	/// this before every save.
	/// </summary>
	public T GetPack<T>() where T :class {
		string fnam = typeof(T).Name;
		if (m_datas.flg.ContainsKey (fnam) == false) {
			ObjectPacker op = new ObjectPacker();
			T tp = Activator.CreateInstance<T>();
			m_datas.flg[fnam] = op.Pack(tp);
			return tp;
		} else {
			ObjectPacker op = new ObjectPacker();
			return op.Unpack<T>((byte[])m_datas.flg[fnam]);
		}
	}

	/// <summary>
	/// On a missing key it returns the stored new instance itself. Otherwise it returns a clone.
	/// </summary>
	public T GetCopy<T>() where T :class {
		string fnam = typeof(T).Name;
		if (m_datas.flg.ContainsKey (fnam) == false) {
			m_datas.flg[fnam] = Activator.CreateInstance<T>();
			return (T)m_datas.flg[fnam];
		}

		return (T)CloneObj.CloneObject<object>(m_datas.flg[fnam]);
	}


	/// <summary>
	/// Stores ob when nm is absent or cl is true, and returns whether nm existed beforehand.
	/// </summary>
	public bool tryData(string nm, object ob, bool cl) {
		bool f = m_datas.flg.ContainsKey(nm);
		if (f == false || cl == true) {
			m_datas.flg[nm] = ob;
		}
		return f;
	}


	/// <summary>
	/// Replaces the whole payload with the file's contents. Any saved snapshot is then moved into
	/// backup and cleared from the payload.
	/// </summary>
	public void loadData(string name) {
		m_datas = binaryLoad.LoadFromBinaryFile(name) as gameDatasDatas;
		if (m_datas.backup != null) {
			backup = new byte[m_datas.backup.Length];

			m_datas.backup.CopyTo(backup,0);

			m_datas.backup = null;
		}
	}

	/// <summary>
	/// A snapshot, if one exists, is copied into the payload so the file holds it next to the
	/// flags.
	/// </summary>
	public void saveData(string name) {

		if (backup != null) {
			m_datas.backup = new byte[backup.Length];
		
			backup.CopyTo(m_datas.backup,0);
			
		}

		binaryLoad.SaveToBinaryFile (m_datas,name);
	}
}

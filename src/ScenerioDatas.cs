/*
 * ScriptableObject holding a list of string keys paired with values of any type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenerioDatas : ScriptableObject
{
    [System.Serializable]
    public class KeyValue
    {
        public string Key { get; set; }
        public System.Object Value { get; set; }

        public KeyValue() { }
        public KeyValue(string key, System.Object value)
        {
            this.Key = key;
            this.Value = value;
        }
    }

    public string names;

    public List<KeyValue> datas = new List<KeyValue>();

    /// <summary>
    /// Every new instance starts with one entry, so names is set to "1".
    /// </summary>
    public ScenerioDatas()
    {
        datas.Add(new KeyValue("d0000", "set"));
        names = datas.Count.ToString();
    }
}

using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// One save file: values by key (float, int, bool, Vector3 or Quaternion), written as XML.
/// </summary>
public class SaveData {
	public class Entry {
		public string key;
		public object value;
	}

	private static XmlSerializer serializer = new XmlSerializer(typeof(SaveData), new System.Type[] { typeof(Vector3), typeof(Quaternion) });

	public string id;
	public List<Entry> entries = new List<Entry>();

	public SaveData() {
	}
	public SaveData(string id) {
		this.id = id;
	}

	public object this[string key] {
		get {
			Entry entry = entries.Find(e => e.key == key);
			return entry == null ? null : entry.value;
		}
		set {
			entries.RemoveAll(e => e.key == key);
			entries.Add(new Entry { key = key, value = value });
		}
	}

	public void Save(string path) {
		using (StreamWriter writer = new StreamWriter(path)) {
			serializer.Serialize(writer, this);
		}
	}

	// Returns null when there is no file at path.
	public static SaveData Load(string path) {
		if (!File.Exists(path)) return null;
		using (StreamReader reader = new StreamReader(path)) {
			return (SaveData)serializer.Deserialize(reader);
		}
	}
}

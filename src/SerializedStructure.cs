/*
 * Stores an object as a byte array made by BinaryFormatter, in a serializable field, so the object
 * can be kept in a form Unity serializes. Get rebuilds a new object from those bytes and casts it
 * to T, and the cast throws if the stored type does not match.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[System.Serializable]
public class SerializedStructure {
	
	public byte[] bytes;
	
	public SerializedStructure(object o) {
		Set(o);	
	}
	
	public void Set(object o) {
		BinaryFormatter bf 	= new BinaryFormatter();
		MemoryStream 	m 	= new MemoryStream();
		
		bf.Serialize(m, o);
		bytes = m.ToArray();
	}
	
	public T Get<T>() {
		BinaryFormatter bf 	= new BinaryFormatter();
		MemoryStream 	m	= new MemoryStream(bytes);
		
		return (T) bf.Deserialize(m);
	}
	
}

using UnityEngine;
using System.Collections.Generic;

public static class BaseBehavior {
	// Ouvintes de cada mensagem
	private static Dictionary<string, List<GameObject>> ouvintes = new Dictionary<string, List<GameObject>>();

	public static void AddListener(GameObject listener, string message) {
		if (!ouvintes.ContainsKey(message)) ouvintes[message] = new List<GameObject>();
		ouvintes[message].Add(listener);
	}

	/// <summary>
	/// Sends the message, with its value, to every live listener registered for it.
	/// </summary>
	public static void MySendMessage(string message, object value, MonoBehaviour sender) {
		List<GameObject> lista;
		if (!ouvintes.TryGetValue(message, out lista)) return;
		lista.RemoveAll(g => g == null);
		foreach (GameObject g in lista.ToArray()) g.SendMessage(message, value);
	}
}

/*
 * Enumerates the menu pages, with None meaning no page is selected.
 */
using UnityEngine;
using System.Xml.Serialization;


[System.Serializable]
public enum Page {
	None,
	Main,
	Options,
	Credits,
}

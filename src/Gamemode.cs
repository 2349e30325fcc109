/*
 * XML shape of a game mode: name and id attributes, an infinite flag, and its levels.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Gamemode")]
public class Gamemode
{
	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("id")]
	public int id;

	public bool isInfinite;

	[XmlArray("LevelCollector")]
	[XmlArrayItem("Level")]
	public LevelData[] Levels;
}

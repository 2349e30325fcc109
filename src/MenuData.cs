using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Menu")]

public class MenuData {
  //Attribute di identificammo del singolo menu
  [XmlAttribute("name")]
  public string name;

  /// <summary>
  /// The id encodes the menu's path in the tree, and the menu code parses it by character position.
  /// </summary>
  [XmlAttribute("id")]
  public string id;

  [XmlAttribute("isLocked")]
  public bool isLocked;

	//corrispettivi submenu con le opzioni selezionabili
	[XmlArray("MenuCollector")]
  [XmlArrayItem("Menu")]
  public MenuData[] subMenu;
}

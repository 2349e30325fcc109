/*
 * XML shapes for the Gradi document: a Collector list of Grado entries, each with an id, a name,
 * per-language names and an integer pointsNeeded.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Gradi")]
public class GradiCollection
{
    [XmlArray("Collector")]
    [XmlArrayItem("Grado")]
    public Grado[] gradi;
}

public class Grado
{
    public int id;
    public string name;
    [XmlArray("LanguageNames")]
    [XmlArrayItem("LanguageName")]
    public string[] names;
    public int pointsNeeded;
}

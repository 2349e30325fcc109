using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One path for the enemies: its points are offsets from the enemy's start position, flown in
/// order, and the last one lies behind the player.
/// </summary>
public class WaypointsData
{
    [XmlArray("Points")]
    [XmlArrayItem("Point")]
    public Vector3[] points;
}

[XmlRoot("Waypoints")]
public class WaypointsCollector
{
    [XmlArray("PathsList")]
    [XmlArrayItem("Path")]
    public WaypointsData[] pointsList;
}

using System.Xml.Serialization;
using UnityEngine;


/// <summary>
/// One enemy entry from XML. In the enemies XML it describes a kind of enemy: type is the prefab
/// index, Weapon a weapon index, MoveType the indices of its paths and Value the points it is worth
/// before GameGestor multiplies them. In a level's wave it places one enemy of kind id at
/// StartPosition, deltaTimeSpawn seconds after the previous one.
/// </summary>
public class EnemyData
{
    [XmlAttribute("id")]
    public int id;
    public int type;
    public int Life;
    public float Velocity;
    public int Weapon;
    [XmlArray("MoveTypes")]
    [XmlArrayItem("MoveType")]
    public int[] MoveType;
    public int NmaxInScreen;
    public int Value;
    //Spawn
    public Vector3 StartPosition;
    public float deltaTimeSpawn;
    public bool isLast;
    //Audio
    public string SoundMove;
    public string SoundChangeMove;
    public string SoundExplosion;
}

[XmlRoot("Enemies")]
public class EnemiesCollectorData
{
    [XmlArray("EnemiesList")]
    [XmlArrayItem("Enemy")]
    public EnemyData[] Enemies;
}

/*
 * XML shapes for the Players document: each Player under PlayersList carries an id attribute,
 * life, two speeds, a weapon number and four sound name strings.
 */
using System.Xml.Serialization;
using UnityEngine;


public class PlayerData
{
    [XmlAttribute("id")]
    public int id;
    public int Life;
    public float Velocity;
    public float angVelocity;
    public int Weapon;
    //Audio
    public string SoundMove;
    public string SoundChangeMove;
    public string SoundHit;
    public string SoundExplosion;


}

[XmlRoot("Players")]
public class PlayersCollectorData
{
    [XmlArray("PlayersList")]
    [XmlArrayItem("Player")]
    public PlayerData[] Players;
}

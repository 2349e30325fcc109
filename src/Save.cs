using System.Xml.Serialization;
using UnityEngine;

//STRUTTURA GENERALE

public class Save
{
    //Gamemode | STORY, MEMORY, SCEVERA                  -> generale 
    public int Gamemode;
    //Ship id                                            -> generale
    public int Ship;
    //Info dell'attuale livello
    public LevelSaveData Level;
    //Points                                            -> generale  <- serve per fare il check dei gradi (controllo continuo)
    public int Punti;
    public int nNemiciDistrutti;
    public int nNemiciFuggiti;
    public bool lastMapOfMode;

    /// <summary>
    /// Always replaces Level with a new LevelSaveData, so any earlier level data is dropped.
    /// lastMapOfMode is left unchanged.
    /// </summary>
    public void SetSave(int mode, int ship, int idMap, int ActualWave, int ActualEnemy, int points,int ndistrutti,int nfuggiti)
    {
        Level = new LevelSaveData();
        Gamemode = mode;
        Ship = ship;
        Level.id = idMap;
        Level.ActualWave = ActualWave;
        Level.ActualEnemy = ActualEnemy;
        Punti = points;
        nNemiciDistrutti = ndistrutti;
        nNemiciFuggiti = nfuggiti;
    }
}

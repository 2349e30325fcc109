using UnityEngine;

/// <summary>
/// An enemy kind ready for the spawner: the values of its EnemyData and the clips loaded from its
/// sound names. The hit sound is the explosion name read from the Hit folder. isLast is written by
/// the spawner before each spawn.
/// </summary>
public class EnemyLoadedData
{
    public int id;
    public int type;
    public int Life;
    public float Velocity;
    public int Weapon;
    public int[] MoveType;
    public int NmaxInScreen;
    public int Value;
    public bool isLast;

    //Audio
    public AudioClip SoundMove;
    public AudioClip SoundChangeMove;
    public AudioClip SoundHit;
    public AudioClip SoundExplosion;

    public EnemyLoadedData(EnemyData data)
    {
        id = data.id;
        type = data.type;
        Life = data.Life;
        Velocity = data.Velocity;
        Weapon = data.Weapon;
        MoveType = data.MoveType;
        NmaxInScreen = data.NmaxInScreen;
        Value = data.Value;
        isLast = data.isLast;

        SoundMove = Resources.Load<AudioClip>("Sounds/Movement/" + data.SoundMove);
        SoundChangeMove = Resources.Load<AudioClip>("Sounds/Movement/" + data.SoundChangeMove);
        SoundHit = Resources.Load<AudioClip>("Sounds/Hit/" + data.SoundExplosion);
        SoundExplosion = Resources.Load<AudioClip>("Sounds/Explosion/" + data.SoundExplosion);
    }
}

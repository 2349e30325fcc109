using UnityEngine;

/// <summary>
/// Drives one enemy ship while the game runs (started, not paused, not over): it flies its path at
/// its Velocity, shoots at the player while the player is in front of it, and reports to the game
/// manager and the voice when the player's shots destroy it or when it escapes at the end of its
/// path.
/// </summary>
public class EnemyBehaviour : MonoBehaviour
{
    public float Life;
    bool isLast;
    EnemyLoadedData enemyData;

    public WeaponBehaviour weapon;

    public AudioSource audioMove;
    public AudioSource audioChangeMove;
    public AudioSource audioExplosion;

    Vector3[] waypoints;
    int actualWaypoint;

    GameGestor gameg;
    PlayerBehaviour player;

    void Awake()
    {
        gameg = GameObject.FindGameObjectWithTag("Scripts").GetComponent<GameGestor>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBehaviour>();
    }

    void Update()
    {
        if (gameg.isStarted && !gameg.isPause && !gameg.isOver)
        {
            Move();
            Shooting();
        }
    }

    private void Move()
    {
        if (!audioMove.isPlaying)
            audioMove.Play();

        transform.position = Vector3.MoveTowards(transform.position, waypoints[actualWaypoint], enemyData.Velocity * Time.deltaTime);

        //Arrivato al waypoint passo al successivo, dopo l'ultimo il nemico è fuggito
        if (Vector3.Distance(transform.position, waypoints[actualWaypoint]) == 0f)
        {
            actualWaypoint++;
            if (actualWaypoint < waypoints.Length)
            {
                audioChangeMove.Play();
            }
            else
            {
                NemicoFuggito();
            }
        }
    }

    /// <summary>
    /// The ship faces -z, so the player is in front of it until the ship has flown past. Each bullet
    /// that the weapon's rate lets out is handed to the player for the radar and the dodge.
    /// </summary>
    private void Shooting()
    {
        if (player.transform.position.z < transform.position.z)
        {
            BulletBehaviour proiettile = weapon.ShotEnemy(player.gameObject);
            if (proiettile != null)
            {
                player.EnemyBulletFrom(proiettile);
            }
        }
    }

    void OnCollisionEnter(Collision c)
    {
        //Solo i colpi del giocatore (layer 9) danneggiano il nemico
        if (c.gameObject.layer == 9)
        {
            BulletBehaviour proiettile = c.gameObject.GetComponent<BulletBehaviour>();

            if (proiettile.isPlayer)
            {
                Life -= proiettile.Damage;
                Destroy(c.gameObject);

                if (Life <= 0)
                {
                    NemicoDistrutto();
                }
                else
                {
                    gameg.Vocal.PlayVoice_NemicoColpito();
                    audioExplosion.PlayOneShot(enemyData.SoundHit);
                }
            }
        }
    }

    void NemicoDistrutto()
    {
        gameg.EnemyDestroyed(enemyData.Value, isLast);
        gameg.Vocal.PlayVoice_DistruzioneNemico();
        audioExplosion.PlayOneShot(enemyData.SoundExplosion);
        RimuoviNemico();
    }

    void NemicoFuggito()
    {
        gameg.EnemyEscaped(isLast);
        RimuoviNemico();
    }

    //Il nemico esce dal conteggio e dalla lista dei nemici in scena
    void RimuoviNemico()
    {
        gameg.nNemiciOnScreen--;
        gameg.enemiesList.Remove(this);
        Destroy(gameObject);
    }

    /// <summary>
    /// The kind's data is shared by every enemy of the kind: Life and isLast are copied now, since
    /// hits change the one and the spawner rewrites the other for every spawn.
    /// </summary>
    public void SetEnemyData(EnemyLoadedData data)
    {
        enemyData = data;
        Life = data.Life;
        isLast = data.isLast;
    }

    /// <summary>
    /// The path's points are offsets from the start position.
    /// </summary>
    public void SetEnemyWaypoints(Vector3[] points, Vector3 start)
    {
        waypoints = new Vector3[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            waypoints[i] = start + points[i];
        }
        actualWaypoint = 0;
    }

    //bisogna chiamarla dopo SetEnemyData e dopo aver assegnato le audiosources e l'arma
    public void SetEnemyAudioSource()
    {
        audioMove.clip = enemyData.SoundMove;
        audioMove.playOnAwake = false;
        audioMove.loop = true;
        audioMove.volume = 0.1f;

        audioChangeMove.clip = enemyData.SoundChangeMove;
        audioChangeMove.playOnAwake = false;
        audioChangeMove.loop = false;

        audioExplosion.playOnAwake = false;
        audioExplosion.loop = false;

        weapon.SetAudioSource();
    }

    public void PauseAllAudioSource(bool pausa)
    {
        foreach (AudioSource source in new AudioSource[] { audioMove, audioChangeMove, audioExplosion, weapon.audioWeapon })
        {
            if (pausa)
                source.Pause();
            else
                source.UnPause();
        }
    }
}

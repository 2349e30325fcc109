using UnityEngine;
using System.Collections.Generic; //serve per le liste

/// <summary>
/// Drives the player's ship each frame: reads input, tracks incoming enemy shots, picks locked
/// targets, moves and fires. All gameplay work runs only while the game is started, not paused and
/// not over.
/// </summary>
public class PlayerBehaviour : MonoBehaviour
{
    public int id;

    public float Life;
    float MaxLife;

    public WeaponBehaviour weapon;

    float Velocity;
    float angVelocity;
    float maxInclin = 15.0f;

    public AudioSource audioMove;
    public AudioSource audioExplosion;
    public AudioSource audioIngaggio;

    AudioClip SoundMove;
    AudioClip SoundChangeMove;
    AudioClip SoundHit;
    AudioClip SoundExplosion;
    AudioClip SoundLockIn;

    float inpX;
    float inpShoot;
    int prevInpX;
    float TimeOverheat;
    float TimeCooling;
    public float actualWeaponHeatTime;
    bool isOverheated;

    List<GameObject> EnemiesIngaged = new List<GameObject>();
    List<BulletBehaviour> enemyBullets = new List<BulletBehaviour>();

    GameGestor gameg;

    public VocalGestorGame vocal;

    void Awake()
    {
        gameg = GameObject.FindGameObjectWithTag("Scripts").GetComponent<GameGestor>();
    }

	void Update () {
        
        // Every state other than "started, not paused, not over" silences the ship's loops, so
        // pausing also stops the lock-in and movement sounds.
        if((!gameg.isOver) && (!gameg.isPause) && gameg.isStarted)
        {
            GetInput();
            //Nemico in avvicinamento funzione Radar
            SchivaColpoNemico();

            // Rebuilt before Shooting so the target list reflects the current positions of the
            // enemies.
            Ingaggio();
            
            Move();
            Shooting(); //For us

        }
        else
        {
            StopSounds();
            if(gameg.isOver)
            {
                //Distruggi colpi rimasti non usato nella lvl infinita come controllo chiusura 
                //perchè potrebbero esserci colpi
                DestroyAllEnemyBullet();
            }
        }
    }


    private void GetInput()
    {
        inpX = Input.GetAxis("Horizontal");
        inpShoot = Input.GetAxisRaw("Fire1");
    }

    private void Move()
    {

        // A single "|" evaluates both sides; the result is the same as "||". Input pushing toward
        // a side the ship has already reached is ignored, so tilt and the change-direction sound
        // only happen while the ship is actually moving.
        if ((transform.position.x < gameg.maxX && inpX > 0) | (transform.position.x > -gameg.maxX && inpX < 0))
        {
            // Moves toward the edge on the input's side. For example, with maxX 10 and inpX -0.5
            // the target is x = -10 at half speed. MoveTowards never overshoots the edge.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(gameg.maxX * Mathf.Sign(inpX), transform.position.y, transform.position.z), Velocity * Mathf.Abs(inpX) * Time.deltaTime);
            InclinaNave(inpX);
            UpdateMoveVariables(inpX);
        }
    }

    private void InclinaNave(float x)
    {
        // Only the roll (z) changes, easing from the current roll; full input tilts toward
        // -x * maxInclin, e.g. -15 degrees for x = 1.
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x,transform.rotation.eulerAngles.y,Mathf.LerpAngle(transform.rotation.eulerAngles.z,-x*maxInclin,angVelocity));
    }

    private void UpdateMoveVariables(float x)
    {
        // The sound plays only when the sign flips. Releasing input resets to 0, so pushing the
        // same way again also counts as a change.
        if (x != 0)
        {
            int actualX = (int)Mathf.Sign(x);
            if (prevInpX != actualX)
            {
                prevInpX = actualX;
                SuonoCambioMovimento();
            }
        }
        else
        {
            prevInpX = 0;
        }
    }

    private void Ingaggio()
    {
        // Rebuilt from scratch every frame, so a target stays locked only while it is inside the
        // lock area.
        EnemiesIngaged.Clear(); //vecchia lista dei nemici ingaggiati rimossa

        if (gameg.enemiesList.Count > 0)
        {
            
            foreach (EnemyBehaviour obj in gameg.enemiesList)
            {
                if (obj != null)
                {
                    if (EnemyInTarget(obj.gameObject)) //Se è all'interno dell'area di blocco
                    {
                        EnemiesIngaged.Add(obj.gameObject);
                    }
                }
                else //Adaptive, troubleshooting di oggetti autodistruttisi per saturazione saldi hardware down
                {
                    Destroy(obj);
                }

            }
        }

        // Starts the looping lock-in sound when at least one enemy is in range and stops it when
        // none is.
        SuonoLockIn(EnemiesIngaged.Count > 0);
    }

    /// <summary>
    /// Heat model: each accepted shot adds weapon.rateo to actualWeaponHeatTime. Idle time removes
    /// heat at 1 per second. Once the heat reaches TimeOverheat, firing is blocked until the heat
    /// drains to 0 at the faster overheated rate.
    /// </summary>
    private void Shooting()
    {

        //Se il generatore è surriscaldato blocchiamo lo sparo
        if (!isOverheated) 
        {
            if(inpShoot != 0) //Sparo
            {
                // The check happens before the shot is added, so the final shot can push the heat
                // past TimeOverheat; the overheat then triggers on the next fire press.
                if(actualWeaponHeatTime < TimeOverheat) //Passo ultimo check del limite di surriscaldamento arma attuale
                {
                    //Se c'è un nemico nella lista<nemici ingaggiati> sparo verso di lui
                    if (EnemiesIngaged.Count > 0)
                    {
                        // Always aims at the first enemy in the list. Shot returns false while the
                        // weapon's own rate cooldown is active, and in that case no heat is added.
                        if (weapon.Shot(EnemiesIngaged[0]))
                        {
                            EnemyBehaviour nemico = EnemiesIngaged[0].GetComponent<EnemyBehaviour>();

                            // Judged from the damage this shot will deal, before the bullet hits.
                            // The enemy leaves the game list right away so the next frame locks
                            // onto a different target.
                            if (nemico.Life - weapon.damage <=0)
                            {
                                gameg.enemiesList.Remove(nemico);
                                EnemiesIngaged.RemoveAt(0);
                            }
                            //Update CounterShot
                            actualWeaponHeatTime += weapon.rateo;
                            //(UPDATE UI)
                            gameg.UpdateUIGuns(actualWeaponHeatTime / TimeOverheat);
                        }
                    }
                    else
                    {
                        if (weapon.Shot())
                        {
                            //Update CounterShot
                            actualWeaponHeatTime += weapon.rateo;
                            //(UPDATE UI)
                            gameg.UpdateUIGuns(actualWeaponHeatTime / TimeOverheat);
                        }

                    }
                   

                }
                else //Se il contatore arriva al limite 
                {
                    // Entered only while fire is held, so an overheat is detected only on a fire
                    // press.
                    isOverheated = true;

                    //Vocal OVERHEATED
                    vocal.PlayerWeaponOverheated();
                    //(UPDATE UI)
                    gameg.UpdateUIGuns(1);
                }
            }
            else //QuestoElse se non sparo
            {
                if (actualWeaponHeatTime > 0) //Se il contatore di surriscaldamento è maggiore di zero
                {
                    actualWeaponHeatTime -= Time.deltaTime;
                    //(UPDATE UI)
                    gameg.UpdateUIGuns(actualWeaponHeatTime / TimeOverheat);
                }
                else
                {
                    actualWeaponHeatTime = 0;
                }
            }

        }
        else //se il generatore è in overheated
        {
            
            // Drains the full TimeOverheat in TimeCooling seconds; with rateo 0.2, 1.0 of heat
            // clears in 1.8 s.
            actualWeaponHeatTime -= Time.deltaTime * (TimeOverheat / TimeCooling);
            gameg.UpdateUIGuns(actualWeaponHeatTime / TimeOverheat);

            if(actualWeaponHeatTime<=0)
            {
                isOverheated = false;
                //(UPDATE UI)
                gameg.UpdateUIGuns(0);
                //Vocal READY TO FIRE
                vocal.PlayerWeaponReadyToFire();

            }

        }
    }

    bool EnemyInTarget(GameObject obj)
    {
        bool result = false;

        if (obj != null) //Controllo per evitare errori di indicizzazione
        {
            // Strict bounds on both sides: an enemy exactly lockArea away is not locked. Only x is
            // compared, so depth is ignored.
            result = ((transform.position.x + weapon.lockArea) > obj.transform.position.x) && ((transform.position.x - weapon.lockArea) < obj.transform.position.x);
        }

        return result;
    }

    /// <summary>
    /// Registers an enemy bullet aimed at the player so SchivaColpoNemico can track it for a dodge
    /// and update the radar. This also plays the incoming-shot voice cue.
    /// </summary>
    public void EnemyBulletFrom(BulletBehaviour b)
    {
        enemyBullets.Add(b);

        vocal.RadarGestor(true, b.gameObject.transform.position, this.transform.position);

        vocal.PlayerVoice_ColpoNemicoInArrivo();

    }

    void SchivaColpoNemico()
    {
        //Aggiorno radar

        if (enemyBullets.Count>0)
        {
            // Removals are collected and applied after the loop, because changing enemyBullets
            // during the foreach would throw.
            List<BulletBehaviour> toRemove = new List<BulletBehaviour>();
            foreach (BulletBehaviour proiettile in enemyBullets)
            {
                if (proiettile != null)
                {
                    vocal.RadarGestor(false, proiettile.gameObject.transform.position, transform.position);

                    // The dodge succeeds once the ship leaves the band xStartPos ± lockArea around
                    // the firing x. Null entries are kept in the list.
                    if ((transform.position.x < proiettile.xStartPos - proiettile.lockArea) | (transform.position.x > proiettile.xStartPos + proiettile.lockArea))
                    { 
                        Debug.LogWarning("COLPO NEMICO EVITATO");
                        toRemove.Add(proiettile);
                        // Releases the bullet's homing target, so the bullet flies on straight
                        // instead of following the ship.
                        proiettile.BulletDeactivated();
                        //Vocal
                        vocal.PlayerVoice_ColpoNemicoSchivato();
                    }
                }
            }
            foreach (BulletBehaviour r in toRemove)
            {
                enemyBullets.Remove(r);
            }
        }
    }

    public void DestroyAllEnemyBullet()
    {
        foreach (BulletBehaviour proiettile in enemyBullets)
        {
            if (proiettile != null)
            {
                Destroy(proiettile.gameObject);
            }
        }
        enemyBullets.Clear();
    }

    void OnCollisionEnter(Collision c)
        {
 
            Debug.LogWarning("Player Colpito da: " + c.gameObject.name);

            //Controllo qualcosa mi abbia colpito nel layer CLN e destroy
            if (c.gameObject.layer == 9)
            {
                BulletBehaviour proiettile = c.gameObject.GetComponent<BulletBehaviour>();

                // The ship's own bullets do no damage but are still removed and destroyed below.
                if (!proiettile.isPlayer)
                {
                    Life -= proiettile.Damage;
                    

                    if (Life <= 0)
                    {
                        //Aggiorno ui della UIlife
                        gameg.UpdateLifeUI(0); //Per rendere realistica la rappresentazione a video

                        gameg.Level_Failed();

                        //stoppo suoni di movimento suono esplosione
                        StopSounds();
                        SuonoDistruzione();
                    }
                    else
                    {
                        SuonoColpito();

                        //Calcolo percentuale Vita
                        int percentualeVita = (int)((Life * 100) / MaxLife);

                        vocal.PlayerVoice_PlayerColpito(percentualeVita);

                        //Aggiorno ui della UIlife
                        float calculatedLife = Life / MaxLife;
                        gameg.UpdateLifeUI(calculatedLife);

                        //Invio evento boom alla nave
                        gameg.PlayerDamaged();
                    }
                }
                // Drops the bullet from dodge tracking so it is not handled a second time after it
                // has been destroyed.
                enemyBullets.Remove(proiettile);
                Destroy(c.gameObject);
            }

        }

    void StopSounds()
    {
        audioMove.Stop();
        audioExplosion.Stop();
        audioIngaggio.Stop();
    }

    void SuonoMovimento()
    {
        if (!audioMove.isPlaying)
            audioMove.Play();
    }
    /// <summary>
    /// Interrupts the move clip so the change-direction cue is not layered over it.
    /// </summary>
    void SuonoCambioMovimento()
    {
        audioMove.Stop();
        audioMove.PlayOneShot(SoundChangeMove);
    }
    void SuonoColpito()
    {
        audioExplosion.Stop();
        audioExplosion.PlayOneShot(SoundHit);
    }
    void SuonoDistruzione()
    {
        audioExplosion.PlayOneShot(SoundExplosion);
    }

    void SuonoLockIn(bool isIn)
    {
        if (isIn)
        {
            // Checked so the looping clip is not restarted every frame while targets stay locked.
            if (!audioIngaggio.isPlaying)
            {
                audioIngaggio.clip = SoundLockIn;
                audioIngaggio.loop = true;
                audioIngaggio.Play();
            }
        }
        else
        {
            audioIngaggio.Stop();
        }

    }

    /// <FUNZIONE> Imposta il player con dati esterni ai suoi
    ///
    /// <argomenti>
    /// 
    /// id -> identificativo del player attualmente selezionato
    /// lifePlayer -> vita del playerNUOVO
    /// weaponPlayer -> arma del player
    /// playerVelocity -> velocità del player
    /// playerAngVelocity -> valore di rotazione del player nelle curve in verticale
    /// soundMovePlayer -> suono per il movimento
    /// soundChangeMovePlayer -> suono del cambio del movimento, se la differenza p da sinistra a destra poi visevers
    /// soundHitPlayer -> suono di quando viene colpito il player
    /// soundlockIn -> suono nemici quando sono nella maxdistanza dalla nave IN
    /// soundExpPlayer -> suono dell'esplosione dell'sd
    /// 
    public void SetPlayerData(int idplayer, int lifePlayer, WeaponBehaviour weaponPlayer,float velocityPlayer, float angularvelocityplayer,
        AudioClip soundMovePlayer,AudioClip soundChangeMovePlayer, AudioClip soundHitPlayerIn, AudioClip soundLockIn,AudioClip soundExpPlayer)
    {
        id = idplayer;
        Life = lifePlayer;
        MaxLife = lifePlayer;
        weapon = weaponPlayer;
        weapon.isPlayer = true;
        Velocity = velocityPlayer;
        angVelocity = angularvelocityplayer;
        //Audio files
        SoundMove = soundMovePlayer;
        SoundChangeMove = soundChangeMovePlayer;
        SoundHit = soundHitPlayerIn;
        SoundExplosion = soundExpPlayer;
        SoundLockIn = soundLockIn;
        //Calcolo MaxTime Generatore
        TimeOverheat = weapon.rateo * 5;
        TimeCooling = weapon.rateo * 9;
    }

    //bisogna chiamarla dopo SetPlayerData perchè deve leggere i dati impostati anqui nel setNversi
    public void SetAudioSources()
    {
        audioMove.clip = SoundMove;
        audioMove.playOnAwake = false;
        audioMove.loop = false;
        audioMove.volume = 0.1f;

        audioIngaggio.playOnAwake = false;
        audioIngaggio.loop = false;
        audioIngaggio.volume = 0.1f;

        audioExplosion.playOnAwake = false;
        audioExplosion.loop = false;

        weapon.SetAudioSource();
    }
}

using UnityEngine;

/// <summary>
/// Fires bullets from 2 units ahead of itself, at most once per rateo seconds. Each bullet gets the
/// owner flag, speed, damage, lock area and firing x.
/// </summary>
public class WeaponBehaviour : MonoBehaviour
{

    //XML
    public int id;
    public float rateo;
    public int damage;
    public float vBullet;
    public float lockArea;

    public float prevShotTime;

    public AudioClip ShotClip;
    public AudioSource audioWeapon;

    public GameObject ShotPrefab;

    public bool isPlayer;

    /// <summary>
    /// Spara in base ai valori della sua struct, attenzione ai limiti d'uso
    /// </summary>
    public bool Shot()
    {
        bool hasShot = false;
        // Strictly greater: with rateo 0.2 and the last shot at t=1.0, the next shot is allowed
        // only after t=1.2.
        if (prevShotTime + rateo < Time.time)
        {
            hasShot = true;

            Vector3 posb = transform.forward * 2.0f + transform.position;

            GameObject bullet = Instantiate(ShotPrefab, posb, Quaternion.identity);


            if(isPlayer)
            {
                bullet.name = "BulletP"; //tag cambiato per migliore la gestione futura
            }
            else
            {
                bullet.name = "BulletE"; //tag cambiato per migliore la gestione futura
            }

            bullet.tag = "Bullet";
            // The player's collision handler depends on this layer.
            bullet.layer = 9;

            bullet.transform.rotation = transform.rotation;
            BulletBehaviour BtoAdd = bullet.AddComponent<BulletBehaviour>();
            SetBulletData(BtoAdd);
            PlayShotSound();
            prevShotTime = Time.time;

        }
        return hasShot;
    }

    /// <summary>
    /// Spara in base ai valori della sua struct, attenzione ai limiti d'uso
    /// TARGET by: IFORWARD
    /// </summary>
    public bool Shot(GameObject target)
    {
        bool hasShot = false;
        if (prevShotTime + rateo < Time.time)
        {
            hasShot = true;

            Vector3 posb = transform.forward * 2.0f + transform.position;

            GameObject bullet = Instantiate(ShotPrefab, posb, Quaternion.identity);



            if (isPlayer)
            {
                bullet.name = "BulletP"; //tag cambiato per migliore la gestione futura
            }
            else
            {
                bullet.name = "BulletE"; //tag cambiato per migliore la gestione futura
            }

            bullet.tag = "Bullet";
            bullet.layer = 9;

            bullet.transform.rotation = transform.rotation;
            BulletBehaviour BtoAdd = bullet.AddComponent<BulletBehaviour>();
            SetBulletData(BtoAdd, target);
            PlayShotSound();
            prevShotTime = Time.time;

        }
        return hasShot;
    }

    /// <summary>
    /// Spara in base ai valori della sua struct, attenzione ai limiti d'uso
    /// TARGET by: FORWARD
    /// </summary>
    public BulletBehaviour ShotEnemy(GameObject target)
    {
        BulletBehaviour BtoAdd = null;
        if (Time.time > prevShotTime + rateo)
        {

            Vector3 posb = transform.forward * 2.0f + transform.position;

            GameObject bullet = Instantiate(ShotPrefab, posb, Quaternion.identity);



            if (isPlayer)
            {
                bullet.name = "BulletP"; //tag cambiato per migliore la gestione futura
            }
            else
            {
                bullet.name = "BulletE"; //tag cambiato per migliore la gestione futura
            }

            bullet.tag = "Bullet";
            bullet.layer = 9;

            bullet.transform.rotation = transform.rotation;
            BtoAdd = bullet.AddComponent<BulletBehaviour>();
            SetBulletData(BtoAdd, target);
            PlayShotSound();
            prevShotTime = Time.time;

        }
        return BtoAdd;
    }

    //Funzione che riproduce in maniera semplice il suono dell'arma in questione
    void PlayShotSound()
    {
        audioWeapon.PlayOneShot(ShotClip);
    }

    //Metodo che setta i dati dell'arma dagli xml
    public void SetWeaponData(WeaponData data, AudioClip shot, GameObject bullet)
    {
        id = data.id;
        rateo = data.rateo;
        damage = data.damage;
        vBullet = data.bulletVelocity;
        lockArea = data.lockArea;
        //Audio
        ShotClip = shot;

        //Prefab
        ShotPrefab = bullet;

    }

    //Caricamento per type
    public void SetWeaponData(WeaponData data) 
    {
        id = data.id;
        rateo = data.rateo;
        damage = data.damage;
        vBullet = data.bulletVelocity;
        lockArea = data.lockArea;
        //Audio
        ShotClip = Resources.Load<AudioClip>("Sounds/Shooting/" + data.WeaponSound);
        if(ShotClip == null)
        {
            Debug.LogErrorFormat("Error: cant load shot clip from: {0}","Sounds/Shooting/" + data.WeaponSound);
        }
        //Prefab
        ShotPrefab = Resources.Load<GameObject>("Prefabs/Weapons/" + "Bullet" + data.typeofShot);
        if (ShotPrefab == null)
        {
            Debug.LogErrorFormat("Error: cant load shot prefab from: {0}", "Prefabs/Weapons/" + "Bullet" + data.typeofShot);
        }
    }

    //chiamare dopo SetWeaponData o solo se audioWeapon è gia stato inizializzato dalla creazione dell'oggetto o assegnato
    public void SetAudioSource()
    {
        audioWeapon.clip = ShotClip;
        audioWeapon.playOnAwake = false;
        audioWeapon.loop = false;
        audioWeapon.volume = 0.56f;
        audioWeapon.spatialBlend = 0.25f;
    }

    //Metodo per settare il propietario e le caratteristiche di un proiettile
    void SetBulletData(BulletBehaviour b)
    {
        // Stores the current x as the origin of the player's dodge band.
        b.SetBullet(isPlayer, vBullet, damage, lockArea,transform.position.x);
    }

    //Metodo per settare il propietario e le caratteristiche di un proiettile
    void SetBulletData(BulletBehaviour b,GameObject target)
    {
        b.SetBullet(isPlayer, vBullet, damage, lockArea, transform.position.x, target);
    }
}

using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{

    float speed;
    public float lockArea;
    public float xStartPos;

    public bool isPlayer;

    public int Damage;

    GameObject Target;

    Collider c;

    GameGestor gameg;

    /// <summary>
    /// Lifetime in seconds; Awake turns it into an absolute Time.time deadline.
    /// </summary>
    float destroyTime = 3f; //tempo di autodistruzione per inutilizzo del proiettile
    /// <summary>
    /// A delay before the collider is added, so a bullet does not collide as it spawns near the
    /// shooter.
    /// </summary>
    float activateCollsionTime = 0.1f; //tempo per l'attivazione della collisione,
                                       //dal giocatore piu difficilmente colpito del colpo stesso

    void Awake()
    {
        gameg = GameObject.FindGameObjectWithTag("Scripts").GetComponent<GameGestor>();
        destroyTime = Time.time + destroyTime; //calcolo autodistruzione a tempo
        activateCollsionTime = Time.time + activateCollsionTime; //Calcolo attivazione della collisione
    }


    void Update()
    {
        // Bullets stand still while the game is paused.
        if (gameg.isPause)
        {
            return;
        }

        // Hard bounds on z regardless of the timer.
        if (transform.position.z > 100 || transform.position.z < -20)
        { 
            Destroy(gameObject);
        }
        else
        {
            // A homing bullet is kept until its target is gone, then it is destroyed once the
            // deadline has passed.
            if (destroyTime > Time.time || (Target != null)) //se non ha ancora mirato il player
            {
                Move();
            }
            else
            {
                Destroy(gameObject);
            }

            // The collider is added once, after the delay.
            if ((activateCollsionTime < Time.time) &&  c == null)
            {
                c = gameObject.AddComponent<BoxCollider>();
            }
        }
    }

    void Move()
    {
        if (Target != null)
        {

            Debug.DrawRay(new Vector3(xStartPos + lockArea, transform.position.y, transform.position.z), Vector3.forward, Color.yellow);
            Debug.DrawRay(new Vector3(xStartPos - lockArea, transform.position.y, transform.position.z), Vector3.forward, Color.yellow);

            transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, speed * Time.deltaTime);
        }
        else
        {
            transform.position += speed * Time.deltaTime * transform.forward;
        }

    }

    public void BulletDeactivated()
    {
        Target = null;
        // Both timers start again from now, with the delays that Awake started from.
        destroyTime = Time.time + 3f; //calcolo autodistruzione a tempo
        activateCollsionTime = Time.time + 0.1f; //Calcolo attivazione della collisione
        // Later, the Update check can add a new collider once the collider time passes.
        Destroy(c); //distrugggio attuale collider
    }

    public void SetBullet(bool isPlayerShot, float v, int danno, float maxD, float StartPos)
    {
        isPlayer = isPlayerShot;
        speed = v;
        Damage = danno;
        lockArea = maxD;
        xStartPos = StartPos;
    }

    public void SetBullet(bool isPlayerShot, float v, int danno, float maxD, float StartPos, GameObject Object)
    {
        isPlayer = isPlayerShot;
        speed = v;
        Damage = danno;
        lockArea = maxD;
        xStartPos = StartPos;
        Target = Object;
    }
}

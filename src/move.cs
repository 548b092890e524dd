/*
 * Drives the player fighter. A click, a held Fire3 or a new touch on the ground sets a target
 * point on a horizontal plane at the player's height, and Update turns toward that point and moves
 * there until within 3 units. Update also keeps lives in the range 0 to 3, runs the special-button
 * cooldown and the 3-second block on ground clicks after a GUI press, and picks animations from
 * flags set by the collision handler and the coroutines. Collisions with tagged objects strike
 * enemies, freeze the player or collect coins saved to PlayerPrefs. Other objects reach it through
 * SendMessage to TocandoGUIs, Liberado and MenosVida.
 */
using UnityEngine;
using System.Collections;

public class move : MonoBehaviour
{

    public GameObject vidabarra;

    /// <summary>
    /// Lives. Update caps this at 3 and ends the round at 0 or below.
    /// </summary>
    public int vida;

    public GameObject recuperaeffect;

    public GameObject Derrota;

    public AudioSource socosound;

    public GUIText Displaydinheiro;

    public int dinheiro;

    public Transform Enemy;

    public Transform myTransform;

    /// <summary>
    /// Distance to the target measured after the previous movement step. Update moves the player
    /// only while it is above 3.
    /// </summary>
    public float destinationDistance;

    public Vector3 destinationPosition;

    public float moveSpeed;
    /// <summary>
    /// Set by hitting a Gelo object and cleared only by Liberado. While it is true, Update forces
    /// moveSpeed to 0 every frame.
    /// </summary>
    public bool congelado;

    public Transform ATK;

    public bool atkanim;

    public bool ataque;

	public bool MenosVelocidade;

    public GameObject projectile;

    /// <summary>
    /// Minimum seconds between heals in Recuperacao, checked against nextFire.
    /// </summary>
    public float fireRate = 0.01f;
    public bool meteoro;

    private float nextFire;

    public GameObject Mira;

    public GUITexture BotaoEspecial;

    public Color cor;

    /// <summary>
    /// Seconds left on the special-button cooldown. MeteorosAtivar sets it to cooldown, and Update
    /// counts it down to exactly 0.
    /// </summary>
    public float attackTimer;
    public float cooldown = 5f;
    /// <summary>
    /// Red, green, blue and alpha of the button tint used when the cooldown is 0.
    /// </summary>
    public float aa;
    public float aaa;
    public float aaaa;
    public float aaaaa;

    public float TimerM;

    public GUIText timermagia;

    /// <summary>
    /// While true, ground clicks and touches are ignored. Update clears it after tGUI seconds.
    /// </summary>
    public bool tocandoemGUIs;

    public float tGUI = 3;


    public void Awake()
    {
        Derrota = GameObject.Find("Derrota");

        // This uses the inspector reference. Start then replaces it with the one found by tag.
        timermagia.active = false;

        // Money persists between scenes through the Dinheiro key, which each coin pickup rewrites.
        dinheiro = PlayerPrefs.GetInt("Dinheiro");

        ATK.active = false;

    }

    // Use this for initialization
    public void Start()
    {
        myTransform = transform;

        // The target starts at the current position, so the player stands still until the first
        // click.
        destinationPosition = myTransform.position;

        vidabarra = GameObject.FindGameObjectWithTag("vidabara");

        timermagia = GameObject.FindGameObjectWithTag("timermagia").guiText;
        BotaoEspecial = GameObject.FindGameObjectWithTag("BotaoEspecial").guiTexture;

        Displaydinheiro = GameObject.FindGameObjectWithTag("Displaydinheiro").guiText;
    }
    // Update is called once per frame
    public void Update()
    {
        if (vida > 3)
            vida = 3;
        // Disabling the script stops Update, so the defeat message is sent once even though
        // Destroy waits 0.5 seconds.
        if (vida <= 0)
        {
            Derrota.SendMessage("Perdeu", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject, 0.5f);
            enabled = false;
        }
        // After a GUI press, tGUI counts from 3 down to 0. Ground input is then accepted again,
        // and the timer is reset for the next press.
        if (tocandoemGUIs == true)
        {
            tGUI -= Time.deltaTime;
            if (tGUI < 0)
                tGUI = 0;
            if (tGUI == 0)
            {
                tocandoemGUIs = false;
                tGUI = 3;
            }
        }

        // The clamp below makes the timer land on exactly 0, so this ready branch is reached. For
        // a cooldown of 5, the label shows 5, 4 and so on, and then the button returns to the
        // aa..aaaaa tint.
        if (attackTimer == 0)
        {
            cor = new Color(aa, aaa, aaaa, aaaaa);
            timermagia.active = false;
        }
        if (attackTimer > 0)
        { //se for maior q 0
            timermagia.active = true;
            timermagia.text = attackTimer.ToString("0");
            cor = new Color(0.5f, 0.5f, 0.5f, 0.2f);
            attackTimer -= Time.deltaTime;
            if (attackTimer < 0)
                attackTimer = 0;
        }

        BotaoEspecial.guiTexture.color = cor;
        Displaydinheiro.text = dinheiro.ToString();


        // This marks the click as a GUI press so the same click does not also send the player
        // there. Both specials start only when the cooldown is 0, and MeteorosAtivar restarts the
        // cooldown at once.
        if (Input.GetMouseButtonDown(0) && BotaoEspecial.HitTest(Input.mousePosition))
        {
            tocandoemGUIs = true;
            if (attackTimer == 0)
            {
                StartCoroutine(MeteorosAtivar());
                StartCoroutine(muralhadecristal());
            }
            
        }

        // The plane passes through the player's position and faces up, so the mouse ray meets the
        // ground at the player's height.
        Plane playerPlane = new Plane(Vector3.up, myTransform.position); // Conclui a rotação da Furi vs Mouse
        float hitdist = 0.0f;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if ( ataque == true)
        {
            animation.Play("rigAction_000");
        }
        if (MenosVelocidade == true)
        {
            moveSpeed = 75;
        }

        // Order matters: the freeze check comes after the slow check, so a player who is both
        // frozen and slowed stays at speed 0.
        if (congelado == true)
        {
            moveSpeed = 0;
        }

        if (moveSpeed == 0)
        {
            animation.CrossFade("rigAction"); // Anima parada
        }

       

		 // Below speed 50, collisions between layers 9 and 10 are turned off. A new ground click
		 // sets speed 150 and turns them back on.
		 if (moveSpeed < 50) {
			Physics.IgnoreLayerCollision(9, 10, true);
		}

        if (atkanim == true)
        {
            animation.CrossFade("rigAction_006");
        }


        // Later animation calls in the same frame win over earlier ones, so the run animation
        // overrides the idle crossfade whenever speed is above 1.
        if (moveSpeed > 1)
        {
            animation.Play("rigAction_008");
            animation["rigAction_008"].speed = 3;
        }

        // This uses last frame's distance and then measures again. Once within 3 units, speed
        // drops to 0 and movement stops until a new target is set.
        if (destinationDistance > 3)
            myTransform.position = Vector3.MoveTowards(myTransform.position,
                                                                  destinationPosition,
                                                               moveSpeed * Time.deltaTime);

        destinationDistance = Vector3.Distance(destinationPosition, myTransform.position); // Distancia do click até a furi

        if (destinationDistance < 3)
        {
            moveSpeed = 0; // Velocidade 0 se tiver perto
        }

        // Speed set here takes effect in the next frame's move step, after the slow and freeze
        // checks have run again.
        if (Input.GetButton("Fire3") && tocandoemGUIs == false) // Não aponta se pisar em uma GUI
        { // apenas se clicar no chão		

            moveSpeed = 150;
			Physics.IgnoreLayerCollision(9, 10, false);
            if (playerPlane.Raycast(ray, out hitdist))
            {
                destinationPosition = ray.GetPoint(hitdist);




                myTransform.rotation = Quaternion.LookRotation(destinationPosition - transform.position);
            }
        }
        // The outer loop repeats the inner loop once per touch, and each pass checks every touch's
        // phase. The target point comes from the same mouse-position ray built above, not from the
        // touch's own position.
        foreach (Touch touch in Input.touches)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began && tocandoemGUIs == false)
                {
                    moveSpeed = 150;
					Physics.IgnoreLayerCollision(9, 10, false);
                    // Casta a raiz
                    if (playerPlane.Raycast(ray, out hitdist))
                    {
                        destinationPosition = ray.GetPoint(hitdist);

                        myTransform.rotation = Quaternion.LookRotation(destinationPosition - transform.position);
                    }
                }
            }
        }
    } //FIM DO UPDATE



    /// <summary>
    /// After one second this sets ataque, which makes Update play the attack animation every frame
    /// until something clears it.
    /// </summary>
    public IEnumerator Atacando()
    {

        yield return new WaitForSeconds(1);

        ataque = true;

    } // FIM COROLINA

    /// <summary>
    /// This runs every physics step while the player is inside a Barreira trigger. Recuperacao's
    /// own rate limit decides whether a life is added.
    /// </summary>
    public void OnTriggerStay(Collider other)
    {
        Debug.Log("Funfouuuuuuuuuuuuuuuuuuuu");
        if (other.gameObject.tag == "Barreira")
        {
            Debug.Log("Funfouuuuuuuuuuuuuuuuuuuu");
            if (vida < 3)
            {
                Recuperacao();
                Debug.Log("Funfouuuuuuuuuuuuuuuuuuuu");
            }
        }
    }

    /// <summary>
    /// Unity runs this handler as a coroutine, so the one-second waits below do not block the
    /// frame. Each enemy tag stops the player and shows ATK for one second. Plain Enemy is
    /// destroyed after that second. Enemy2 and Enemy3 are sent back along their horizontal velocity
    /// with vertical speed zeroed, so (4, -1, 2) becomes (-4, 0, -2).
    /// </summary>
    public IEnumerator OnCollisionEnter(Collision collision)
    {

        if (collision.gameObject.tag == "Enemy")
        {
            atkanim = true;
            ATK.active = true;
            moveSpeed = 0;
            Destroy(collision.gameObject, 1);
            socosound.Play();
            yield return new WaitForSeconds(1); // Quai waitforsecond
            atkanim = false;
            ataque = false;
            ATK.active = false;
        }

        if (collision.gameObject.tag == "Enemy2")
        {
            atkanim = true;
            ATK.active = true;
            moveSpeed = 0;
            socosound.Play();
            collision.rigidbody.velocity = new Vector3(-collision.rigidbody.velocity.x, 0, -collision.rigidbody.velocity.z);
            yield return new WaitForSeconds(1); // Quai waitforsecond
            atkanim = false;
            ataque = false;
            ATK.active = false;

        }

        if (collision.gameObject.tag == "Enemy3")
        {

            atkanim = true;
            ATK.active = true;
            moveSpeed = 0;
            socosound.Play();
            collision.rigidbody.velocity = new Vector3(-collision.rigidbody.velocity.x, 0, -collision.rigidbody.velocity.z);
            yield return new WaitForSeconds(1); // Quai waitforsecond
            atkanim = false;
            ataque = false;
            ATK.active = false;

        }


        // The freeze lasts until Liberado is received.
        if (collision.gameObject.tag == "Gelo")
            congelado = true;

        // Coins add 1, 2 or 3 and are saved at once, so money collected is kept even if the round
        // is lost.
        if (collision.gameObject.tag == "Coinbronze")
        {
            dinheiro = dinheiro + 1;
            PlayerPrefs.SetInt("Dinheiro", dinheiro);
            Destroy(collision.gameObject);
        }

        if (collision.gameObject.tag == "Coinprata")
        {
            dinheiro = dinheiro + 2;
            PlayerPrefs.SetInt("Dinheiro", dinheiro);
            Destroy(collision.gameObject);
        }

        if (collision.gameObject.tag == "Coinouro")
        {
            dinheiro = dinheiro + 3;
            PlayerPrefs.SetInt("Dinheiro", dinheiro);
            Destroy(collision.gameObject);
        }

    } // FIM COROUTINE

    public void Liberado() // Recebe mensagens dos eventos de GUI
    {
        congelado = false;
    }

    /// <summary>
    /// Slows the player for five seconds. When the flag clears, moveSpeed stays at 75 until arrival
    /// or a new click changes it.
    /// </summary>
    public IEnumerator Lentidao()
    {
		MenosVelocidade = true;

        yield return new WaitForSeconds(5); // Quai waitforsecond

		MenosVelocidade = false;
    }

    /// <summary>
    /// Spawns the projectile one second after the press, at Mira's position and facing the player's
    /// direction.
    /// </summary>
    public IEnumerator muralhadecristal()
    {
        yield return new WaitForSeconds(1);

        Instantiate(projectile, Mira.transform.position, transform.rotation);
    }

    /// <summary>
    /// The cooldown starts before the wait, so a second press during this second already finds
    /// attackTimer above 0.
    /// </summary>
    public IEnumerator MeteorosAtivar()
    {
        attackTimer = cooldown;
        ataque = true;
        meteoro = true;

        yield return new WaitForSeconds(1); // Quai waitforsecond

        meteoro = false;
        ataque = false;
    }

    /// <summary>
    /// GUI scripts call this through SendMessage. It stops the player and blocks ground input for
    /// tGUI seconds.
    /// </summary>
    public void TocandoGUIs()
    {
        Debug.Log("Funfouuuuuuuuuuuuuuuuuuuu");
        moveSpeed = 0;
        tocandoemGUIs = true;
    }

    /// <summary>
    /// Each call takes one life and tells the bar. At 0 or below, Update reports the loss once.
    /// </summary>
    public void MenosVida()
    {
        vida = vida - 1;
        vidabarra.SendMessage("Dimunuirvida", SendMessageOptions.DontRequireReceiver);
    }

    public void Recuperacao()
    {
        // Heals at most once per fireRate seconds. A call at time 2.000 sets nextFire to 2.010,
        // and calls before then do nothing. Update caps the total at 3.
        if(Time.time > nextFire)
        {
                    nextFire = Time.time + fireRate;
        vida = vida + 1;
        vidabarra.SendMessage("Aumentarvida", SendMessageOptions.DontRequireReceiver);
        Instantiate(recuperaeffect, transform.position, transform.rotation);
            Debug.Log("Funfouuuuuuuuuuuuuuuuuuuu");
        }

        

    }


}

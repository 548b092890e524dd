using UnityEngine;
using System.Collections;

/// <summary>
/// Pause button and menu. The menu objects are shown only while paused is true.
/// </summary>
public class pause : MonoBehaviour
{
    public AudioSource soundResume;
    public AudioSource soundPause;

    public AudioListener listener;

    public bool paused;

    public GUITexture BotaoPause;

    public GameObject Pausedtext;
    public GameObject JanelaPaused;
    public GUITexture BackToMenu;
    public GUITexture Resume;

    public GameObject Player;

    public void Awake()
    {
        Pausedtext.active = false;
        JanelaPaused.active = false;
        BackToMenu.active = false;
        Resume.active = false;
    }

    public void Start()
    {
        AdvertisementHandler.Instantiate(

// Mude aqui o ID de IOS com o do seu App

"YOUR_AD_UNIT_ID",

AdvertisementHandler.AdvSize.BANNER,

                       AdvertisementHandler.AdvOrientation.PORTRAIT,

AdvertisementHandler.Position.CENTER_LEFT,

AdvertisementHandler.Position.TOP_CENTER,

// 6 - Size by dpi (true / false) => 300x250 Or 728x90 if true or 320x50 if false

false,

// 7 - className to set especial publisherId to an Activity (“” Default)

" ",

// 8 - Type of animation in

AdvertisementHandler.AnimationInType.ZOOM_INTO,

// 9 - Type of animation Out

AdvertisementHandler.AnimationOutType.ZOOM_OUT,

// 10 - Debug level

AdvertisementHandler.LevelOfDebug.Normal

);

        AdvertisementHandler.EnableAds();
        AdvertisementHandler.ShowAds();

    }

    public void Update()
    {

        // Looked up every frame, so a fighter spawned or replaced later is still reached. After a
        // defeat there is none, and the menu still works.
        Player = GameObject.FindGameObjectWithTag("Player");

        if (Input.GetMouseButtonDown(0) && BotaoPause.HitTest(Input.mousePosition) && paused == false) // Pausa
        {
            // Stops the fighter so the tap on the button is not taken as a move order.
            if (Player != null)
                Player.SendMessage("TocandoGUIs", SendMessageOptions.DontRequireReceiver);

            paused = true;
            soundPause.Play();

            // Pausing is delayed by StopAudio so the pause sound can start before the listener is
            // muted.
            StartCoroutine(StopAudio());

        }

        else if (Input.GetMouseButtonDown(0) && BotaoPause.HitTest(Input.mousePosition) && paused == true)
        {
            if (Player != null)
                Player.SendMessage("TocandoGUIs", SendMessageOptions.DontRequireReceiver);

            paused = false;
            listener.enabled = true;
            soundPause.Play();
            Time.timeScale = 1;

            Pausedtext.active = false;
            JanelaPaused.active = false;
            BackToMenu.active = false;
            Resume.active = false;

        }

        if (Input.GetMouseButtonDown(0) && Resume.HitTest(Input.mousePosition) && paused == true) // Resume
        {
            if (Player != null)
                Player.SendMessage("TocandoGUIs", SendMessageOptions.DontRequireReceiver);

            paused = false;
            listener.enabled = true;
            soundResume.Play();
            Time.timeScale = 1;

            Pausedtext.active = false;
            JanelaPaused.active = false;
            BackToMenu.active = false;
            Resume.active = false;

        }

        if (Input.GetMouseButtonDown(0) && BackToMenu.HitTest(Input.mousePosition) && paused == true) // Volta ao menu
        {

            PlayerPrefs.SetInt("NumeroDoLoad", 1);
            Application.LoadLevel("NarutoLoading");

            paused = false;
            listener.enabled = true;
            soundResume.Play();
            // timeScale is global and carries over into the loaded scene, so it must go back to 1
            // here.
            Time.timeScale = 1;




            Pausedtext.active = false;
            JanelaPaused.active = false;
            BackToMenu.active = false;
            Resume.active = false;

        }

    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so this wait has to finish before timeScale is set to 0.
    /// After that it would never end.
    /// </summary>
    public IEnumerator StopAudio()
    {
        yield return new WaitForSeconds(0.1f);
        if (paused == false)
            yield break;
        listener.enabled = false;
        Time.timeScale = 0;

        Pausedtext.active = true;
        JanelaPaused.active = true;
        BackToMenu.active = true;
        Resume.active = true;
    }

} // FIM DO PAUSE.CS

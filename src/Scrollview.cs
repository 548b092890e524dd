using UnityEngine;

/// <summary>
/// Character-select carousel. numberslide picks one of four slots, 2 to 5, each with its own
/// preview camera and unlock price.
/// </summary>
public class Scrollview : MonoBehaviour
{

    public AudioSource soundBotaoLeft;

    public GUIText MoedasParaAbrirPlayer;

    public Color cor;

    public float numberslide;

    public GUITexture BotaoRight;
    public GUITexture BotaoLeft;

    public Camera cam1;
    public Camera cam2;
    public Camera cam3;
    public Camera cam4;

    public GUITexture naruto;
    public GameObject narutogb;

    public GUITexture sasuke;
    public GameObject sasukegb;

    public GUITexture kakashi;
    public GameObject kakashigb;

    public GUITexture tobirama;
    public GameObject tobiramagb;

    public GUITexture newchar1;
    public GameObject newchar12;

    public GUITexture newchar2;
    public GameObject newchar22;

    public GUITexture newchar3;
    public GameObject newchar33;

    public void Awake()
    {

        // Starts from the saved selection, the slot that Update writes back every frame.
        numberslide = PlayerPrefs.GetInt("NumerodaPosDoSlideDePlayers");



        cam2.active = false;
        cam1.active = false; // camera filmando que n aparece, nem os gbs da camera
        cam3.active = false; // camera filmando que n aparece, nem os gbs da camera
        cam4.active = false;

        MoedasParaAbrirPlayer = GameObject.Find("MoedasParaAbrirPlayer").guiText;
    }

    public void Update()
    {

        PlayerPrefs.SetInt("NumerodaPosDoSlideDePlayers", (int)numberslide);




        // Every portrait is dimmed and set to its base size first. The branch below then brightens
        // and enlarges only the selected one.
        naruto.guiTexture.color = cor;
        sasuke.guiTexture.color = cor;
        kakashi.guiTexture.color = cor;
        tobirama.guiTexture.color = cor;

        cor = new Color(0.5f, 0.5f, 0.5f, 0.2f);

        naruto.transform.localScale = new Vector3(0.1f, 0.23f, 0.1f);
        sasuke.transform.localScale = new Vector3(0.1f, 0.23f, 0.1f);
        kakashi.transform.localScale = new Vector3(0.1f, 0.23f, 0.1f);
        tobirama.transform.localScale = new Vector3(0.1f, 0.23f, 0.1f);

        
       
        // Wraps the slot around both ends. Stepping right from 5 gives 6, which becomes 2, and
        // stepping left from 2 gives 1, which becomes 5.
        if (numberslide > 5)
            numberslide = 2;

        if (numberslide < 2)
            numberslide = 5;

        // Slot 2 costs 400 coins and shows the preview from cam3.
        if (numberslide == 2) // fogo, natu
        {
            MoedasParaAbrirPlayer.text = "400";
            Sasuke();

           

            sasuke.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            naruto.guiTexture.color = cor;
            kakashi.guiTexture.color = cor;
            tobirama.guiTexture.color = cor;
            sasuke.transform.localScale = new Vector3(0.11f, 0.28f, 0.15f);


        }
        // Slot 3 shows no price and uses cam1.
        if (numberslide == 3) // gelo, naruto
        {
            MoedasParaAbrirPlayer.text = " ";
            Naruto();

           
            naruto.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            sasuke.guiTexture.color = cor;
            kakashi.guiTexture.color = cor;
            tobirama.guiTexture.color = cor;
            naruto.transform.localScale = new Vector3(0.11f, 0.28f, 0.15f);
        }
        // Slot 4 costs 100 coins and uses cam2.
        if (numberslide == 4) // terra, kaka
        {
            MoedasParaAbrirPlayer.text = "100";
            Kakashi();

            kakashi.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            naruto.guiTexture.color = cor;
            sasuke.guiTexture.color = cor;
            tobirama.guiTexture.color = cor;
            kakashi.transform.localScale = new Vector3(0.11f, 0.28f, 0.15f);
        }
        // Slot 5 costs 200 coins and uses cam4.
        if (numberslide == 5) // ar, tobirama
        {
            MoedasParaAbrirPlayer.text = "200";
            Tobirama();

            tobirama.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            naruto.guiTexture.color = cor;
            kakashi.guiTexture.color = cor;
            sasuke.guiTexture.color = cor;
            tobirama.transform.localScale = new Vector3(0.11f, 0.28f, 0.15f);
        }

        // Clicks are handled after drawing, so a change shows from the next frame, once the wrap
        // above has run.
        if (Input.GetMouseButtonDown(0) && BotaoRight.HitTest(Input.mousePosition)) // Passar eixo
        {
            soundBotaoLeft.Play();
            numberslide = numberslide + 1;

        }

        if (Input.GetMouseButtonDown(0) && BotaoLeft.HitTest(Input.mousePosition)) // Voltar eixo
        {
            soundBotaoLeft.Play();
            numberslide = numberslide - 1;

        }

        // Tapping a portrait jumps straight to its slot instead of stepping.
        if (Input.GetMouseButtonDown(0) && naruto.HitTest(Input.mousePosition)) // apertar em personagem e colocalo no meio da posição
        {
            soundBotaoLeft.Play();
            numberslide = 3;

        }
        if (Input.GetMouseButtonDown(0) && sasuke.HitTest(Input.mousePosition)) // Colocar elemento especifico no centro da view
        {
            soundBotaoLeft.Play();
            numberslide = 2;

        }
        if (Input.GetMouseButtonDown(0) && kakashi.HitTest(Input.mousePosition))
        {
            soundBotaoLeft.Play();
            numberslide = 4;

        }
        if (Input.GetMouseButtonDown(0) && tobirama.HitTest(Input.mousePosition))
        {
            soundBotaoLeft.Play();
            numberslide = 5;

        }

    }


    public void OnGUI()
    {
        
        
    }

    /// <summary>
    /// Each of these four methods turns on exactly one preview camera and turns off the other
    /// three.
    /// </summary>
    public void Naruto()
    {
        cam1.active = true; // camera filma naruto
        cam2.active = false; // camera filmando que n aparece, nem os gbs da camera
        cam3.active = false; // camera filmando que n aparece, nem os gbs da camera
        cam4.active = false;

    }

    public void Kakashi()
    {
        cam2.active = true; // camera filma kaka
        cam1.active = false; // camera filmando que n aparece, nem os gbs da camera
        cam3.active = false; // camera filmando que n aparece, nem os gbs da camera
        cam4.active = false;
    }

    public void Sasuke()
    {
        cam3.active = true; // camera filma sasuke
        cam2.active = false; // camera filmando que n aparece, nem os gbs da camera
        cam1.active = false; // camera filmando que n aparece, nem os gbs da camera
        cam4.active = false;
    }


    public void Tobirama()
    {
        cam4.active = true; // camera filma tobirama
        cam2.active = false; // camera filmando que n aparece, nem os gbs da camera
        cam3.active = false; // camera filmando que n aparece, nem os gbs da camera
        cam1.active = false;
    }

}

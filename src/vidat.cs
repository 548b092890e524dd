/*
 * Draws two on-screen buttons on each GUI pass; clicking one passes +1 or -3 to vidac.addcoracao.
 */
using UnityEngine;

public class vidat : MonoBehaviour
{
    public Vidacoracao vidac;

    public void Start()
    {

    }

    public void Update()
    {

    }

    public void OnGUI()
    {
        // Both buttons sit at two thirds of the screen width, stacked one and two tenths of the
        // width below a quarter height.
        if (GUI.Button(new Rect(Screen.width / 1.5f, Screen.height / 4f + (Screen.width / 10), 100, 25), "Add Mais coracao"))
            vidac.addcoracao(1);
        if (GUI.Button(new Rect(Screen.width / 1.5f, Screen.height / 4f + (Screen.width / 10) * 2, 100, 25), "menos vida"))
            vidac.addcoracao(-3);
    }
}

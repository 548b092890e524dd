using UnityEngine;

/// <summary>
/// Hearts on the life bar. coracoes of the coracao images are shown, the others are hidden.
/// </summary>
public class Vidacoracao : MonoBehaviour
{
    public GUITexture[] coracao;

    public int coracoes = 3;

    public void addcoracao(int quantos)
    {
        coracoes = coracoes + quantos;
        if (coracoes > coracao.Length)
            coracoes = coracao.Length;
        if (coracoes < 0)
            coracoes = 0;

        for (int i = 0; i < coracao.Length; i++)
            coracao[i].active = i < coracoes;
    }

    // Mensagens do move.cs
    public void Aumentarvida()
    {
        addcoracao(1);
    }

    public void Dimunuirvida()
    {
        addcoracao(-1);
    }
}

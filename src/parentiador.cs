using UnityEngine;

/// <summary>
/// Keeps this object on the player's position every frame. Rotation is not copied.
/// </summary>
public class parentiador : MonoBehaviour
{
    public Transform target; // the enemy's target


   



    public void Start()
    {


        target = GameObject.FindWithTag("Player").transform;//Find target aqui pq se colocar no Update vai ficar chamando a todo frame 


        
       

    }

    public void Update()
    {
       this.gameObject.transform.position = target.transform.position; //serve para que a movimentação do inimigo 1 seja igual a do inimigo 2, se movendo ao mesmo tempo, para evitar os erros qu jà teve
        
    }

}

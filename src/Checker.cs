/*
 * Handles trigger hits for a child of the object carrying Snake. With shield set, any Border it
 * enters is destroyed. Otherwise entering a Tail or Border sets Snake.isDied, plays the Die sound
 * and starts GameManager.GameOver, once only, because havePermission never turns back on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Checker : MonoBehaviour {
    public static Checker Instanse;
    public bool shield;
    private Snake snakeComponent;

    private bool havePermission = true;

    void Awake (){
        Instanse = this;
        snakeComponent = transform.parent.GetComponent<Snake>();
    }

    void OnTriggerEnter2D(Collider2D collision){
        if(shield && collision.tag == "Border"){
            Destroy(collision.gameObject);
        }else if(collision.tag == "Tail" || collision.tag == "Border"){
            if(havePermission){
                snakeComponent.isDied = true;
                havePermission = false;
                AudioManager.Instanse.PlayShotSound("Die");
                GameManager.Instanse.GameOver ();
            }
        }
    }
}

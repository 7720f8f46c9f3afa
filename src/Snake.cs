using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The snake's head. It steps one unit every tenth of a second of game time, turns on the arrow
/// keys, drags its tail behind it and picks up food and power-ups. Checker, on its first child,
/// ends the game.
/// </summary>
public class Snake : MonoBehaviour {
    [HideInInspector]
    public bool isDied;
    public GameObject tailPrefab;

    private Vector2 direction = Vector2.up;
    private List<Transform> tail = new List<Transform>();
    private bool ate = false;
    private float stepTime = 0.1f;
    private float timerPowerTime = 5f;

    void Start () {
        // DataManager fields live across scene loads, so a new game starts with the timer off.
        DataManager.IfTimerOn = false;
        StartCoroutine(MoveSnake());
    }

    void Update () {
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            Turn(Vector2.up);
        } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            Turn(Vector2.down);
        } else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            Turn(Vector2.left);
        } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
            Turn(Vector2.right);
        }
    }

    void Turn (Vector2 newDirection) {
        // The snake cannot turn straight back into its own tail.
        if (newDirection != -direction) {
            direction = newDirection;
        }
    }

    IEnumerator MoveSnake () {
        while (!isDied) {
            // WaitForSeconds runs on scaled time, so pause stops the snake; the timer halves its speed.
            yield return new WaitForSeconds(DataManager.IfTimerOn ? stepTime * 2 : stepTime);
            if (!isDied) {
                Move();
            }
        }
    }

    void Move () {
        Vector2 lastPosition = transform.position;
        transform.position = lastPosition + direction;
        if (DataManager.GameMode == 0) {
            WrapAtScreenEdge();
        }

        // After eating, a new piece fills the cell the head left; otherwise the last piece moves there.
        if (ate) {
            GameObject piece = Instantiate(tailPrefab, lastPosition, Quaternion.identity);
            tail.Insert(0, piece.transform);
            ate = false;
        } else if (tail.Count > 0) {
            Transform lastPiece = tail[tail.Count - 1];
            lastPiece.position = lastPosition;
            tail.RemoveAt(tail.Count - 1);
            tail.Insert(0, lastPiece);
        }
    }

    /// <summary>
    /// Endless mode: a head past an edge of the screen comes back in at the opposite edge, on the
    /// outermost whole-unit cell.
    /// </summary>
    void WrapAtScreenEdge () {
        GameManager game = GameManager.Instanse;
        Vector2 headPosition = transform.position;
        if (headPosition.x > game.rightPos.x) {
            headPosition.x = Mathf.Ceil(game.leftPos.x);
        } else if (headPosition.x < game.leftPos.x) {
            headPosition.x = Mathf.Floor(game.rightPos.x);
        }
        if (headPosition.y > game.topPos.y) {
            headPosition.y = Mathf.Ceil(game.bottomPos.y);
        } else if (headPosition.y < game.bottomPos.y) {
            headPosition.y = Mathf.Floor(game.topPos.y);
        }
        transform.position = headPosition;
    }

    void OnTriggerEnter2D (Collider2D other) {
        switch (other.tag) {
            case "Food":
                Destroy(other.gameObject);
                ate = true;
                DataManager.SCORE++;
                GameManager.Instanse.DisplayCurrantScore();
                AudioManager.Instanse.PlayShotSound("Eat");
                // Arcade maps place all their food when they are built.
                if (!DataManager.IsArcadeMode) {
                    Map.Instanse.GenerateFood();
                }
                break;

            case "Magnet":
                Destroy(other.gameObject);
                MagneticAttractor.Instanse.snakeHead = transform;
                MagneticAttractor.Instanse.isAttract = true;
                AudioManager.Instanse.PlayShotSound("PowerComplate");
                break;

            case "Timer":
                Destroy(other.gameObject);
                StartCoroutine(TimerPowerUp());
                break;

            case "Diamond":
                Destroy(other.gameObject);
                DataManager.HowManyDiamond++;
                PlayerPrefs.SetInt("TOTALDIAMOND", DataManager.HowManyDiamond);
                AudioManager.Instanse.PlayShotSound("PowerComplate");
                break;
        }
    }

    IEnumerator TimerPowerUp () {
        DataManager.IfTimerOn = true;
        AudioManager.Instanse.PlayShotSound("ClockSound");
        yield return new WaitForSeconds(timerPowerTime);
        DataManager.IfTimerOn = false;
        AudioManager.Instanse.StopShotSound();
        AudioManager.Instanse.PlayShotSound("PowerComplate");
    }
}

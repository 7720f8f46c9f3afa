/*
 * Destroys this tile when it leaves every camera's view while lying below the snake head. The
 * object named "Head" is looked up again every frame, so the reference follows whichever head
 * currently exists.
 */
using UnityEngine;

public class TileDestroyer : MonoBehaviour
{
  public Transform snakeHead;

  // Use this for initialization
  private void Start()
  {
    snakeHead = GameObject.Find("Head").GetComponent<Transform>();
  }

  // Update is called once per frame
  void Update()
  {
    snakeHead = GameObject.Find("Head").GetComponent<Transform>();
  }

  private void OnBecameInvisible()
  {
    if (this.gameObject != null && snakeHead != null)
    {
      if (this.transform.position.y < snakeHead.position.y)
      {
        Destroy(this.gameObject);
      }
    }
  }
}

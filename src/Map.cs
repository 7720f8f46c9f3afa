/*
 * Builds the play field for a round. Awake spawns the snake head and applies the skin chosen by
 * DataManager.SnakeIndex to the head, the tail prefab and the food prefab. In arcade mode, Awake
 * then loads a random map text resource, and GenerateTiles walks its characters as a grid, placing
 * tiles, side and center covers, food and power-ups. In the other mode, Start places one food at a
 * random free spot inside GameManager's bounds. A shared X/Y cursor, a flag for placing the head
 * once and the last cover names per side carry state between these steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour
{
  public static Map Instanse;

  public GameObject gameManager;
  public GameObject SnakeHeadPrefab;
  public GameObject SnakeTailPrefab;
  [Space]
  public GameObject FoodPrefab;
  public GameObject MagnetPrefab;
  public GameObject TimerPrefab;
  public GameObject DiamondPrefab;
  public GameObject TilePrefab;

  [Space]
  [Header("Map 1")]
  public GameObject[] Map1LeftCover;
  public GameObject[] Map1RightCover;
  [Header("Map 2")]
  public GameObject[] Map2LeftCover;
  public GameObject[] Map2RightCover;
  public GameObject[] Map2CenterCover;
  [Header("Map 3")]
  public GameObject[] Map3LeftCover;
  public GameObject[] Map3RightCover;
  public GameObject[] Map3CenterCover;
  [Header("Map 4")]
  public GameObject[] Map4LeftCover;
  public GameObject[] Map4RightCover;
  public GameObject[] Map4CenterCover;
  [Header("Map 5")]
  public GameObject[] Map5LeftCover;
  public GameObject[] Map5RightCover;
  public GameObject[] Map5CenterCover;

  [Space]
  public RuntimeAnimatorController[] animatorController;

	public Sprite[] snakeTailSprite;

	public Material[] explosionParticleMat;

  /// <summary>
  /// These fields form the grid cursor in world units. Each cell character moves X right by one,
  /// and ';' moves Y up a row and resets X to -12, so the map is laid out row by row upward from y
  /// = -20.
  /// </summary>
  private float XPos = -12;
  private float YPos = -20;
  private GameObject SnakeHead;

  private string MapLogic;
  private string MapName;
  /// <summary>
  /// Only the first 'P' in the map positions the head. Any later 'P' is treated as an empty cell.
  /// </summary>
  private bool PlaceSnakeHead = true;
  private int startPosY;
  private int endPosY;

  private void Awake()
  {
    Instanse = this;
    // The head exists before GenerateTiles moves it to the first 'P' cell.
    SnakeHead = Instantiate(SnakeHeadPrefab, new Vector3(-2, -6, 0), Quaternion.identity);
    SnakeHead.name = "Head";
		// The head's second child and the tail prefab's first child must each carry a
		// ParticleSystemRenderer, or these lookups fail.
		SnakeHead.transform.GetChild(1).gameObject.GetComponent<ParticleSystemRenderer>().material = explosionParticleMat[DataManager.SnakeIndex];
    SnakeHead.GetComponent<Animator>().runtimeAnimatorController = animatorController[DataManager.SnakeIndex];
    // These lines change the prefab assets themselves, so tails and food created from them later
    // carry the selected sprite and material.
    SnakeTailPrefab.GetComponent<SpriteRenderer>().sprite = snakeTailSprite[DataManager.SnakeIndex];
		SnakeTailPrefab.transform.GetChild(0).gameObject.GetComponent<ParticleSystemRenderer>().material = explosionParticleMat[DataManager.SnakeIndex];
    FoodPrefab.GetComponent<SpriteRenderer>().sprite = snakeTailSprite[DataManager.SnakeIndex];
    SnakeHead.GetComponent<Snake>().tailPrefab = SnakeTailPrefab;
    // Only arcade mode builds a map here. Classic mode skips the map and spawns food in Start
    // instead.
    if (DataManager.IsArcadeMode)
    {
      GetMapFileText();
    }
  }

  private void SetupCamera()
  {
  }

  public void GetMapFileText()
  {
    MapName = DataManager.GetMapFileName();

    // A pick that repeats the last map is retried through recursion. With five maps, each retry
    // succeeds with a chance of 4 in 5.
    if (MapName != DataManager.LastMapFileName)
    {
      DataManager.LastMapFileName = MapName;
      MapLogic = LoadTextFileAsResource(MapName);
      // The camera is pointed at the head before the tiles are built, and GenerateTiles then moves
      // the head to its start cell.
      Camera.main.GetComponent<SmoothFollow2D>().target = SnakeHead.transform;
      SetupCamera();
      GenerateTiles();
    }
    else
    {
      GetMapFileText();
    }
  }

  // Use this for initialization
  void Start()
  {
    if (!DataManager.IsArcadeMode)
    {
      GenerateFood();
    }
  }

  public void GenerateTiles()
  {
    for (int i = 0; i < MapLogic.Length; i++)
    {
      if (i == 0)
      {
        // Both checks run before the switch, so the last character's own row change is not
        // counted. Starting from y = -20, startPosY is 20, and if the cursor reaches y = 10,
        // YMapPos = (20 + 10) / 2 = 15, using integer division.
        startPosY = Mathf.Abs((int)YPos);
      }
      else if (i == MapLogic.Length - 1)
      {
        endPosY = (int)YPos;
        DataManager.YMapPos = (startPosY + endPosY) / 2;
      }

      // Characters with no case, such as line breaks, place nothing and do not move the cursor.
      // 'I' and 'P' leave a cell empty but still advance X.
      switch (MapLogic[i])
      {
        case 'P':
          if (PlaceSnakeHead)
          {
            SnakeHead.transform.position = new Vector2(XPos, YPos);
            PlaceSnakeHead = false;
          }

          XPos++;
          break;
        case 'L':
          GenerateTileCover(new Vector3(XPos, YPos, 0), 'L');
          XPos++;
          break;
        case 'R':
          GenerateTileCover(new Vector3(XPos, YPos, 0), 'R');
          XPos++;
          break;
         case 'C':
          GenerateTileCover(new Vector3(XPos, YPos, 0), 'C');
          XPos++;
          break;
        case 'O':
          // Tiles and covers are parented under this object, while food and power-ups are created
          // at the scene root.
          GameObject tile = Instantiate(TilePrefab, new Vector3(XPos, YPos, 0), Quaternion.identity);
          tile.transform.parent = this.gameObject.transform;
          XPos++;
          break;
        case 'I':

          XPos++;
          break;
        case 'F':
          Instantiate(FoodPrefab, new Vector3(XPos, YPos, 0), Quaternion.identity);
          XPos++;
          break;
        case 'S':
          GenerateSpawn(new Vector3(XPos, YPos, 0));
          XPos++;
          break;
        case ';':
          YPos++;
          XPos = -12;
          break;
      }
    }
  }

  private void GenerateTileCover(Vector2 coverPos, char side)
  {
    // Map1 has no center array, so a 'C' in Map1 places nothing, and an unknown MapName places
    // nothing at all.
    switch (MapName)
    {
      case "Map1":
        switch (side)
        {
          case 'R':
            RandomCoverObjectSelect(Map1RightCover, coverPos, 'R');            
            break;
          case 'L':
            RandomCoverObjectSelect(Map1LeftCover, coverPos, 'L');
            break;            
        }
        break;
      case "Map2":
        switch (side)
        {
          case 'R':
            RandomCoverObjectSelect(Map2RightCover, coverPos, 'R');
            break;
          case 'L':
            RandomCoverObjectSelect(Map2LeftCover, coverPos, 'L');
            break;
          case 'C':            
            RandomCoverObjectSelect(Map2CenterCover, coverPos, 'C');
            break;
        }
        break;
      case "Map3":
        switch (side)
        {
          case 'R':
            RandomCoverObjectSelect(Map3RightCover, coverPos, 'R');
            break;
          case 'L':
            RandomCoverObjectSelect(Map3LeftCover, coverPos, 'L');
            break;
          case 'C':
            RandomCoverObjectSelect(Map3CenterCover, coverPos, 'C');
            break;
        }
        break;
      case "Map4":
        switch (side)
        {
          case 'R':
            RandomCoverObjectSelect(Map4RightCover, coverPos, 'R');
            break;
          case 'L':
            RandomCoverObjectSelect(Map4LeftCover, coverPos, 'L');
            break;
          case 'C':
            RandomCoverObjectSelect(Map4CenterCover, coverPos, 'C');
            break;
        }
        break;
      case "Map5":
        switch (side)
        {
          case 'R':
            RandomCoverObjectSelect(Map5RightCover, coverPos, 'R');
            break;
          case 'L':
            RandomCoverObjectSelect(Map5LeftCover, coverPos, 'L');
            break;
          case 'C':
            RandomCoverObjectSelect(Map5CenterCover, coverPos, 'C');
            break;
        }
        break;
    }
  }

  /// <summary>
  /// These names persist across calls, so two covers placed one after another on the same side
  /// never use the same prefab.
  /// </summary>
  string lastRightCoverName = "";
  string lastLeftCoverName = "";

  private GameObject GetCoverObject(GameObject[] prefabArray)
  {    
    // The int overload of Random.Range excludes its maximum, so any index from 0 to Length - 1 can
    // be chosen.
    return prefabArray[Random.Range(0, prefabArray.Length)];
  }

  private void RandomCoverObjectSelect(GameObject[] prefabArray, Vector2 coverPos, char side)
  {    
    GameObject coverPrefab = GetCoverObject(prefabArray);  

    switch (side)
    {
      case 'R':
        // A repeat of the last right-side prefab is drawn again through recursion until a
        // different name comes up.
        if (coverPrefab.name != lastRightCoverName)
        {
          lastRightCoverName = coverPrefab.name;
          GameObject rightCover = Instantiate(coverPrefab, coverPos, Quaternion.identity);
          rightCover.transform.parent = this.gameObject.transform;
        }
        else
        {
          RandomCoverObjectSelect(prefabArray, coverPos, side);
        }
        break;
      case 'L':
        if (coverPrefab.name != lastLeftCoverName)
        {
          lastLeftCoverName = coverPrefab.name;
          GameObject leftCover = Instantiate(coverPrefab, coverPos, Quaternion.identity);
          leftCover.transform.parent = this.gameObject.transform;
        }
        else
        {
          RandomCoverObjectSelect(prefabArray, coverPos, side);
        }
        break;
      // Center covers skip the repeat check and are placed on the first draw.
      default:
        GameObject centerCover = Instantiate(coverPrefab, coverPos, Quaternion.identity);
        centerCover.transform.parent = this.gameObject.transform;
        break;
    }
  }

  private Vector2 GenerateFoodPosition()
  {
    // The area is inset by 2 from each GameManager edge, and Random.Range excludes its max. With
    // left x = -10 and right x = 10, randomX is therefore between -8 and 7.
    int minX = (int)GameManager.Instanse.leftPos.x + 2;
    int maxX = (int)GameManager.Instanse.rightPos.x - 2;
    int maxY = (int)GameManager.Instanse.topPos.y - 2;
    int minY = (int)GameManager.Instanse.bottomPos.y + 2;
    int randomX = Random.Range(minX, maxX);
    int randomY = Random.Range(minY, maxY);
    return new Vector2(randomX, randomY);
  }

  private void GenerateSpawn(Vector3 spawnPos)
  {
    // Each of the three power-ups has an equal one-in-three chance.
    switch (Random.Range(0, 3))
    {
      case 0:
        Instantiate(TimerPrefab, spawnPos, Quaternion.identity);
        break;
      case 1:
        Instantiate(MagnetPrefab, spawnPos, Quaternion.identity);
        break;
      case 2:
        Instantiate(DiamondPrefab, spawnPos, Quaternion.identity);
        break;
    }
  }

  public void GenerateFood()
  {
    bool canGenerateFood = true;
    Vector2 FoodPosition = GenerateFoodPosition();
    
    // Every object tagged "Tail" is checked. If the food position matches any of them, it is
    // rejected and a new position is drawn by recursion. Unity's Vector2 == treats nearly equal
    // vectors as equal.
    GameObject[] tails = GameObject.FindGameObjectsWithTag("Tail");
    
    for (int i = 0; i < tails.Length; i++)
    {
      Vector2 gotPos = tails[i].GetComponent<Transform>().position;

      if (FoodPosition == gotPos)
      {
        canGenerateFood = false;
      }
    }
    if (canGenerateFood)
    {
      Instantiate(FoodPrefab, FoodPosition, Quaternion.identity);
    }
    else
    {
      GenerateFood();
    }
  }

  public string LoadTextFileAsResource(string path)
  {
    // The path is resolved inside a Resources folder, so "Map3" loads the text asset named Map3.
    TextAsset targetFile = Resources.Load<TextAsset>(path);

    return targetFile.text;
  }
}

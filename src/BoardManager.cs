/*
 * Runs a ring of numbered Item bubbles: it rebuilds the ring from saved values or lays out a new
 * one, turns a touch release into placing the centre bubble between the two ring items nearest the
 * release, and then resolves the ring. ControlBoard picks each step. A merge or bomb blast ends in
 * UpdateIndexes, which re-reads the ring from parent's child order and calls ControlBoard again,
 * so chains resolve one pair at a time. The stop flag blocks input during timed animations, and
 * spawned marks a centre bubble that is ready to shoot. SaveGame stores what CreateBoard restores.
 */
using DG.Tweening;
using Facebook.Unity;
using MoreMountains.NiceVibrations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class BoardManager : MonoBehaviour,IPointerDownHandler,IDragHandler,IPointerUpHandler
{
    private static BoardManager instance;
    public BoardData boardData;
    public Item itemPrefab;
    public Item bombPrefab;
    /// <summary>
    /// Ring items in ring order; UpdateIndexes keeps each item's index equal to its list position,
    /// and the last entry neighbours the first.
    /// </summary>
    public List<Item> boardItems = new List<Item>();
    public Transform parent;
    public Transform centerPoint;
    public Transform levelUpHelper;

    public RadialLayout radialLayout;
    
    private Transform[] itemTransforms;
    public Item spawn;
    public Item nextSpawn;
    public GameObject aimPointer;
    public GameObject itemList;

    /// <summary>
    /// True while a centre bubble is ready; MoveItem clears it, so releases are ignored until
    /// SpawnItem sets it again.
    /// </summary>
    private bool spawned = false;

    public AudioSource audioSource;
    private int comboCount;
    /// <summary>
    /// When true the pointer handlers do nothing; it is held during the opening hint and the
    /// level-up shuffle.
    /// </summary>
    private bool stop = false;
    public static BoardManager Instance { get { return instance; } }

    public delegate void ScoreEvent(int value, bool gameEnd);
    public static event ScoreEvent OnScore;

    private void Awake()
    {
        instance = this;
        spawned = false;
        stop = false;
    }

    private void Start()
    {
      
        CreateBoard();
        
        MMVibrationManager.iOSInitializeHaptics();
    }

    /// <summary>
    /// Resets the persisted spawn settings for a new game: values 1..3, first bomb at level 3, and
    /// no pending bomb. Saved ring values are left untouched.
    /// </summary>
    public void Restart()
    {
        DataManager.Range = 3;
        DataManager.FirstBombLevel = 3;
        DataManager.NextSpawnedBomb = false;
        DataManager.SpawnedBomb = false;
    }

    private void OnEnable()
    {
        GameManager.OnSaveGame += SaveGame;
    }

    private void OnDisable()
    {
        GameManager.OnSaveGame -= SaveGame;
    }

    /// <summary>
    /// Restores only when a saved ring exists and the tutorial is done, so until the tutorial is
    /// finished the board is always built fresh.
    /// </summary>
    public void CreateBoard()
    {
        int[] numbers = PlayerPrefsX.GetIntArray("Numbers");
      
        if (numbers.Length > 0 && DataManager.TutorialCompleted)
        {
            for (int i = 0; i < numbers.Length; i++)
            {
                Item item = Instantiate(itemPrefab, centerPoint.position, Quaternion.identity, parent);
                item.Load(i, numbers[i]);
                boardItems.Add(item);
            }

            if (DataManager.SpawnedBomb)
            {
                spawn = Instantiate(bombPrefab, Vector3.zero, Quaternion.identity, centerPoint);
                spawn.transform.localPosition = Vector3.zero;
            }
            else
            {
                spawn = ItemPool.Instance.GetItem();
                spawn.Load(DataManager.SpawnedNumber);
            }

            if(DataManager.NextSpawnedBomb)
            {
                nextSpawn = Instantiate(bombPrefab, Vector3.zero, Quaternion.identity, centerPoint);
                nextSpawn.transform.localPosition = Vector3.zero;
                nextSpawn.transform.SetAsFirstSibling();
            }
            else
            {
                nextSpawn = ItemPool.Instance.GetItem();
                nextSpawn.Load(DataManager.NextSpawnedNumber);
            }

            spawned = true;
            spawn.transform.SetAsLastSibling();
            // Radius grows 14 units per item from 180; 10 items give 320.
            radialLayout.Radius = 180 + 14 * boardItems.Count;
        }
        else
        {
            // Items appear 0.1 s apart starting at 0.3 s; with StartRange 4 the delays are 0.3,
            // 0.4, 0.5 and 0.6 s, so they join boardItems in index order.
            float wfs = 0.3f;
            for (int i = 0; i < boardData.StartRange; i++)
            {
                StartCoroutine(InitializeItem(i, wfs));
                wfs += 0.1f;
            }

            StartCoroutine(PlayStartGameAnim());
            SpawnItem(true);
        }

    }

    /// <summary>
    /// Waits wfs seconds, then creates a ring item at the centre, initializes it with ind and
    /// appends it to boardItems whatever ind is.
    /// </summary>
    private IEnumerator InitializeItem(int ind, float wfs)
    {
        yield return new WaitForSeconds(wfs);
        Item item = Instantiate(itemPrefab, centerPoint.position, Quaternion.identity, parent);
        item.Initialize(ind);
        boardItems.Add(item);
    }

    private IEnumerator PlayStartGameAnim()
    {
        stop = true;
        yield return new WaitForSeconds(1f);
        UIManager.Instance.gameScreen.PlayReminderAnimation();
        yield return new WaitForSeconds(2f);
        UIManager.Instance.gameScreen.StopReminderAnimation();
        stop = false;
    }

    /// <summary>
    /// firstTime draws both bubbles from the pool; otherwise the waiting bubble moves up to the
    /// centre and a new waiting bubble is made.
    /// </summary>
    public void SpawnItem(bool firstTime)
    {
        if (firstTime)
        {
            spawn = ItemPool.Instance.GetItem();
            spawn.Spawn();
            spawn.transform.SetAsLastSibling();
            spawned = true;
            nextSpawn = ItemPool.Instance.GetItem();
            nextSpawn.Spawn();
        }
        else {
            spawn = nextSpawn;
            spawn.transform.SetAsLastSibling();

            // About a 10% chance of a bomb, only with at least five ring items and only while
            // FirstBombLevel equals Level. Raising it by 2 allows one bomb per level; for example,
            // a bomb at level 3 moves the next chance to level 5.
            if (UnityEngine.Random.Range(0f, 1f) <= 0.1f && boardItems.Count >= 5 && DataManager.FirstBombLevel == DataManager.Level)
            {
                nextSpawn = Instantiate(bombPrefab, Vector3.zero, Quaternion.identity, centerPoint);
                nextSpawn.transform.localPosition = Vector3.zero;
                nextSpawn.transform.SetAsFirstSibling();
                DataManager.FirstBombLevel+=2;
            }
            else
            {
                nextSpawn = ItemPool.Instance.GetItem();
                nextSpawn.Spawn();
            }
           spawned = true;
        }
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!stop && eventData.pointerId == 0)
        {
            aimPointer.SetActive(true);
            // Look at the mouse cursor (getting the direction between the mouse and turret screenpoint and turning that into a euler angle)
            Vector2 lookDir = eventData.position - (Vector2)aimPointer.transform.position;
            float angle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg;
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            aimPointer.transform.rotation = rotation;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!stop && eventData.pointerId == 0)
        {
            
            // Look at the mouse cursor (getting the direction between the mouse and turret screenpoint and turning that into a euler angle)
            Vector2 lookDir = eventData.position - (Vector2)aimPointer.transform.position;
            float angle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg;
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            aimPointer.transform.rotation = rotation;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!stop && eventData.pointerId == 0)
        {
            if (spawned)
            {

                // Needs at least two ring items, because the second nearest is read from
                // closest[1].
                itemTransforms = new Transform[boardItems.Count];

                for (int i = 0; i < boardItems.Count; i++)
                {
                    itemTransforms[i] = boardItems[i].transform;
                }

                Vector3 pos = eventData.position;
                // get the two closest objects
                Transform[] closest = itemTransforms.OrderBy(t => (t.position - pos).sqrMagnitude).Take(2).ToArray();

                MoveItem(closest[0].GetComponent<Item>().index, closest[1].GetComponent<Item>().index);

                aimPointer.SetActive(false);

            }

        }
        
    }

    /// <summary>
    /// Converts the two nearest indexes into an insert position for the centre bubble. first is the
    /// larger index, or stays -1 when both are equal.
    /// </summary>
    private void MoveItem(int _first, int _second)
    {
        spawned = false;
        int first = -1;

        if (_first < _second)
        {
            first = _second;
        }
        else if (_second < _first)
        {
            first = _first;
        }
        

        // The pair is the last item and item 0, the gap where the ring wraps, so the bubble goes
        // after the last item; with 6 items, picks 5 and 0 give Place(6).
        if (first == boardItems.Count - 1 && (_second == 0 || _first == 0 ) && boardItems.Count > 2)
        {
           spawn.Place(first + 1);
        }
        else if (_second == 0 && _first == 0)
        {
            spawn.Place(first + 1);
        }
        else if (boardItems.Count == 2)
        {
            float angle = Mathf.DeltaAngle(0, aimPointer.transform.localEulerAngles.z);
            if (angle < 90 && angle >= -90)
            {
                spawn.Place(first + 1);
            }
            else if (angle >= 90 || angle < -90)
            {
                spawn.Place(first);
            }
        }
        else
        {
            // The bubble goes in at the larger index, between the two; picks 3 and 4 give
            // Place(4).
            spawn.Place(first);
        }

        DataManager.MoveCount++;
        // MoveCount is at least 1 here, so the first move completes the tutorial.
        if (DataManager.MoveCount >= 1 && !DataManager.TutorialCompleted)
        {
            DataManager.TutorialCompleted = true;
            UIManager.Instance.tutorialScreen.gameObject.SetActive(false);
            if (FB.IsInitialized)
            {
                FB.LogAppEvent("TutorialCompleted");
            }
        }

    }

    /// <summary>
    /// Chooses the next step in priority order: any bomb explodes; else one equal neighbour pair
    /// merges; else 18 or more items end the game; else a ring of at most one item gets two new
    /// items; else the chain is over and the next bubble comes up. Bomb and merge paths return here
    /// through UpdateIndexes.
    /// </summary>
    public void ControlBoard()
    {
           if (IsBomb())
           {
            StartCoroutine(Bomb());
           }
           else
           {
            if(CanMerge())
            {
                return;
            }
            else if(IsGameEnd())
            {
                float wfs = 0f;

                // Items pop in random order, 0.15 s apart; they stay in boardItems during the
                // sweep, which PlayEndGame relies on to spot the last one.
                CustomExtensions.Shuffle(boardItems);
                for (int i = 0; i < boardItems.Count; i++)
                {
                    StartCoroutine(PlayEndGame(wfs, i));
                    wfs += 0.15f;
                }
                
            }
            else if (boardItems.Count <= 1)
            {
                // The two new items arrive at 0.3 and 0.4 s; WaitAndUpdateIndexes waits 0.5 s so
                // both exist before the list is rebuilt.
                float wfs = 0.3f;
                for (int i = 0; i < 2; i++)
                {
                    StartCoroutine(InitializeItem(i, wfs));
                    wfs += 0.1f;
                }

                Combo combo = ComboPool.Instance.GetItem();
                combo.PlayFeedback(UIManager.Instance.comboScreen.transform);
                StartCoroutine(WaitAndUpdateIndexes());
            }
            else
            {
                comboCount = 0;
                // The reminder plays from 15 items, three short of the 18 that end the game.
                if (boardItems.Count >= 15)
                {
                    UIManager.Instance.gameScreen.PlayReminderAnimation();
                }
                else
                {
                    UIManager.Instance.gameScreen.StopReminderAnimation();
                }
                    // Runs only with no bubble waiting, so a repeated settle does not promote
                    // nextSpawn twice.
                    if (!spawned)
                {
                    SpawnItem(false);
                }
                    
            }
            }      
            
        
        
    }

    /// <summary>
    /// Starts the merge of the first equal neighbour pair found and returns true; further pairs are
    /// handled when that merge calls ControlBoard again. Inner items are checked against both sides
    /// and the wrap pair after the loop, so every adjacent pair is covered; values [2, 5, 5, 1]
    /// merge index 2 into index 1.
    /// </summary>
    private bool CanMerge()
    {
        if(boardItems.Count > 1)
        {
            for (int i = 0; i < boardItems.Count; i++)
            {
                if (i + 1 < boardItems.Count && i - 1 >=0)
                {
                    if (boardItems[i + 1].value == boardItems[i].value) {
                        StartCoroutine(PlayMergeAnimation(boardItems[i + 1], boardItems[i]));
                        return true;
                    } else if(boardItems[i - 1].value == boardItems[i].value) {
                        StartCoroutine(PlayMergeAnimation(boardItems[i - 1], boardItems[i]));
                        return true;
                    }
                }
               
            }

            if(boardItems[0].value == boardItems[boardItems.Count - 1].value)
            {
                StartCoroutine(PlayMergeAnimation(boardItems[boardItems.Count - 1], boardItems[0]));
                return true;
            }
        }

        return false;
    }

    private bool IsBomb()
    {
        foreach (Item item in boardItems)
        {
            if (item.itemType == ItemType.BOMB)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the first bomb and, after 0.3 s, blows up its neighbours. The right one wraps to item
    /// 0 when the bomb is last, but the left one is read at index - 1, so the bomb must not be at
    /// index 0.
    /// </summary>
    private IEnumerator Bomb()
    {
        int index = 0;
        while (index < boardItems.Count)
        {
            if (boardItems[index].itemType == ItemType.BOMB)
            {
                break;
            }
            index++;
        }

        yield return new WaitForSeconds(0.3f);
        boardItems[index].animator.Play("bonus_bubble_explode", -1, 0f);
        if (index + 1 >= boardItems.Count)
        {
            StartCoroutine(PlayBombAnim(boardItems[index - 1], boardItems[index], boardItems[0]));

        }
        else
        {
            StartCoroutine(PlayBombAnim(boardItems[index - 1], boardItems[index], boardItems[index + 1]));
        }
    }

    /// <summary>
    /// After 0.45 s this scores and pools both neighbours, then removes the bomb and re-checks the
    /// ring.
    /// </summary>
    private IEnumerator PlayBombAnim(Item _left,Item _center, Item _right)
    {

        yield return new WaitForSeconds(0.45f);

        if(OnScore != null)
        {
            OnScore(_left.value,false);
        }
        
        BlowParticle _blowParticle = BlowParticlePool.Instance.GetItem();
        _blowParticle.PlayParticle(_left.transform.position, _left.value);
        boardItems.Remove(_left);
        ItemPool.Instance.ReturnItem(_left);
       

        if(OnScore != null)
        {
            OnScore(_right.value,false);
        }
        _blowParticle = BlowParticlePool.Instance.GetItem();
        _blowParticle.PlayParticle(_right.transform.position, _right.value);
        boardItems.Remove(_right);
        ItemPool.Instance.ReturnItem(_right);

        boardItems.Remove(_center);
        // The bomb leaves parent before Destroy because Destroy only takes effect at the end of
        // the frame, while UpdateIndexes rebuilds the list from parent's children at once.
        _center.transform.SetParent(centerPoint);
        Destroy(_center.gameObject);
        
        UpdateIndexes();

      


    }

    private bool IsGameEnd()
    {
        if(boardItems.Count >= 18)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Slides _return onto _update, scores _return's value, upgrades _update and pools _return.
    /// comboCount rises before the wait, so the second and later merges of a chain show combo
    /// feedback; three chained merges show 2, then 3.
    /// </summary>
    private IEnumerator PlayMergeAnimation(Item _return, Item _update)
    {
        comboCount++;

        yield return new WaitForSeconds(0.3f);
        _return.transform.DOMove(_update.transform.position, 0.15f).OnComplete(() =>
        {

            if(OnScore != null)
            {
                OnScore(_return.value,false);
            }

            BlowParticle _blowParticle = BlowParticlePool.Instance.GetItem();
            _blowParticle.PlayParticle(_return.transform.position, _return.value);

            _update.UpdateItem();
            audioSource.Play();

            ScoreItem scoreItem = ScoreItemPool.Instance.GetItem();
            scoreItem.PlayScoreAnimation(_return.value);

            if (comboCount >= 2)
            {
                Combo combo = ComboPool.Instance.GetItem();
                combo.PlayComboFeedback(UIManager.Instance.comboScreen.transform,comboCount);
                MMVibrationManager.Haptic(HapticTypes.MediumImpact);
            }

            boardItems.Remove(_return);
            ItemPool.Instance.ReturnItem(_return);

            UpdateIndexes();

           
        });

    }

    private IEnumerator WaitAndUpdateIndexes()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < parent.childCount; i++)
        {
            boardItems[i] = parent.GetChild(i).GetComponent<Item>();
            boardItems[i].index = i;
        }
        radialLayout.Radius = 180 + 14 * boardItems.Count;
        ControlBoard();
    }

    /// <summary>
    /// Entries are overwritten, not added, so boardItems must hold at least as many entries as
    /// parent has children; after resizing the ring it re-runs ControlBoard.
    /// </summary>
    public void UpdateIndexes()
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            boardItems[i] = parent.GetChild(i).GetComponent<Item>();
            boardItems[i].index = i;
        }
        radialLayout.Radius = 180 + 14 * boardItems.Count;
        ControlBoard();
    }

    /// <summary>
    /// Returns a value in 1..Range. With a 30% chance it prefers a value missing from the ring:
    /// Range 3 with ring values {1, 3} gives 2. Otherwise, or if none is missing, the pick is
    /// uniform; the int overload excludes its maximum, hence Range + 1.
    /// </summary>
    public int GetNumber()
    {
        if (UnityEngine.Random.Range(0f, 1f) < 0.3f)
        {
            List<int> numbers = new List<int>();
            foreach (Item item in boardItems)
            {
                numbers.Add(item.value);
            }

            List<int> freeNumbers = new List<int>();
            for (int i = 1; i <= DataManager.Range; i++)
            {
                if (!numbers.Contains(i))
                {
                    freeNumbers.Add(i);
                }
            }

            if (freeNumbers.Count > 0)
            {
                return freeNumbers[UnityEngine.Random.Range(0, freeNumbers.Count)];
            }

            return UnityEngine.Random.Range(1, DataManager.Range + 1);
        }
        else
            return UnityEngine.Random.Range(1, DataManager.Range + 1);
    }

    /// <summary>
    /// Grows one item to 1.2 over 0.3 s, then scores it with gameEnd set and pools it. The end
    /// screen opens from the item at the last list index, which has the longest delay.
    /// </summary>
    private IEnumerator PlayEndGame(float wfs, int _index)
    {
        yield return new WaitForSeconds(wfs);
        radialLayout.enabled = false;
        Item item = boardItems[_index];
        item.transform.DOScale(1.2f, 0.3f).OnComplete(() =>
        {
            
            if (OnScore != null)
            {
                OnScore(item.value, true);
            }

            BlowParticle _blowParticle = BlowParticlePool.Instance.GetItem();
            _blowParticle.PlayParticle(item.transform.position, item.value);

            audioSource.Play();

            ScoreItem scoreItem = ScoreItemPool.Instance.GetItem();
            scoreItem.PlayScoreAnimation(item.value);

            MMVibrationManager.Haptic(HapticTypes.MediumImpact);

            ItemPool.Instance.ReturnItem(item);

            if (_index == boardItems.Count - 1)
            {
                UIManager.Instance.OpenEndGameScreen();
            }

        });

    }

    public void OnLevelUp()
    {
       StartCoroutine(OnLevel());
    }

    /// <summary>
    /// Blocks input, shows the shuffle screen and sets the ring radius to 0, then redistributes the
    /// values across the existing items, each keeping its index. After 1 s the ring is laid out
    /// again and ControlBoard runs, since the new order may put equal values side by side.
    /// </summary>
    private IEnumerator OnLevel()
    {
        stop = true;
        UIManager.Instance.OpenShuffleScreen();
        radialLayout.Radius = 0;
        radialLayout.OnValueChanged();

        int[] newItemList = new int[boardItems.Count];
        for (int i = 0; i < boardItems.Count; i++)
        {
            newItemList[i] = boardItems[i].value;
        }

        System.Random rand = new System.Random();
        newItemList = newItemList.OrderBy(x => rand.Next()).ToArray();

        for (int i = 0; i < newItemList.Length; i++)
        {
            boardItems[i].Load(boardItems[i].index, newItemList[i]);
        }

        yield return new WaitForSeconds(1f);
        radialLayout.Radius = 180 + 14 * boardItems.Count;
        radialLayout.OnValueChanged();

        ControlBoard();
        stop = false;
        
    }

    /// <summary>
    /// Stores ring values in list order, which CreateBoard loads back as item i with value
    /// numbers[i], plus the centre and waiting bubbles, each as a bomb flag or a number.
    /// </summary>
    private void SaveGame()
    {
        int[] numbers = new int[boardItems.Count];

        for (int i = 0; i < numbers.Length; i++)
        {
            numbers[i] = boardItems[i].value;
        }

        PlayerPrefsX.SetIntArray("Numbers", numbers);
        // While a move resolves, and after the game ends, spawn is already in the ring: nextSpawn is
        // the bubble that comes to the centre, and the one after it is not drawn yet.
        Item current = spawned ? spawn : nextSpawn;
        if(current.itemType == ItemType.BOMB)
        {
            DataManager.SpawnedBomb = true;
        }
        else
        {
            DataManager.SpawnedBomb = false;
            DataManager.SpawnedNumber = current.value;
        }

        // With no bubble waiting, the next one is saved as a plain number from GetNumber.
        if (!spawned)
        {
            DataManager.NextSpawnedBomb = false;
            DataManager.NextSpawnedNumber = GetNumber();
        }
        else if (nextSpawn.itemType == ItemType.BOMB)
        {
            DataManager.NextSpawnedBomb = true;
        }
        else
        {
            DataManager.NextSpawnedBomb = false;
            DataManager.NextSpawnedNumber = nextSpawn.value;
        }

    }
}

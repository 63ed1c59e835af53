/*
 * Recycles pre-built level blocks by difficulty and places one ahead of the player every 60 units.
 * Awake subscribes to rage-mode and reload messages and builds one pool of blocks per difficulty
 * from the balance data. OnPlayerPositionUpdated moves a random block from the current
 * difficulty's pool into the used list, adds optional collectables and activates it.
 * ApplyProgression chooses which pool is used. When a fourth block goes into use, the oldest
 * returns to its pool, and a reload message returns all of them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DynamicsManager : MonoBehaviour, IProgressionObject, IPlayerMovementUpdate
{
    /// <summary>
    /// Set by ApplyProgression, forced to Tutorial while the tutorial manager requests its prefab,
    /// and reset to SuperEasy on reload.
    /// </summary>
    private DifficultyLevel _currentDifficultyLevel;

    public List<DynamicObjects> prefabs = new List<DynamicObjects>();
    public GameObject[] randomBoosters;
    public GameObject[] rageModeCollectables;

    /// <summary>
    /// While true, new blocks get no rage-mode collectable.
    /// </summary>
    private bool _isInRageMode;

    /// <summary>
    /// Player x that triggers the next spawn. Each trigger adds 60 and places the block at the new
    /// value.
    /// </summary>
    private float _nextObstacleSpawnXPos = 10f;

    /// <summary>
    /// Idle blocks per difficulty. Lookups use SingleOrDefault, so each difficulty may appear only
    /// once.
    /// </summary>
    private readonly List<DynamicCollection> _blockCollections = new List<DynamicCollection>();
    /// <summary>
    /// Blocks now placed in the level, oldest first.
    /// </summary>
    private readonly List<DynamicBlock> _currentUsedBlocks = new List<DynamicBlock>();
    
    private void Awake()
    {         
        QuickCall<OnRageModeActivated>.RegisterListener(OnRageModeActivated);
        QuickCall<OnRageModeDeactivated>.RegisterListener(OnRageModeDeactivated);
        QuickCall<ReloadGameMessage>.RegisterListener(OnRealoadGame);

        InitializeCollections();
    }

    /// <summary>
    /// Destroys every idle block and rebuilds all pools from the current balance data.
    /// </summary>
    public void ClearAndInitAgain()
    {
        foreach(var collection in _blockCollections)
        {
            foreach(var block in collection.blocks)
            {
                Destroy(block.gameObject);
            }
            collection.blocks.Clear();
        }
        _blockCollections.Clear();
        InitializeCollections();
    }

    /// <summary>
    /// Each difficulty gets its own parking x, from -100 for Tutorial to -500 for Hard, so the
    /// parked instances of different pools are kept apart.
    /// </summary>
    private void InitializeCollections()
    {
        List<GameObject> tutorial = new List<GameObject>();
        tutorial.Add(MSingleton<GameData>.Instance.currentBalance.tutorialBlock);

        InitializeCollection(tutorial, DifficultyLevel.Tutorial, -100);
        InitializeCollection(MSingleton<GameData>.Instance.currentBalance.superEasy, DifficultyLevel.SuperEasy,-200);
        InitializeCollection(MSingleton<GameData>.Instance.currentBalance.easy, DifficultyLevel.Easy, -300);
        InitializeCollection(MSingleton<GameData>.Instance.currentBalance.medium, DifficultyLevel.Medium, -400);
        InitializeCollection(MSingleton<GameData>.Instance.currentBalance.hard, DifficultyLevel.Hard, -500);
    }

    private void InitializeCollection(List<GameObject> blockReferences,DifficultyLevel difficulty, int xPos)
    {
        List<GameObject> blocksCombinations = new List<GameObject>();
        // A difficulty with no patterns gets no pool, so CreateNewDynamicBlock later logs an error
        // for it.
        if(blockReferences.Count == 0)
        {
            Debug.LogError("CANT FIND PATTERNS! " + difficulty);
            return;
        }
       
        blocksCombinations.AddRange(blockReferences);
        // Sets of up to three references are padded with three copies of the first prefab, so any
        // non-empty pool holds at least four instances. For example, the single tutorial reference
        // becomes four blocks.
        if(blockReferences.Count <= 3)
        {
            blocksCombinations.Add(blockReferences[0]);
            blocksCombinations.Add(blockReferences[0]);
            blocksCombinations.Add(blockReferences[0]);
        }

        // Instances sit under a new object named after the difficulty, stacked 20 units apart on y
        // at the parking x.
        GameObject parent = new GameObject(difficulty.ToString());
        float platformHeight = 0;
        DynamicCollection collection = new DynamicCollection(difficulty);
        foreach(var combination in blocksCombinations)
        {
            Vector3 instantiatePos = new Vector3(xPos, platformHeight, 0);
            platformHeight += 20;
            var newBlock = Instantiate(combination.gameObject, instantiatePos, Quaternion.identity);
            newBlock.transform.SetParent(parent.transform);
            DynamicBlock block = newBlock.GetComponent<DynamicBlock>();
            block.difficultyLevel = difficulty;
            block.InitBlock(this);
            block.basePositionIContainer = instantiatePos;
            collection.blocks.Add(block);
        }

        _blockCollections.Add(collection);
    }

    public void OnPlayerPositionUpdated(float playerXPosition)
    {
        // For example, from the start value 10: at player x 10 the threshold becomes 70 and the
        // block is placed at 70. The next spawn comes at player x 70, with the block at 130.
        if(playerXPosition >= _nextObstacleSpawnXPos)
        {
            _nextObstacleSpawnXPos += 60;
            Vector3 position = new Vector3(_nextObstacleSpawnXPos, 0, 0);

            // Once set, Tutorial stays the difficulty until ApplyProgression or a reload changes
            // it.
            if (MSingleton<TutorialManager>.Instance.spawnTutorialPrefab)
            {
                _currentDifficultyLevel = DifficultyLevel.Tutorial;
                MSingleton<TutorialManager>.Instance.OnTutorialInitialized();
            }
            
            CreateNewDynamicBlock(position);
        }
    }

    private void CreateNewDynamicBlock(Vector3 position)
    {
        // SingleOrDefault throws if two pools share a difficulty and returns null when that
        // difficulty had no patterns.
        var collection = _blockCollections.SingleOrDefault(o => o.difficulty == _currentDifficultyLevel);
        if(collection != null && collection.blocks.Count > 0)
        {
            var block = collection.blocks[UnityEngine.Random.Range(0, collection.blocks.Count)];
            // Removing the block from the pool means it cannot be picked again while it is placed.
            collection.blocks.Remove(block);
            _currentUsedBlocks.Add(block);
            block.transform.position = position;
            // Both getters return null when their chance roll fails.
            if (!_isInRageMode)
            {
                block.CreateRageModeCollectable(GetRageModeCollectable());
            }
            block.CreateBoostCollectable(GetRandomBoostCollectable());
            block.Activatte();

            // The count reaches four only right after a spawn, so returning the oldest block keeps
            // three blocks in the level between spawns.
            if (_currentUsedBlocks.Count == 4)
            {
                PutDynamicBlockBack(_currentUsedBlocks[0]); //Oldest block should go back to recycling or be reused, if necessary. 
            }
        }
        else
        {
            Debug.LogError(string.Format("Can't find blocks for difficulty: {0}", _currentDifficultyLevel));
        }
    }

    private void PutDynamicBlockBack(DynamicBlock block)
    {
        _currentUsedBlocks.Remove(block);
        // The block returns to the pool of its own difficulty, which may differ from the current
        // difficulty.
        var collection = _blockCollections.SingleOrDefault(o => o.difficulty == block.difficultyLevel);
        collection.blocks.Add(block);
        block.ResetBlock();
    }

    private void OnRealoadGame(ReloadGameMessage obj)
    {
        // Resets spawn tracking for a new run. Every placed block is returned to its pool before
        // the list is cleared, since removing items inside the foreach would break the iteration.
        _nextObstacleSpawnXPos = 10;
        _currentDifficultyLevel = DifficultyLevel.SuperEasy;
        
        foreach(var block in _currentUsedBlocks)
        {
            var collection = _blockCollections.SingleOrDefault(o => o.difficulty == block.difficultyLevel);
            collection.blocks.Add(block);
            block.ResetBlock();
        }        
        _currentUsedBlocks.Clear();
    }

    private GameObject GetRageModeCollectable()
    {
        // Random.Range(1, 101) yields 1 to 100, so the strict comparison gives one point less than
        // the balance value. A value of 30 gives 29 in 100.
        if(UnityEngine.Random.Range(1,101) < MSingleton<GameData>.Instance.currentBalance.chanceToGetCollectableColor)
        {
            return rageModeCollectables[UnityEngine.Random.Range(0, rageModeCollectables.Length)];
        }
        else
        {
            return null;
        }
    }

    private GameObject GetRandomBoostCollectable()
    {
        if (UnityEngine.Random.Range(1, 101) < MSingleton<GameData>.Instance.currentBalance.chanceToGetRandomBoost)
        {
            return randomBoosters[UnityEngine.Random.Range(0, randomBoosters.Length)];
        }
        else
        {
            return null;
        }
    }

    public GameObject GetDynamicPrefab(PlaceHolderType type)
    {
        // Expects exactly one entry in prefabs for the requested placeholder type.
        return prefabs.SingleOrDefault(o => o.type == type).prefab;
    }

    private void OnRageModeActivated(OnRageModeActivated o)
    {
        _isInRageMode = true;
    }

    private void OnRageModeDeactivated(OnRageModeDeactivated o)
    {
        _isInRageMode = false;
    }

    public void ApplyProgression(float progression, int currentSesionTime)
    {
        // Thresholds are checked in rising order. For example, with ranges 0.2, 0.5 and 0.8, a
        // progression of 0.6 picks Medium and anything at or above 0.8 picks Hard.
        if (progression < MSingleton<GameData>.Instance.currentBalance.patternSuperEasyRange)
        {
            _currentDifficultyLevel = DifficultyLevel.SuperEasy;
        }
        else if (progression < MSingleton<GameData>.Instance.currentBalance.patternEasyRange)
        {
            _currentDifficultyLevel = DifficultyLevel.Easy;
        }
        else if (progression < MSingleton<GameData>.Instance.currentBalance.patternMediumRange)
        {
            _currentDifficultyLevel = DifficultyLevel.Medium;
        }
        else
        {
            _currentDifficultyLevel = DifficultyLevel.Hard;
        }
    }

    private void OnDestroy()
    {
        // Removes the same handlers that Awake registered.
        QuickCall<OnRageModeActivated>.RemoveListner(OnRageModeActivated);
        QuickCall<OnRageModeDeactivated>.RemoveListner(OnRageModeDeactivated);
        QuickCall<ReloadGameMessage>.RemoveListner(OnRealoadGame);
    }
}

/// <summary>
/// Pool of idle blocks for one difficulty. The constructor replaces the list from the field
/// initializer with a new empty one.
/// </summary>
[System.Serializable]
public class DynamicCollection
{
    public List<DynamicBlock> blocks = new List<DynamicBlock>();
    public DifficultyLevel difficulty;

    public DynamicCollection(DifficultyLevel difficulty)
    {
        blocks = new List<DynamicBlock>();
        this.difficulty = difficulty;
    }
}

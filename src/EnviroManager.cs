/*
 * Pools environment blocks loaded from the Resources folder "Enviro" and parks them in a container
 * at x -200, stacked 20 units apart in y. When the player's x reaches the next threshold, a random
 * free block is moved ahead and marked as used. Once more than three blocks are in use, the oldest
 * is returned to the pool. A reload message returns every used block and resets the threshold.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnviroManager : MSingleton<EnviroManager>, IPlayerMovementUpdate
{
    private readonly List<EnviroBlock> _freeEnviroPatterns = new List<EnviroBlock>();
    private readonly List<EnviroBlock> _usedEnviroPatterns = new List<EnviroBlock>();
    private float _nextEnviroSpawnXPos = 10.0f;

    public override void Awake()
    {
        base.Awake();
        QuickCall<ReloadGameMessage>.RegisterListener(OnRealoadGame);

        Initialize();
    }

    private void Initialize()
    {
        Object[] enviroBlocks = Resources.LoadAll("Enviro");
        GameObject enviroContainer = new GameObject("EnviroContainer");
        float startScenePosY = 0.0f;

        foreach (Object enviroBlock in enviroBlocks)
        {
            Vector3 startPos = new Vector3(-200, startScenePosY);
            GameObject m_obj = Instantiate(enviroBlock, startPos, Quaternion.identity) as GameObject;
            m_obj.transform.SetParent(enviroContainer.transform);
            // Stacks the parked blocks so they don't overlap: the first at y 0, the next at 20,
            // and so on.
            startScenePosY += 20;
            EnviroBlock enviroPattern = m_obj.GetComponent<EnviroBlock>();
            enviroPattern.basePositionInContainer = startPos;
            _freeEnviroPatterns.Add(enviroPattern);
        }
    }

    private void CreateEnviroBlock(Vector3 pos)
    {
        // Needs at least one free block; with an empty free list this index is out of range.
        EnviroBlock pattern = _freeEnviroPatterns[Random.Range(0, _freeEnviroPatterns.Count)];
        pattern.transform.position = pos;
        _freeEnviroPatterns.Remove(pattern);
        _usedEnviroPatterns.Add(pattern);
        pattern.AvtivateBlock();

        // Keeps at most three blocks placed: the fourth placement returns the oldest, which sits
        // at index 0.
        if (_usedEnviroPatterns.Count > 3)
        {
            PutEnviroBlockBackToContainer(_usedEnviroPatterns[0]);
        }
    }

    public void PutEnviroBlockBackToContainer(EnviroBlock block)
    {
        _usedEnviroPatterns.Remove(block);
        _freeEnviroPatterns.Add(block);
        block.ResetBlock();
    }

    private void OnRealoadGame(ReloadGameMessage o)
    {
        _nextEnviroSpawnXPos = 10.0f;

        // Used blocks are added to the free list here, and the used list is cleared after the loop
        // because changing it inside the loop would break the enumeration.
        foreach (EnviroBlock b in _usedEnviroPatterns)
        {
            _freeEnviroPatterns.Add(b);
            b.ResetBlock();
        }

        _usedEnviroPatterns.Clear();
    }

    public void OnPlayerPositionUpdated(float playerXPosition)
    {
        if (playerXPosition >= _nextEnviroSpawnXPos)
        {
            // Example: when the player reaches x 10, the threshold becomes 130 and a block is
            // placed at 70; at x 130 the next block goes to 190. Only one block is placed per
            // call.
            _nextEnviroSpawnXPos += 120.0f;
            Vector3 pos = new Vector3(_nextEnviroSpawnXPos - 60.0f, 0.0f, 0.0f);
            CreateEnviroBlock(pos);
        }
    }

    private void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnRealoadGame);
    }
}

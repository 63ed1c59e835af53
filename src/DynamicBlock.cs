/*
 * Builds and resets one reusable level block. InitBlock walks the PlaceHolder children: it
 * remembers the rage-mode and boost slots, and under every other placeholder it places a prefab
 * from DynamicsManager. It then collects every BaseInteractiveObject and deactivates them.
 * Activatte switches those objects on, and the Create methods drop a collectable into a slot.
 * ResetBlock deactivates the objects, destroys the spawned collectables and moves the block back
 * to basePositionIContainer. InitBlock fills the array that Activatte and ResetBlock iterate, and
 * a rage-mode event, listened to from Awake until OnDestroy, removes the current rage-mode item.
 */
using UnityEngine;

public class DynamicBlock : MonoBehaviour
{
    [HideInInspector]
    public DifficultyLevel difficultyLevel;

    public BaseInteractiveObject[] BaseInteractiveObjects;
    public Vector3 basePositionIContainer;
    public Transform rageModeItemSlot;
    GameObject _currentRageModeItem;
    public Transform boostItemSlot;
    GameObject _currentBoostItem;

    void Awake()
    {
        QuickCall<OnRageModeActivated>.RegisterListener(OnRageModeActivated);
    }

    public void InitBlock(DynamicsManager dynamicManager)
    {
        PlaceHolder[] phs = transform.GetComponentsInChildren<PlaceHolder>();

        foreach (var i in phs)
        {
            if (i.objectType == PlaceHolderType.RageModeItem)
            {
                rageModeItemSlot = i.transform;
            }
            else if (i.objectType == PlaceHolderType.BoostItem)
            {
                boostItemSlot = i.transform;
            }
            else
            {
                var pref = dynamicManager.GetDynamicPrefab(i.objectType);
                var obj = Instantiate(pref, i.transform.position, pref.transform.rotation);
                obj.transform.SetParent(i.transform);
                // Zeroes the local offset so the instance sits exactly on its placeholder.
                obj.transform.localPosition = Vector3.zero;
            }
        }

        // Collected after instantiation, so objects inside the newly created prefabs are included.
        BaseInteractiveObjects = transform.GetComponentsInChildren<BaseInteractiveObject>();

        foreach (var i in BaseInteractiveObjects)
        {
            i.Deactivate();
        }
    }

    public void Activatte()
    {
        foreach (var i in BaseInteractiveObjects)
        {
            i.Activate();
        }
    }

    public void CreateRageModeCollectable(GameObject pref)
    {
        // Does nothing when no prefab is given or the block had no rage-mode placeholder.
        if (pref != null && rageModeItemSlot != null)
        {
            // Parented to the slot so it moves with the block; zeroing localPosition centres it on
            // the slot.
            _currentRageModeItem = Instantiate(pref, rageModeItemSlot);
            _currentRageModeItem.transform.localPosition = Vector3.zero;
        }
    }

    public void CreateBoostCollectable(GameObject pref)
    {
        if (pref != null && boostItemSlot != null)
        {
            _currentBoostItem = Instantiate(pref, boostItemSlot);
            _currentBoostItem.transform.localPosition = Vector3.zero;
        }
    }


    public void ResetBlock()
    {
        foreach (var i in BaseInteractiveObjects)
        {
            i.Deactivate();
        }

        // Only the tracked instances are destroyed, so a block can be reset whether or not
        // collectables were spawned.
        if (_currentRageModeItem != null)
        {
            Destroy(_currentRageModeItem);
        }

        if (_currentBoostItem != null)
        {
            Destroy(_currentBoostItem);
        }

        // Returns the block to its stored container position so it can be reused.
        transform.position = basePositionIContainer;
    }

    private void OnRageModeActivated(OnRageModeActivated o)
    {
        if (_currentRageModeItem != null)
        {
            Destroy(_currentRageModeItem);
        }
    }

    private void OnDestroy()
    {
        QuickCall<OnRageModeActivated>.RemoveListner(OnRageModeActivated);
    }

    /// <summary>
    /// Climbs parents from the given transform and returns the name of the first ancestor carrying
    /// a DynamicBlock, or an empty string if none does. The starting transform itself is never
    /// checked.
    /// </summary>
    public static string GetDynamicBlockNameOfChild(Transform childOfDynamicBlock)
    {
        Transform nextParrent = childOfDynamicBlock;

        while (nextParrent.parent != null)
        {
            nextParrent = nextParrent.parent;

            if (nextParrent.GetComponent<DynamicBlock>() != null)
            {
                return nextParrent.name;
            }
        }

        return string.Empty;
    }
}

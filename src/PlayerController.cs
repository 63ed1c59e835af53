/*
 * Drives the player through a state machine of init, in-game, killed, revive and game-over states,
 * all taken as components from the same object. Awake wires the transitions: init to in-game or
 * killed, in-game to killed, killed to revive or game-over, and revive back to in-game. Game-over
 * has no outgoing transition; a game reload restarts the machine at init. Unity update calls,
 * touch input and collisions are forwarded to the machine, and updates and touch input are dropped
 * while the game is paused. The controller also builds the current skin's avatar and hands the
 * avatar's grabber triggers a reference to itself.
 */
using System;
using Lean.Touch;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Transitions are registered and triggered by these names converted with ToString, so renaming
    /// a member changes the key on both sides together.
    /// </summary>
    public enum PlayerFsmTransition
    {
        ToInit,
        ToInGame,
        ToKilled,
        ToRevive,
        ToGameOver
    }

    private PribeNex.PlayerFsmMachine _fsm;

    private StateInit _stateInit;
    private StateInGame _stateInGame;
    private StateKilled _stateKilled;
    private StateRevive _stateRevive;
    private StateGameOver _stateGameOver;

    private PlayerAnimationController _playerAnimationController;
    
    public E_SfxVoiceType[] voicesStartGame;

    void Awake()
    {
        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);
        QuickCall<OnNewSkinCreated>.RegisterListener(OnNewAvatarCreated);
        QuickCall<OnSkinChanged>.RegisterListener(OnSkinChanged);
        
        _playerAnimationController = GetComponent<PlayerAnimationController>();

        // LeanTouch events are static, so these handlers are removed in OnDestroy to stop calls
        // reaching a destroyed controller.
        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerSet += OnFingerSet;
        LeanTouch.OnFingerUp += OnFingerUp;

        _fsm = new PribeNex.PlayerFsmMachine();

        _stateInit = GetComponent<StateInit>();
        _stateInGame = GetComponent<StateInGame>();
        _stateKilled = GetComponent<StateKilled>();
        _stateRevive = GetComponent<StateRevive>();
        _stateGameOver = GetComponent<StateGameOver>();

        _fsm.AddState(_stateInit);
        _fsm.AddState(_stateInGame);
        _fsm.AddState(_stateKilled);
        _fsm.AddState(_stateRevive);
        _fsm.AddState(_stateGameOver);

        // Example: from in-game only ToKilled is registered, so reaching revive requires passing
        // through killed first.
        _stateInit.AddTransition(new PribeNex.FsmTransition(PlayerFsmTransition.ToInGame.ToString(), _stateInGame));
        _stateInit.AddTransition(new PribeNex.FsmTransition(PlayerFsmTransition.ToKilled.ToString(), _stateKilled));

        _stateInGame.AddTransition(new PribeNex.FsmTransition(PlayerFsmTransition.ToKilled.ToString(), _stateKilled));

        _stateKilled.AddTransition(new PribeNex.FsmTransition(PlayerFsmTransition.ToRevive.ToString(), _stateRevive));
        _stateKilled.AddTransition(new PribeNex.FsmTransition(PlayerFsmTransition.ToGameOver.ToString(), _stateGameOver));

        _stateRevive.AddTransition(new PribeNex.FsmTransition(PlayerFsmTransition.ToInGame.ToString(), _stateInGame));
    }

    void Start()
    {
        // The machine starts in init before the first avatar is created and announced.
        _fsm.RunFSM(_stateInit);
        CreatePlayerSkinAvatar();
    }


    public void FsmTransition(PlayerFsmTransition transition)
    {
        _fsm.DoTransition(transition.ToString());
    }
    
    private GameObject _currentAvatar;
    public Transform playerContainer;
    
    public void CreatePlayerSkinAvatar()
    {
        // The old avatar is destroyed before the skin lookup, so a missing skin leaves the player
        // with no avatar at all.
        if (_currentAvatar != null)
        {
            Destroy(_currentAvatar);
        }

        var skin = GameData.Instance.skinManagement.GetCurrentSkin();
        
        if (skin == null)
        {
            Debug.LogError("Skin doesn't exist");
            return;
        }
        
        // The skin prefab must carry an AvatarReferenceHolder, since the OnNewSkinCreated handlers
        // here and in AbilityBeam read from it.
        _currentAvatar = Instantiate(skin.prefab, playerContainer);
        _currentAvatar.name = "Avatar";
        
        var referenceHolder = _currentAvatar.GetComponent<AvatarReferenceHolder>();

        // This controller's own OnNewAvatarCreated listens for this message and sets up the new
        // avatar's grabber triggers.
        QuickCall<OnNewSkinCreated>.Invoke(new OnNewSkinCreated(skin.ShortCodeString, referenceHolder, skin.abilityType));
        
    }

    private void OnSkinChanged(OnSkinChanged o)
    {
        // Every skin change rebuilds the avatar from scratch through the same path as the first
        // creation.
        CreatePlayerSkinAvatar();
    }
    
    private void OnNewAvatarCreated(OnNewSkinCreated o)
    {
        foreach (var graberTrigger in o.referenceHolder.graberTrigers)
        {
            // Each grabber trigger on the avatar gets this controller.
            graberTrigger.Initialize(this);
        }
    }

    public void StartRun()
    {
        // voicesStartGame must not be empty, or the random index is out of range.
        SoundManager.Instance.PlayVoice(voicesStartGame[
            UnityEngine.Random.Range(0, voicesStartGame.Length)
        ], 1.5f, 1f, true);
        
        MSingleton<FxManager>.Instance.SetPlayerShadowVisibility(true);

        // A run starts from init or, after a revive, from revive; in-game is reached from no other
        // state.
        FsmTransition(PlayerFsmTransition.ToInGame);

        _playerAnimationController.OnGameStarted();
    }

    public void OnKilled()
    {
        // Haptic feedback is only sent on devices that report support for it.
        if (PribeNex.TapticManager.IsSupported())
        {
            PribeNex.TapticManager.Notification(PribeNex.NotificationFeedback.Error);
        }

        FsmTransition(PlayerFsmTransition.ToKilled);
    }

    public void RevivePlayer()
    {
        SoundManager.Instance.PlayMusic(MusicClipType.GamePlay);
        
        MSingleton<FxManager>.Instance.ShowUseLifeFx();

        // This goes through revive, which in turn only leads back to in-game.
        FsmTransition(PlayerFsmTransition.ToRevive);
    }

    public void GameOver()
    {
        FsmTransition(PlayerFsmTransition.ToGameOver);
    }

    public void Pause()
    {
        // Pause and resume reach the machine even while the game is paused, unlike updates and
        // touch input.
        FsmPauseState();
    }

    public void Resume()
    {
        FsmResumeState();
    }

    // Update is called once per frame
    void Update()
    {
        FsmUpdateState();
    }

    private void FixedUpdate()
    {
        FsmFixedUpdateState();
    }

    /// <summary>
    /// Deactivates only Obstacle objects tagged "Interactive" within the radius; other types are left
    /// alone. Every such collider must carry a BaseInteractiveObject.
    /// </summary>
    public static void DestroyObjectsInArea(Vector3 position, float area)
    {
        // The z of position is ignored by Physics2D.
        var colliders = Physics2D.OverlapCircleAll(position, area);

        foreach (var c in colliders)
        {
            if (c.tag == "Interactive")
            {
                var obj = c.GetComponent<BaseInteractiveObject>();

                if (obj.Type == InteractiveObjectType.Obstacle)
                {
                    obj.Deactivate();
                }
            }
        }
    }

    public void OnCollidedWith(BaseInteractiveObject o)
    {
        FsmOnCollidedWith(o);
    }

    #region FSM Methods

    private void FsmOnCollidedWith(BaseInteractiveObject o)
    {
        _fsm.OnCollidedWith(o);
    }

    public void FsmPauseState()
    {
        _fsm.OnPauseState();
    }

    public void FsmResumeState()
    {
        _fsm.OnResumeState();
    }

    public void FsmUpdateState()
    {
        // While the game is paused, the machine receives no frame updates at all.
        if (GamePlayController.IS_GAME_PAUSED)
            return;

        _fsm.OnUpdateState();
    }

    public void FsmFixedUpdateState()
    {
        if (GamePlayController.IS_GAME_PAUSED)
            return;

        _fsm.OnFixedUpdateState();
    }

    public void OnFingerDown(LeanFinger finger)
    {
        if (GamePlayController.IS_GAME_PAUSED)
            return;

        _fsm.OnFingerDown(finger);
    }

    public void OnFingerSet(LeanFinger finger)
    {
        if (GamePlayController.IS_GAME_PAUSED)
            return;

        _fsm.OnFingerSet(finger);
    }

    public void OnFingerUp(LeanFinger finger)
    {
        if (GamePlayController.IS_GAME_PAUSED)
            return;

        _fsm.OnFingerUp(finger);
    }

    private void OnReloadGame(ReloadGameMessage obj)
    {
        // The shadow is hidden again until StartRun shows it.
        MSingleton<FxManager>.Instance.SetPlayerShadowVisibility(false);

        // The machine restarts at init from any state, including game-over, which has no outgoing
        // transition of its own.
        _fsm.RunFSM(_stateInit);

        // The player also returns to the world origin.
        gameObject.transform.position = new Vector3(0f, 0f, 0f);
    }

    #endregion

    private void OnDestroy()
    {
        // Each handler and listener registered in Awake is removed here.
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerSet -= OnFingerSet;
        LeanTouch.OnFingerUp -= OnFingerUp;

        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
        QuickCall<OnNewSkinCreated>.RemoveListner(OnNewAvatarCreated);
        QuickCall<OnSkinChanged>.RemoveListner(OnSkinChanged);
    }
}

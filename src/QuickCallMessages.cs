/*
 * Message types for QuickCall. Each class is used as the type argument T, so the type itself names
 * the event. Classes without fields act as plain signals, and the others carry the data that
 * listeners need.
 */
using UnityEngine;



/// <summary>
/// Carries the rage mode powerup type so listeners can tell which powerup started.
/// </summary>
public class OnRageModeActivated
{    
    public RageModePowerupType type;

    public OnRageModeActivated(RageModePowerupType type)
    {
        this.type = type;
    }
}

public class OnBoostActivated
{


}

public class OnRageModeDeactivated
{
    public RageModePowerupType type;

    public OnRageModeDeactivated(RageModePowerupType type)
    {
        this.type = type;
    }
}

/// <summary>
/// TournamentManager listens for this message and refetches tournament data.
/// </summary>
public class ReloadGameMessage
{
}

/// <summary>
/// TournamentManager also refetches tournament data when this message arrives.
/// </summary>
public class OnGameStartedMessage
{
}

public class OnPlayerCurrencyChangedMessage
{

}
public class OnPlayerInventoryChangedMessage
{

}
public class OnTopScoreChangedMessage
{

}

public class OnNewLeaderboardTopScoreMessage { 
    public string message;
    public OnNewLeaderboardTopScoreMessage(string message)
    {
        this.message = message;
    }

}

public class CheckRewardedVideoStatus
{

}

public class OnLanguageChanged
{
    public LanguageCode currentLanguage;

    public OnLanguageChanged(LanguageCode currentLanguage)
    {
        this.currentLanguage = currentLanguage;
    }
}

/// <summary>
/// Bundles a skin's short code, avatar references and ability in one message.
/// </summary>
public class OnNewSkinCreated
{
    public string skinShortCode;
    public AvatarReferenceHolder referenceHolder;
    public ActiveAbilityType skinAbility;

    public OnNewSkinCreated(string skinShortCode, AvatarReferenceHolder refHolder, ActiveAbilityType skinAbility)
    {
        this.skinShortCode = skinShortCode;
        this.referenceHolder = refHolder;
        this.skinAbility = skinAbility;
    }
}

public class OnSkinChanged
{
    
}

/// <summary>
/// Reports the purchased item id and whether the purchase succeeded.
/// </summary>
public class OnIapPurchased
{
    public string iapID;
    public bool succes;

    public OnIapPurchased(string iapID, bool succes)
    {
        this.iapID = iapID;
        this.succes = succes;
    }
}

public class OnAbilityActivated
{
    
}

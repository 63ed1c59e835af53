/*
 * Codes each popup kind by hand. The values skip 15 and 22, so no member maps to those numbers,
 * and inserting a member does not renumber the others.
 */
using UnityEngine;

public enum PopupType
{
    Revive              = 1,
    Achievements        = 2,
    Pause               = 3,
    SetUserName         = 4,
    Inbox               = 5,
            
    BuyItem             = 6,
    Error               = 7,
    RateUs              = 8,
    OpenMessage         = 9,
    SendMessage         = 10,
                 
    UpgradeItem         = 11,
    UpdateGame          = 12,
            
    MysteryBox          = 13,
    BuyMysteryBox       = 14,

    LikeUsOnFbBonus     = 16,

   
    ClaimCoupon         = 17,
    FbLoginBonusPopup = 18,
    SimplePopup = 19,

    TournamentPopup = 20,
    JoinTournamentPopup = 21,
    TournamentWinnerPopup = 23,

    CharacterInfo = 24,





}

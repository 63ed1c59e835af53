/// <summary>
/// Names the sequenced sound effects by explicit codes, Run 1 and Scream 3.
/// </summary>
public enum E_SFX_Seqence
{
    Scream          = 3,
    Run             = 1
}

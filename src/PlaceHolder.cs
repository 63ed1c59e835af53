/*
 * Draws editor gizmos at a placeholder's position based on its objectType, so different level
 * items can be told apart in the scene view. Some types draw a named icon, and the laser types
 * draw red wire boxes sized and offset for each variant. NPC and rocket types add a thin or large
 * box reaching out to one side. Types with no case draw nothing.
 */
using UnityEngine;

public class PlaceHolder : MonoBehaviour
{
    public PlaceHolderType objectType;

    private void OnDrawGizmos()
    {
        switch (objectType)
        {
            case PlaceHolderType.Coin:
                // DrawIcon looks up the named image in the project's Gizmos folder.
                Gizmos.DrawIcon(transform.position, "coin");
                break;
            case PlaceHolderType.Laser_A:
                Gizmos.color = Color.red;
                // Raised by 0.75, the 2-unit-tall box spans from 0.25 below the point to 1.75
                // above it.
                Gizmos.DrawWireCube(transform.position + new Vector3(0, 0.75f, 0), new Vector3(1, 2));
                break;
            case PlaceHolderType.RageModeItem:
                Gizmos.DrawIcon(transform.position, "rm");
                break;
            case PlaceHolderType.BoostItem:
                Gizmos.DrawIcon(transform.position, "boost");
                break;
            case PlaceHolderType.Laser_B:
                Gizmos.color = Color.red;
                // With an offset of 1 and a height of 2.5, the box covers y from -0.25 to 2.25
                // relative to the point.
                Gizmos.DrawWireCube(transform.position + new Vector3(0, 1, 0), new Vector3(1, 2.5f));
                break;
            case PlaceHolderType.Laser_C:
                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(transform.position, new Vector3(1, 1));
                break;
            case PlaceHolderType.NpcHumanA:
                Gizmos.color = Color.white;
                Gizmos.DrawIcon(transform.position, "h");

                // The 3-wide strip is shifted 1.5 to the right, so it runs from the point to 3
                // units right of it.
                Gizmos.DrawWireCube(transform.position + new Vector3(1.5f, 0), new Vector3(3, 0.1f));
                break;
            case PlaceHolderType.NpcPlaneSmall:
                Gizmos.color = Color.green;
                Gizmos.DrawIcon(transform.position, "ps");
                // Same pattern at 10 wide: the offset of 5 makes the strip run from the point to
                // 10 units right.
                Gizmos.DrawWireCube(transform.position + new Vector3(5, 0), new Vector3(10, 0.1f));
                break;
            case PlaceHolderType.Rocket:
                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(transform.position, Vector3.one);
                // The second box is 30 wide and 5 tall, shifted 15 right and 2 up, so it covers x
                // 0 to 30 and y -0.5 to 4.5 from the rocket.
                Gizmos.DrawWireCube(transform.position + new Vector3(15, 2.0f, 0), new Vector3(30, 5));

                break;
            case PlaceHolderType.Laser_Horizontal:
                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(transform.position, new Vector3(3, 1, 0));

                break;
            case PlaceHolderType.Laser_Diagonal_A:
                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(transform.position, Vector3.one);
                Gizmos.DrawWireCube(transform.position + new Vector3(2, 2, 0), Vector3.one);
                // The line joins the two marker boxes going up and to the right; Laser_Diagonal_B
                // mirrors it to the left.
                Gizmos.DrawLine(transform.position, transform.position + new Vector3(2, 2, 0));
                break;
            case PlaceHolderType.Laser_Diagonal_B:
                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(transform.position, Vector3.one);
                Gizmos.DrawWireCube(transform.position + new Vector3(-2, 2, 0), Vector3.one);
                Gizmos.DrawLine(transform.position, transform.position + new Vector3(-2, 2, 0));
                break;

            case PlaceHolderType.NpcCarBig:
                Gizmos.color = Color.magenta;
                Gizmos.DrawIcon(transform.position, "cb");
                Gizmos.DrawWireCube(transform.position + new Vector3(5, 0), new Vector3(10, 0.1f));
                break;
            case PlaceHolderType.NpcPlaneBig:
                Gizmos.color = Color.magenta;
                Gizmos.DrawIcon(transform.position, "pb");
                // The -5 offset puts this strip on the left, from 10 units left up to the point,
                // unlike the small plane's strip.
                Gizmos.DrawWireCube(transform.position + new Vector3(-5, 0), new Vector3(10, 0.1f));
                break;
            case PlaceHolderType.NpcCarSmall:
                Gizmos.color = Color.magenta;
                Gizmos.DrawIcon(transform.position, "cs");
                Gizmos.DrawWireCube(transform.position + new Vector3(-1.5f, 0), new Vector3(3, 0.1f));
                break;
        }
    }
}

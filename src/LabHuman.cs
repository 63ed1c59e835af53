/*
 * Makes a lab NPC wander. The Wait coroutine idles for a random time, then picks a random waypoint
 * and switches to walking. Update eases the avatar toward that waypoint until it is within 0.1
 * units, then starts Wait again. Touching a Player-tagged collider spawns a blood effect, plays
 * sounds and disables the object; Activate re-enables it and restarts the loop.
 */
using System.Collections;
using UnityEngine;

public class LabHuman : MonoBehaviour
{
    public Animator animator;
    public Transform[] wayPoints;
    private Transform _currentWayPoint;
    public Transform avatar;
    public float minimumIdleTime = 2.0f;
    public float maximumIdleTime = 4.0f;
    public float walkSpeed = 5.0f;

    private void Start()
    {
        Activate();
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        StartCoroutine("Wait");
    }

    public void Deactivate()
    {
        // Stopping by name works because Wait is always started by name; clearing the waypoint
        // stops Update from moving the avatar.
        StopCoroutine("Wait");
        _currentWayPoint = null;
    }

    private IEnumerator Wait()
    {
        Idle();
        yield return new WaitForSeconds(Random.Range(minimumIdleTime, maximumIdleTime));
        _currentWayPoint = wayPoints[Random.Range(0, wayPoints.Length)];
        Walk();
    }

    private void Update()
    {
        if (_currentWayPoint == null)
        {
            return;
        }

        // Each frame the avatar covers walkSpeed*deltaTime of the remaining gap, so it slows near
        // the target; for example 5 × 0.02 gives 10% per frame.
        avatar.position = Vector3.Lerp(avatar.position, _currentWayPoint.position, walkSpeed * Time.deltaTime);

        if (Vector3.Distance(avatar.position, _currentWayPoint.position) < 0.1f)
        {
            _currentWayPoint = null;
            StartCoroutine("Wait");
        }
    }

    public void Walk()
    {
        animator.Play("Walk", 0, 0.0f);
    }

    public void Idle()
    {
        animator.Play("Idle", 0, 0.0f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            MSingleton<PullManager>.Instance.CreatePulledObject(PullType.HumanBloodFx, avatar.transform.position);
            SoundManager.Instance.PlaySfxSeqence(E_SFX_Seqence.Scream, 10.0f);
            SoundManager.Instance.PlayRandomSfx(E_SfxRandomType.Eat);
            SoundManager.Instance.PlayRandomSfx(E_SfxRandomType.Eat2);
            gameObject.SetActive(false);
        }
    }
}

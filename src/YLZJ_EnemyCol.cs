using UnityEngine;

/// <summary>
/// A guard: once it sees the player moving within sightDistance it runs at him at zhuiSpeed, and
/// touching him while his collider is solid catches him.
/// </summary>
public class YLZJ_EnemyCol : MonoBehaviour
{
    public bool isFindPlayer;
    public float speed;
    public float zhuiSpeed = 3f;
    public float sightDistance = 6f;

    private void Update()
    {
        YLZJ_GameCol gameCol = MonoSingleton<YLZJ_GameCol>.Instance;
        if (!gameCol.IsPlaying || gameCol.IsStopZhui)
        {
            return;
        }
        Transform player = gameCol.player.transform;
        if (!isFindPlayer && player.GetComponent<YLZJ_PlayerCol>().isMove && Vector3.Distance(transform.position, player.position) <= sightDistance)
        {
            isFindPlayer = true;
            speed = zhuiSpeed;
        }
        if (isFindPlayer)
        {
            Vector3 target = new Vector3(player.position.x, transform.position.y, player.position.z);
            transform.LookAt(target);
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        YLZJ_PlayerCol playerCol = collision.gameObject.GetComponent<YLZJ_PlayerCol>();
        if (playerCol != null && MonoSingleton<YLZJ_GameCol>.Instance.IsPlaying)
        {
            playerCol.BeZhua();
            playerCol.GameFail();
        }
    }

    /// <summary>
    /// Takes the guard out of play. It stays in YLZJ_GameCol.Enemys, so loops over that list go on
    /// working.
    /// </summary>
    public void DesEnemy()
    {
        isFindPlayer = false;
        gameObject.SetActive(false);
    }
}
